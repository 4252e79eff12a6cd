/*
 * Creates and runs client TLS connections over TCP. TransportSSLFactory hands out TransportSSL
 * only for the SSL protocol, and Initialize registers that factory with TransportManager. Each
 * TransportSSL owns a dual-mode TcpClient made in its constructor; OpenAsync connects it, wraps
 * its stream in an SslStream whose certificate callback is ValidateRemoteCertificate, and runs a
 * TLS 1.2 client handshake. The callback records any certificate problem in LastCertError, which
 * OpenAsync uses to turn a failed handshake into UntrustedCertificateException and also returns on
 * success. The fields tcpClient, sslStream and closing are shared under thisLock: once Close sets
 * closing, GetStream, Connected and OpenAsync throw TransportClosedException.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using System.Net.Security;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Threading;
using System.IO;

using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Utility.PrxSecSSL;
using Proxy.Mono.Utility.SymeVio;
using Proxy.Mono.Utility.PrxCom;

namespace Proxy.Mono.Transport.TransportSSL
{
    /// <summary>
    /// TransportSSLFactory creates new TransportSSL instances.
    /// </summary>
    public class TransportSSLFactory : ITransportFactory
    {
        /// <summary>
        /// Create TransportSSL.
        /// </summary>
        /// <param name="Protocol">TransportSSL.</param>
        /// <returns>Instance of TransportSSL.</returns>
        public ITransport Create(TransportProtocols Protocol)
        {
            // Any protocol other than SSL yields null, so callers of this factory must check the
            // result.
            if (Protocol == TransportProtocols.SSL)
            {
                return new TransportSSL();
            }
            return null;
        }
    }



    /// <summary>
    /// TransportSSL over regular TCP.
    /// </summary>
    public class TransportSSL : ITransport, IDisposable
    {
        #region Public Methods

        /// <summary>
        /// Close the TransportSSL.
        /// </summary>
        /// <param name="terminate">Ignored in this implementation.</param>
        public void Close(bool terminate = false)
        {
            // The disposed check is made before taking the lock; Close does not set IsDisposed, so
            // Dispose must still be called afterwards to release resources.
            if (IsDisposed)
            {
                throw new ObjectDisposedException("TransportSSL");
            }

            TcpClient client = null;
            SslStream sslStrem = null;

            // The closing flag is switched on only once under the lock; a second Close throws
            // TransportClosedException instead of returning quietly.
            lock (thisLock)
            {
                if (closing)
                {
                    throw new TransportClosedException();
                }

                closing = true;

                // References are copied under the lock so the potentially slow stream and socket
                // shutdown happens outside it.
                client = tcpClient;
                sslStrem = sslStream;
            }

            // Any failure while closing is logged and swallowed, so Close throws only for the
            // disposed or already-closing cases above.
            try
            {
                if (sslStrem != null)
                {
                    sslStrem.Close();
                }
                if (client != null)
                {
                    // TcpClient.GetStream throws when the socket is not connected, for example if
                    // OpenAsync was never called; that exception is logged by the catch below.
                    client.GetStream().Close();
                    client.Close();
                }
            }
            catch (Exception ex)
            {
                Log.WriteError(Logger.DefaultTestCorrelationID, "Close caught Exception: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Initialize the TransportSSL by registering transport factory in the transport manager.
        /// </summary>
        public static void Initialize()
        {
            // The factory is registered under the SSL key, so TransportManager can later obtain
            // instances through TransportSSLFactory.Create.
            TransportSSLFactory factory = new TransportSSLFactory(); 
            TransportManager.Instance.RegisterTransportFactory(TransportProtocols.SSL, factory);
        }

        /// <summary>
        /// Get stream.
        /// </summary>
        /// <returns>SSLStream to read/write to the other peer.</returns>
        public Stream GetStream()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException("TransportSSL");
            }

            lock (thisLock)
            {
                if (closing)
                {
                    throw new TransportClosedException();
                }

                // Returns null until OpenAsync has created the SslStream, so callers must open the
                // transport first.
                return sslStream;
            }
        }
        
        /// <summary>
        /// Gets the TransportProtocols enum value for this transport.
        /// </summary>
        public TransportProtocols TransportProtocol
        {
            get
            {
                return TransportProtocols.SSL;
            }
        }

        /// <summary>
        /// Is the TransportSSL connected.
        /// </summary>
        public bool Connected
        {
            get
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException("TransportSSL");
                }

                // The lock guards only the closing check; the socket state below is read outside
                // it and reflects the last socket operation rather than a live probe.
                lock (thisLock)
                {
                    if (closing)
                    {
                        throw new TransportClosedException();
                    }
                }

                return tcpClient.Connected;
            }
        }

        /// <summary>
        /// Set to allow connection to empty or invalind certificate
        /// </summary>
        public bool AllowUntrustedCertificate { get; set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// Validate remote certificate. 
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="certificate">Certificate to validate</param>
        /// <param name="chain">Certificate chain</param>
        /// <param name="sslPolicyErrors">Ssl policy errors.</param>
        /// <returns></returns>
        private bool ValidateRemoteCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // Reset last cret error.
            LastCertError = null;

            // HostName and CertErrorWithAction are set by OpenAsync before the handshake starts,
            // so they are in place when SslStream invokes this callback.
            SSLCertificateValidation validation = new SSLCertificateValidation(AllowUntrustedCertificate, CertErrorWithAction, HostName);
            SslException certError = null;

            // Validate certificate
            bool isValid = validation.ValidateRemoteCertificate(certificate, chain, sslPolicyErrors, out certError);

            // The same message is written at info or error level depending on the outcome, so
            // failed validations stand out in the log.
            if (isValid)
            {
                Log.WriteInfo(
                    Logger.DefaultTrxCorrelationID | Logger.DefaultTestCorrelationID,
                    "ValidateRemoteCertificate Got called with Error: {0}, Certificate Subject: {1}", sslPolicyErrors, certificate.Subject);
            }
            else
            {
                Log.WriteError(
                    Logger.DefaultTrxCorrelationID | Logger.DefaultTestCorrelationID,
                    "ValidateRemoteCertificate Got called with Error: {0}, Certificate Subject: {1}", sslPolicyErrors, certificate.Subject);
            }

            // If have SslError during certificate validation - fill out the LastCertError. 
            // In that case - even if validation succeeded LastCertError is not null.
            if (certError != null)
            {
                // A certificate error can be reported even when validation succeeded, for example
                // when the policy lets it through; the error is recorded in both cases.
                if (isValid)
                {
                    Log.WriteInfo(
                        Logger.DefaultTrxCorrelationID | Logger.DefaultTestCorrelationID,
                        "ValidateRemoteCertificate Got Policy Error from Validation: {0}",
                        certError.PolicyError);
                }
                else
                {
                    Log.WriteError(
                        Logger.DefaultTrxCorrelationID | Logger.DefaultTestCorrelationID,
                        "ValidateRemoteCertificate Got Policy Error from Validation: {0}",
                        certError.PolicyError);
                }

                // The certificate is re-read as X509Certificate2 so it can be exported in DER form
                // with its subject name, hash thumbprint and validity window for the
                // ProxyCertError record.
                X509Certificate2 cert = new X509Certificate2(certError.Certificate);
                ProxyEncodedCert encCert = new ProxyEncodedCert();
                encCert.Data = cert.Export(X509ContentType.Cert);
                encCert.Encoding = (uint)ProxyAllowedCertEncodings.DerEncoded;
                encCert.Name = cert.SubjectName.Name;
                encCert.Thumbprint = cert.GetCertHash();
                encCert.NotBefore = cert.NotBefore;
                encCert.NotAfter = cert.NotAfter;

                LastCertError = new ProxyCertError();
                LastCertError.Cert = encCert;
                // The recorded action is always CertErrorActionAllow, and the error code is
                // derived from the policy errors reported by the validation.
                LastCertError.Action = CertErrorAction.CertErrorActionAllow;
                LastCertError.Error = SslException.SslPolicyErrorsToHRESULT(certError.PolicyError);
            }

            // Returning false makes AuthenticateAsClientAsync fail, which OpenAsync then converts
            // into UntrustedCertificateException because LastCertError is set only when certError
            // was returned.
            if (!isValid)
            {
                Log.WriteError(
                    Logger.DefaultTestCorrelationID,
                    "ValidateRemoteCertificate Certificate: {0} is not valid.",
                    certificate.Subject);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Converts SocketError to HRESULT
        /// </summary>
        /// <param name="socketErrorCode">Socket Error Code to convert.</param>
        /// <returns>HRESULT.</returns>
        public static int ConvertSocketErrorToHRESULT(SocketError socketErrorCode)
        {
            // Several socket errors collapse onto one HRESULT: HostNotFound, TryAgain and NoData
            // share a value, and the network-down, unreachable, timeout and not-ready cases share
            // another. For example TimedOut returns -1073430527, and any unlisted code returns
            // E_FAIL.
            switch (socketErrorCode)
            {
                case SocketError.AddressAlreadyInUse: //10048
                    return -1073430450;
                case SocketError.HostNotFound: //11001
                    return -1073430448;
                case SocketError.NetworkDown: //10050
                case SocketError.NetworkUnreachable: //10051
                case SocketError.TimedOut: //10060
                case SocketError.HostDown: //10064
                case SocketError.HostUnreachable: //10065
                case SocketError.SystemNotReady: //10091
                    return -1073430527;
                case SocketError.ConnectionRefused: //10061
                    return -1073430451;
                case SocketError.TryAgain: //11002
                case SocketError.NoData: //11004
                    return -1073430448;
                default:
                    return (int)HRESULT.E_FAIL;                          //"Unspecified error."
            }
        }

        /// <summary>
        /// Extracts the peer address information from the TcpClient instance.
        /// </summary>
        /// <param name="client">TcpClient from which to extract the PeerAddress</param>
        /// <returns>PeerAddress instance.</returns>
        public static PeerConnection ExtractPeerData(TcpClient client)
        {
            // When the remote endpoint is not an IPEndPoint the peer is reported as address
            // "unknown" with port 0.
            String address = "unknown";
            int port = 0;

            if (client.Client.RemoteEndPoint is System.Net.IPEndPoint)
            {
                System.Net.IPEndPoint ip = client.Client.RemoteEndPoint as System.Net.IPEndPoint;
                port = ip.Port;
                address = ip.Address.ToString();
            }

            // The peer protocol is reported as TCP, the layer the address was taken from, not SSL.
            return new PeerConnection
                {
                    Protocol = TransportProtocols.TCP,
                    Address = new PeerAddress
                    {
                        Name = address,
                        Port = port
                    }
                };
        }

        #endregion

        #region Ctor/IDisposable

        /// <summary>
        /// Constructs a new instance of TransportSSL.
        /// </summary>
        public TransportSSL()
        {
            Log.WriteInfo(Logger.DefaultTestCorrelationID, "TransportSSL Created");

            // An IPv6 socket with DualMode enabled lets the one TcpClient connect to both IPv4 and
            // IPv6 targets.
            tcpClient = new TcpClient(System.Net.Sockets.AddressFamily.InterNetworkV6);
            tcpClient.Client.DualMode = true;
        }

        private object thisLock = new object();    // Lock for this object.

        /// <summary>
        /// Is the object disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Disposes of the TransportSSL instance.
        /// </summary>
        public void Dispose()
        {
            // Dispose neither takes the lock nor sets closing; it disposes the SslStream before
            // the TcpClient, and repeated calls do nothing once IsDisposed is true.
            if (!IsDisposed)
            {
                if (sslStream != null)
                {
                    sslStream.Dispose();
                }
                tcpClient.Dispose();

                IsDisposed = true;
            }
        }

        #endregion

        #region Connection

        /// <summary>
        /// Opens the TransportSSL connection.
        /// Connection on Target Address should have been performed previously.
        /// </summary>
        /// <param name="protocol">Protocol with which to connect.</param>
        /// <param name="address">Host name to which to connect.</param>
        /// <param name="port">Port number to which to connect to.</param>
        /// <param name="certError">Certificate error</param>
        /// <param name="onProgress">on progress interface</param>
        /// <param name="cancellationToken">Token used for cancellation.</param>
        /// <exception cref="ObjectDisposedException">Instance is disposed.</exception>
        /// <exception cref="TransportClosedException">Transport is closed.</exception>
        /// <exception cref="ArgumentException">Protocol is wrong.</exception>
        /// <exception cref="UntrustedCertificateException">Certificate is not trusted.</exception>
        /// <exception cref="PrxNetClientException">Failed to connect or generic error.</exception>
        /// <exception cref="FailedSSLAuthentication">Failed to authenticate connection.</exception>
        /// <returns></returns>
        public async Task<TransportConnectionAttributes> OpenAsync(TransportProtocols protocol, string address, int port, ProxyCertError certError, IProgress<NetSessionMgrDef.ProgressState> onProgress = null, CancellationToken cancellationToken = new CancellationToken())
        {
            // The client is copied under the lock so the awaited connect below works on a stable
            // reference.
            TcpClient _tcpClient;

            if (IsDisposed)
            {
                throw new ObjectDisposedException("TransportSSL");
            }

            lock (thisLock)
            {
                if (closing)
                {
                    throw new TransportClosedException();
                }
                _tcpClient = tcpClient;
            }

            Log.WriteInfo(Logger.DefaultTestCorrelationID, "Open(Protocol: {0}, Address: {1}, Port: {2})", protocol, address, port);
            // These are stored before connecting because ValidateRemoteCertificate reads them
            // during the handshake.
            HostName = address;
            CertErrorWithAction = certError;

            // Validate inputs
            if (protocol != TransportProtocols.SSL)
            {
                // This check sits outside the try, so the ArgumentException reaches the caller
                // directly instead of being turned into BadProtocolTargetException.
                throw new ArgumentException(String.Format("Wrong protocol: expecting SSL got {0}.", protocol));
            }
            try
            {
                // OpenAsync connection.
                await _tcpClient.ConnectAsync(address, port);
                // ConnectAsync normally throws on failure; this covers a completed connect that
                // still left the socket unconnected.
                if (!_tcpClient.Connected)
                {
                    Log.WriteError(Logger.DefaultTestCorrelationID, "OpenAsync Failed to connect.");
                    // This exception falls into the outer generic handler and is rethrown as a new
                    // PrxNetClientException with the same message.
                    throw new PrxNetClientException("Failed to connect.");
                }

                SslStream _sslStream = null;

                lock (thisLock)
                {
                    // Allocate SslStream.
                    sslStream = new SslStream(_tcpClient.GetStream(), true, ValidateRemoteCertificate);
                    _sslStream = sslStream;
                }

                // Authenticate on the server.
                try
                {
                    // The connect address doubles as the TLS target host for name matching; no
                    // client certificates are sent, only TLS 1.2 is allowed and revocation is not
                    // checked.
                    await _sslStream.AuthenticateAsClientAsync(address, null, SslProtocols.Tls12, false);
                }
                catch (IOException ex)
                {
                    Log.WriteError(Logger.DefaultTestCorrelationID, "OpenAsync caught System.IO.IOException exception in SslStream.AuthenticateAsClientAsync: {0}", ex.Message);
                    // If the callback recorded a certificate problem, the failure is reported as
                    // an untrusted certificate carrying its details rather than as a generic
                    // authentication failure.
                    if (LastCertError != null)
                    {
                        throw new UntrustedCertificateException(LastCertError);
                    }
                    throw new FailedSSLAuthentication();
                }
                catch (AuthenticationException ex)
                {
                    Log.WriteError(Logger.DefaultTestCorrelationID, "OpenAsync caught System.Security.Authentication.AuthenticationException exception in SslStream.AuthenticateAsClientAsync: {0}", ex.Message);
                    if (LastCertError != null)
                    {
                        throw new UntrustedCertificateException(LastCertError);
                    }
                    throw new FailedSSLAuthentication();
                }
                catch (Exception ex)
                {
                    Log.WriteError(Logger.DefaultTestCorrelationID, "OpenAsync caught generic exception in SslStream.AuthenticateAsClientAsync: {0}", ex.Message);
                    if (LastCertError != null)
                    {
                        throw new UntrustedCertificateException(LastCertError);
                    }
                    // A rethrown exception is classified by the outer handlers: an
                    // ArgumentException becomes BadProtocolTargetException and most others become
                    // PrxNetClientException.
                    throw;
                }

                PeerConnection peerAddress = ExtractPeerData(_tcpClient);

                Log.WriteInfo(Logger.DefaultTestCorrelationID, "OpenAsync Sucessfully connected to: {0}", peerAddress.Address.ToString());

                // LastCertError is returned even on success, so the caller can see certificate
                // problems that the policy allowed.
                return new TransportConnectionAttributes(peerAddress, LastCertError);
            }
            catch (ArgumentException ex)
            {
                Log.WriteError(Logger.DefaultTestCorrelationID, "OpenAsync caught ArgumentException on TcpClient.ConnectAsync: {0}", ex.Message);
                // ArgumentException, including its out-of-range subclass for a bad port, is
                // reported as a bad protocol target.
                throw new BadProtocolTargetException();
            }
            catch (SocketException ex)
            {
                Log.WriteError(Logger.DefaultTestCorrelationID, "OpenAsync caught SocketException on TcpClient.ConnectAsync: {0}", ex.Message);                
                // The socket error code is translated so the caller receives an HRESULT-style code
                // with the message.
                throw new PrxNetClientException(ex.Message, ConvertSocketErrorToHRESULT(ex.SocketErrorCode));
            }
            catch (UntrustedCertificateException)
            {
                // Both TLS-specific exceptions are rethrown unchanged; these handlers must stay
                // above the generic catch, which would otherwise wrap them.
                throw;
            }
            catch (FailedSSLAuthentication)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.WriteError(Logger.DefaultTestCorrelationID, "OpenAsync caught Exception on TcpClient.ConnectAsync: {0}", ex.Message);
                // Remaining failures are wrapped without a specific HRESULT.
                throw new PrxNetClientException(ex.Message);
            }

        }

        #endregion

        #region Message Buffering

        /// <summary>
        /// Is this TransportSSL requires flush.
        /// </summary>
        public bool NeedFlush
        {
            get 
            {
                // This transport never asks callers to flush.
                return false; 
            }
        }

        /// <summary>
        /// If set to true - every write to this transport will be followed by the transport flush.
        /// </summary>
        public bool FlushAfterEveryWrite { get; set; }
        #endregion

        #region Private

        /// <summary>
        /// Instance logger.
        /// </summary>
        private InstanceLogger Log
        {
            // The per-instance logger wraps the shared Debug.Log and is created on first use.
            get
            {
                if (instanceLogger == null)
                {
                    instanceLogger = new InstanceLogger(Debug.Log, this);
                }

                return instanceLogger;
            }
        }

        /// <summary>
        /// Expected server host name, set by OpenAsync and passed to certificate validation.
        /// </summary>
        private string HostName;

        /// <summary>
        /// Policy for certificate validation.
        /// </summary>
        private ProxyCertError CertErrorWithAction;

        /// <summary>
        /// Last Certificate Error
        /// </summary>
        private ProxyCertError LastCertError;

        /// <summary>
        /// Underlying TcpClient
        /// </summary>
        private TcpClient tcpClient;

        /// <summary>
        /// SslStream over tcpStream.
        /// </summary>
        private SslStream sslStream;

        /// <summary>
        /// Is in process of closing.
        /// </summary>
        private bool closing;

        /// <summary>
        /// Instance logger.
        /// </summary>
        private InstanceLogger instanceLogger;

        #endregion
    }
}
