using System.Collections.Generic;
using Proxy.Mono.Utility.SymeVio;

namespace Proxy.Mono.Transport.PrxNetClient
{
    /// <summary>
    /// Process-wide registry of the transport, listener and TLS upgrade factories. Each transport
    /// assembly registers its factories from its static Initialize(); sessions create their
    /// transports here by protocol.
    /// </summary>
    public class TransportManager
    {
        public static TransportManager Instance { get; } = new TransportManager();

        TransportManager()
        {
        }

        /// <summary>
        /// Registers the factory for a protocol; a later registration for the same protocol
        /// replaces the earlier one.
        /// </summary>
        public void RegisterTransportFactory(TransportProtocols Protocol, ITransportFactory Factory)
        {
            Debug.Log.WriteInfo(Debug.TraceLevel, "RegisterTransportFactory Protocol: {0}", Protocol);
            lock (thisLock)
            {
                transportFactories[Protocol] = Factory;
            }
        }

        public void RegisterTransportListenerFactory(TransportProtocols Protocol, ITransportListenerFactory Factory)
        {
            Debug.Log.WriteInfo(Debug.TraceLevel, "RegisterTransportListenerFactory Protocol: {0}", Protocol);
            lock (thisLock)
            {
                listenerFactories[Protocol] = Factory;
            }
        }

        public void RegisterTlsUpgradeProviderFactory(ITlsUpgradeProviderFactory Factory)
        {
            Debug.Log.WriteInfo(Debug.TraceLevel, "RegisterTlsUpgradeProviderFactory");
            lock (thisLock)
            {
                tlsUpgradeProviderFactory = Factory;
            }
        }

        /// <summary>
        /// Creates an unconnected transport for the protocol.
        /// </summary>
        /// <exception cref="UnknownProtocolException">No factory serves the protocol.</exception>
        public ITransport CreateTransport(TransportProtocols Protocol)
        {
            ITransportFactory factory;
            lock (thisLock)
            {
                transportFactories.TryGetValue(Protocol, out factory);
            }

            // A registered factory may still refuse the protocol by returning null.
            ITransport transport = factory?.Create(Protocol);
            if (transport == null)
            {
                Debug.Log.WriteError(Debug.TraceLevel, "CreateTransport No transport for protocol: {0}", Protocol);
                throw new UnknownProtocolException();
            }
            return transport;
        }

        /// <summary>
        /// Creates a stopped listener for the protocol.
        /// </summary>
        /// <exception cref="UnknownProtocolException">No factory serves the protocol.</exception>
        public ITransportListener CreateTransportListener(TransportProtocols Protocol)
        {
            ITransportListenerFactory factory;
            lock (thisLock)
            {
                listenerFactories.TryGetValue(Protocol, out factory);
            }

            ITransportListener listener = factory?.Create(Protocol);
            if (listener == null)
            {
                Debug.Log.WriteError(Debug.TraceLevel, "CreateTransportListener No listener for protocol: {0}", Protocol);
                throw new UnknownProtocolException();
            }
            return listener;
        }

        /// <summary>
        /// Creates a TLS upgrade provider.
        /// </summary>
        /// <exception cref="PrxNetClientException">No provider factory is registered.</exception>
        public ITlsUpgradeProvider CreateTlsUpgradeProvider()
        {
            ITlsUpgradeProviderFactory factory;
            lock (thisLock)
            {
                factory = tlsUpgradeProviderFactory;
            }

            if (factory == null)
            {
                Debug.Log.WriteError(Debug.TraceLevel, "CreateTlsUpgradeProvider No TLS upgrade provider is registered.");
                throw new PrxNetClientException("No TLS upgrade provider is registered.");
            }
            return factory.Create();
        }

        object thisLock = new object();
        Dictionary<TransportProtocols, ITransportFactory> transportFactories = new Dictionary<TransportProtocols, ITransportFactory>();
        Dictionary<TransportProtocols, ITransportListenerFactory> listenerFactories = new Dictionary<TransportProtocols, ITransportListenerFactory>();
        ITlsUpgradeProviderFactory tlsUpgradeProviderFactory;
    }
}
