using System;
using System.Collections.Generic;

namespace Proxy.Mono.Transport.PrxNetClient
{
    public class ConnectedEventArgs : EventArgs
    {
    }

    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(Exception exception)
        {
            Exception = exception;
        }

        /// <summary>
        /// A refusal of credentials, with what the gateway said about signing on.
        /// </summary>
        public ErrorEventArgs(Exception exception, string supportedAuthMethods, Dictionary<string, string> pimSignonInfo)
        {
            Exception = exception;
            SupportedAuthMethods = supportedAuthMethods;
            PimSignonInfo = pimSignonInfo;
        }

        public Exception Exception { get; private set; }

        /// <summary>
        /// The authentication methods the peer accepts (for example "ACCESSTOKEN"); null if it
        /// said nothing.
        /// </summary>
        public string SupportedAuthMethods { get; private set; }

        /// <summary>
        /// What the peer's identity manager needs for a sign-on; null if it said nothing.
        /// </summary>
        public Dictionary<string, string> PimSignonInfo { get; private set; }
    }

    public class DisconnectedEventArgs : EventArgs
    {
        public DisconnectedEventArgs(int hResult)
        {
            HResult = hResult;
        }

        public int HResult { get; private set; }
    }

    public class ConnectionProgressEventArgs : EventArgs
    {
        public ConnectionProgressEventArgs(NetSessionMgrDef.ProgressState progress)
        {
            Progress = progress;
        }

        public NetSessionMgrDef.ProgressState Progress { get; private set; }
    }
}
