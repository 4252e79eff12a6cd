using System.Threading.Tasks;

namespace Proxy.Mono.Transport.PrxNetClient
{
    /// <summary>
    /// Accepts incoming connections on one protocol and port.
    /// </summary>
    public interface ITransportListener
    {
        /// <summary>
        /// Starts listening; port -1 picks a free port. Returns the port listened on.
        /// </summary>
        int Start(int port);

        void Stop();

        Task<NewTransportConnection> AcceptAsync();

        bool Listening { get; }

        TransportProtocols Protocol { get; }

        int Port { get; }
    }

    /// <summary>
    /// Creates listeners; returns null for a protocol it does not serve.
    /// </summary>
    public interface ITransportListenerFactory
    {
        ITransportListener Create(TransportProtocols Protocol);
    }
}
