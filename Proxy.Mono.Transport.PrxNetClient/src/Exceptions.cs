using System;
using Proxy.Mono.Utility.PrxCom;

namespace Proxy.Mono.Transport.PrxNetClient
{
    /// <summary>
    /// HRESULTs the transports report that have no name in PrxCom's HRESULT.
    /// </summary>
    public static class HResults
    {
        /// <summary>
        /// HRESULT_FROM_WIN32(ERROR_WRITE_FAULT).
        /// </summary>
        public const int HRESULT_NET_WRITE_FAULT = unchecked((int)0x8007001D);

        /// <summary>
        /// HRESULT_FROM_WIN32(ERROR_READ_FAULT).
        /// </summary>
        public const int HRESULT_NET_READ_FAULT = unchecked((int)0x8007001E);
    }

    /// <summary>
    /// Base of the network client's errors; HResult carries the error code (E_FAIL unless given).
    /// </summary>
    public class PrxNetClientException : Exception
    {
        public PrxNetClientException(string message)
            : this(message, HRESULT.E_FAIL)
        {
        }

        public PrxNetClientException(string message, int hResult)
            : base(message)
        {
            HResult = hResult;
        }
    }

    /// <summary>
    /// An error known only by its HRESULT, such as one reported by the peer. Callers catch it
    /// before PrxNetClientException and read ErrorCode.
    /// </summary>
    public class PrxNetClientExceptionHRESULT : PrxNetClientException
    {
        public PrxNetClientExceptionHRESULT(int hResult)
            : this(hResult, HRESULT.GetProxyErrorString(hResult))
        {
        }

        public PrxNetClientExceptionHRESULT(int hResult, string message)
            : base(message, hResult)
        {
        }

        public uint ErrorCode
        {
            get { return unchecked((uint)HResult); }
        }
    }

    /// <summary>
    /// The transport is closed or closing.
    /// </summary>
    public class TransportClosedException : PrxNetClientException
    {
        public TransportClosedException()
            : base("Transport is closed.", HRESULT.E_NETSESSION_PEER_DISCONNECT)
        {
        }
    }

    /// <summary>
    /// The target address or port can't be used.
    /// </summary>
    public class BadProtocolTargetException : PrxNetClientException
    {
        public BadProtocolTargetException()
            : base("Bad protocol target.", HRESULT.E_NETSESSION_CANNOT_RESOLVE_SPECIFIER)
        {
        }
    }

    /// <summary>
    /// No transport serves the requested protocol.
    /// </summary>
    public class UnknownProtocolException : PrxNetClientException
    {
        public UnknownProtocolException()
            : base("Unknown protocol.", HRESULT.E_NETSESSION_PROTOCOL_NOT_USABLE)
        {
        }
    }

    /// <summary>
    /// The TLS handshake failed without a certificate error.
    /// </summary>
    public class FailedSSLAuthentication : PrxNetClientException
    {
        public FailedSSLAuthentication()
            : base("SSL authentication failed.", HRESULT.E_NETSESSION_UNKNOWN_ERROR_SSL)
        {
        }
    }

    /// <summary>
    /// The server certificate was refused. CertError describes it, so the user can be asked and
    /// the connection retried with an accepting action; HResult is its error, or the
    /// untrusted-root error when it records none.
    /// </summary>
    public class UntrustedCertificateException : PrxNetClientException
    {
        public UntrustedCertificateException(ProxyCertError certError)
            : base("Untrusted certificate.", (certError != null && certError.Error != 0) ? certError.Error : HRESULT.E_NETSESSION_UNTRUSTED_ROOT_SSL)
        {
            CertError = certError;
        }

        public ProxyCertError CertError { get; private set; }
    }

    /// <summary>
    /// The gateway or host refused the credentials given; the caller asks for new ones.
    /// </summary>
    public class CredentialsDeniedException : PrxNetClientException
    {
        public CredentialsDeniedException()
            : base("Credentials denied.", HRESULT.E_NETSESSION_ACCESS_DENIED)
        {
        }
    }

    /// <summary>
    /// The peer broke the ASF protocol.
    /// </summary>
    public class AsfProtocolError : PrxNetClientException
    {
        public AsfProtocolError()
            : base("ASF protocol violation.", HRESULT.E_NETSESSION_WIRE_PROTOCOL_VIOLATION)
        {
        }
    }

    /// <summary>
    /// The recording is in a format the player can't show.
    /// </summary>
    public class UnsupportedRecordingFormatError : PrxNetClientException
    {
        public UnsupportedRecordingFormatError()
            : base("Unsupported recording format.", HRESULT.E_NETSESSION_FILE_ERROR)
        {
        }
    }

    /// <summary>
    /// The host's screen mode is not supported.
    /// </summary>
    public class UnsupportedScreenModeError : PrxNetClientException
    {
        public UnsupportedScreenModeError()
            : base("Unsupported screen mode.", HRESULT.E_NETSESSION_INCOMPATIBLE_VERSION)
        {
        }
    }

    /// <summary>
    /// The host's screen data protocol is not supported.
    /// </summary>
    public class UnsupportedScreenDataProtocolError : PrxNetClientException
    {
        public UnsupportedScreenDataProtocolError()
            : base("Unsupported screen data protocol.", HRESULT.E_NETSESSION_INCOMPATIBLE_VERSION)
        {
        }
    }
}
