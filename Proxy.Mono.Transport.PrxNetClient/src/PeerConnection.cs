using Proxy.Mono.Utility.PrxCom;

namespace Proxy.Mono.Transport.PrxNetClient
{
    /// <summary>
    /// Address of the peer: a host name or IP address and a port.
    /// </summary>
    public class PeerAddress
    {
        public string Name { get; set; }

        public int Port { get; set; }

        /// <summary>
        /// "name:port", as written in the transports' logs.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}:{1}", Name, Port);
        }
    }

    /// <summary>
    /// The peer of a connection and the protocol it is reached over.
    /// </summary>
    public class PeerConnection
    {
        public TransportProtocols Protocol { get; set; }

        public PeerAddress Address { get; set; }
    }

    /// <summary>
    /// What OpenAsync learnt about the connection: the peer, and the certificate error that
    /// was met and accepted (null when there was none).
    /// </summary>
    public class TransportConnectionAttributes
    {
        public TransportConnectionAttributes(PeerConnection connection, ProxyCertError acceptedCertError)
        {
            Connection = connection;
            AcceptedCertError = acceptedCertError;
        }

        public PeerConnection Connection { get; private set; }

        public ProxyCertError AcceptedCertError { get; private set; }
    }

    /// <summary>
    /// A connection accepted by a listener: the connected transport and its peer.
    /// </summary>
    public class NewTransportConnection
    {
        public NewTransportConnection(ITransport transport, PeerConnection connection)
        {
            Transport = transport;
            Connection = connection;
        }

        public ITransport Transport { get; private set; }

        public PeerConnection Connection { get; private set; }
    }
}
