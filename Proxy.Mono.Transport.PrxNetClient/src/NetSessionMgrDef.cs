namespace Proxy.Mono.Transport.PrxNetClient
{
    /// <summary>
    /// Definitions shared by the session manager and the transports.
    /// </summary>
    public class NetSessionMgrDef
    {
        /// <summary>
        /// Connection progress reported through the IProgress passed to ITransport.OpenAsync.
        /// The values are positive, so a caller storing one as a connection result sees success.
        /// </summary>
        public enum ProgressState
        {
            Resolving = 1,
            Connecting,
            Connected,
            Negotiating,
            Authenticating,
            Established
        }
    }
}
