using Proxy.Mono.Transport.PrxNetClient;


namespace Proxy.Mono.Transport.TransportTCP
{
    /// <summary>
    /// Transport factory.
    /// </summary>
    public class TransportTcpFactory : ITransportFactory
    {
        /// <summary>
        /// Create transport object for the specified protocol.
        /// </summary>
        /// <returns>The create.</returns>
        /// <param name="Protocol">Protocol.</param>
        public ITransport Create (TransportProtocols Protocol)
        {
            // Returns null for any protocol other than TCP; the created transport is unconnected
            // until OpenAsync.
            if (Protocol == TransportProtocols.TCP) {
                return new TransportTCP ();
            }

            return null;
        }
    }
}
