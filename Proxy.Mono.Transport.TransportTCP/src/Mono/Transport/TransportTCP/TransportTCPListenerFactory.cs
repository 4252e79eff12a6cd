/*
 * Creates a new TCP listener for each TCP request and returns null for every other protocol.
 */
using Proxy.Mono.Transport.PrxNetClient;

namespace Proxy.Mono.Transport.TransportTCP
{
    public class TransportTCPListenerFactory : ITransportListenerFactory
    {
        public ITransportListener Create(TransportProtocols Protocol)
        {
            if (Protocol == TransportProtocols.TCP)
            {
                return new TransportListenerTCP();
            }

            return null;
        }
    }
}
