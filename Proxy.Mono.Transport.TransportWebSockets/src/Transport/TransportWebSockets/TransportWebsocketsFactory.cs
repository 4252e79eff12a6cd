/*
 * Creates a new TransportWebSockets transport on every call, whatever protocol is requested.
 */
using Proxy.Mono.Transport.PrxNetClient;

namespace Proxy.Mono.Transport.TransportWebSockets
{
    public class TransportWebSocketsFactory : ITransportFactory
    {
        public ITransport Create(TransportProtocols Protocol)
        {
            return new TransportWebSockets();
        }
    }
}
