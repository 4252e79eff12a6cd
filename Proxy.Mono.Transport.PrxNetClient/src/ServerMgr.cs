using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Proxy.Mono.Transport.PrxNetClient.Asf;
using Proxy.Mono.Transport.Security;
using Proxy.Mono.Utility.PrxCom;

namespace Proxy.Mono.Transport.PrxNetClient
{
    /// <summary>
    /// A listener ServerMgr runs.
    /// </summary>
    public class ListenerInstance
    {
        internal ListenerInstance(TransportProtocols protocol, ITransportListener listener)
        {
            Protocol = protocol;
            Listener = listener;
        }

        public TransportProtocols Protocol { get; private set; }

        public ITransportListener Listener { get; private set; }

        internal CancellationTokenSource Stopping = new CancellationTokenSource();
    }

    /// <summary>
    /// The serving side of the process's sessions. It owns the listening ports (StartListener),
    /// negotiates each connection that arrives, and hands it, as a ClientApplication, to the
    /// watchers of the application it asks for. An application must be added (AddApplication)
    /// and watched (WatchForNewApplications) to be served; a request for any other is refused
    /// with E_NETSESSION_CONNECTION_REFUSED. A request for "cXXX" is served by "sXXX" when no
    /// "cXXX" is registered (the viewer's remote control, "cRC2", by the host's "sRC2").
    ///
    /// It also opens reverse connections (StartReverseConnection): the host connects out to a
    /// listening viewer, which then asks for its application as over a direct connection; the
    /// session is served by the application named in the call (for example "rev-cRC2").
    /// </summary>
    public class ServerMgr
    {
        public delegate void ErrorHandler(Exception exception);

        public delegate void ReverseConnectionErrorHandler(string id, Exception exception);

        public delegate void NewApplicationHandler(string id, ClientApplication newApplication);

        public static ServerMgr Instance { get; } = new ServerMgr();

        readonly object thisLock = new object();
        readonly HashSet<string> applications = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, NewApplicationHandler> watchers = new Dictionary<string, NewApplicationHandler>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<TransportProtocols, ListenerInstance> listeners = new Dictionary<TransportProtocols, ListenerInstance>();
        readonly NetworkName networkName = new NetworkName("%NAME%");

        ServerMgr()
        {
        }

        /// <summary>
        /// A listener failed (it keeps listening when it can).
        /// </summary>
        public event ErrorHandler Error;

        /// <summary>
        /// A reverse connection could not be made; id is its reference.
        /// </summary>
        public event ReverseConnectionErrorHandler ReverseConnectionError;

        #region Applications

        public void AddApplication(string application)
        {
            lock (thisLock)
            {
                applications.Add(application);
            }
        }

        /// <summary>
        /// Stops serving the application (its watchers go with it).
        /// </summary>
        public void RemoveApplication(string application)
        {
            lock (thisLock)
            {
                applications.Remove(application);
                watchers.Remove(application);
            }
        }

        /// <summary>
        /// handler gets each new session of the application (id is the application's name).
        /// </summary>
        public void WatchForNewApplications(string application, NewApplicationHandler handler)
        {
            lock (thisLock)
            {
                NewApplicationHandler existing;
                watchers.TryGetValue(application, out existing);
                watchers[application] = existing + handler;
            }
        }

        /// <summary>
        /// The registered application that serves a request for requested, or null.
        /// </summary>
        string Resolve(string requested)
        {
            lock (thisLock)
            {
                if (string.IsNullOrEmpty(requested))
                {
                    return null;
                }
                if (applications.Contains(requested))
                {
                    return requested;
                }
                if (requested.StartsWith("c", StringComparison.Ordinal))
                {
                    string serving = "s" + requested.Substring(1);
                    if (applications.Contains(serving))
                    {
                        return serving;
                    }
                }
                return null;
            }
        }

        NewApplicationHandler WatcherOf(string application)
        {
            lock (thisLock)
            {
                NewApplicationHandler handler;
                if (application != null && applications.Contains(application) && watchers.TryGetValue(application, out handler))
                {
                    return handler;
                }
                return null;
            }
        }

        #endregion

        #region Network name

        /// <summary>
        /// The name this side announces: the template with its macros replaced (macros without a
        /// value, such as PROT, ADDR and PORT, stay for the caller to fill in).
        /// </summary>
        public string NetworkName
        {
            get { lock (thisLock) { return networkName.ToString(); } }
        }

        public void SetNetworkNameTemplate(string template)
        {
            lock (thisLock)
            {
                networkName.Template = template ?? "";
            }
        }

        public void SetNetworkNameMacroSubstitution(string macro, string value)
        {
            lock (thisLock)
            {
                networkName.SetMacroSubstitution(macro, value);
            }
        }

        #endregion

        #region Listening

        /// <summary>
        /// Listens for sessions on protocol and port (-1: a free port) and returns the port.
        /// A protocol already listened on is first stopped.
        /// </summary>
        public int StartListener(TransportProtocols protocol, int port)
        {
            StopListener(protocol);
            ITransportListener listener = TransportManager.Instance.CreateTransportListener(ProtocolUtilities.TransportOf(protocol));
            int actualPort = listener.Start(port);
            var instance = new ListenerInstance(protocol, listener);
            lock (thisLock)
            {
                listeners[protocol] = instance;
            }
            Proxy.Debug.Log.WriteInfo(Proxy.Debug.TraceLevel, "ServerMgr listening on {0} port {1}", protocol, actualPort);
            Task.Run(() => AcceptLoop(instance));
            return actualPort;
        }

        public void StopListener(TransportProtocols protocol)
        {
            ListenerInstance instance;
            lock (thisLock)
            {
                if (!listeners.TryGetValue(protocol, out instance))
                {
                    return;
                }
                listeners.Remove(protocol);
            }
            instance.Stopping.Cancel();
            try
            {
                instance.Listener.Stop();
            }
            catch (Exception e)
            {
                Proxy.Debug.Log.WriteInfo(Proxy.Debug.TraceLevel, "StopListener {0}: {1}", protocol, e.Message);
            }
        }

        public bool FindListenerByProtocol(TransportProtocols protocol, out ListenerInstance listener)
        {
            lock (thisLock)
            {
                if (!listeners.TryGetValue(protocol, out listener))
                {
                    // A one-way protocol is listened on by its plain listener.
                    TransportProtocols plain = ProtocolUtilities.TransportOf(protocol);
                    return plain != protocol && listeners.TryGetValue(plain, out listener);
                }
                return true;
            }
        }

        /// <summary>
        /// The port listened on for protocol.
        /// </summary>
        /// <exception cref="PrxNetClientException">Nothing listens on the protocol.</exception>
        public int GetListenerPort(TransportProtocols protocol)
        {
            ListenerInstance listener;
            if (!FindListenerByProtocol(protocol, out listener))
            {
                throw new PrxNetClientException("No listener for protocol " + protocol + ".", HRESULT.E_NETSESSION_PROTOCOL_NOT_USABLE);
            }
            return listener.Listener.Port;
        }

        async Task AcceptLoop(ListenerInstance instance)
        {
            while (!instance.Stopping.IsCancellationRequested)
            {
                NewTransportConnection connection;
                try
                {
                    connection = await instance.Listener.AcceptAsync().ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    if (instance.Stopping.IsCancellationRequested || !instance.Listener.Listening)
                    {
                        break;
                    }
                    RaiseError(e);
                    await Task.Delay(100).ConfigureAwait(false);
                    continue;
                }
                if (connection == null)
                {
                    continue;
                }
                var ignored = Task.Run(() => ServeAsync(instance, connection));
            }
            Proxy.Debug.Log.WriteInfo(Proxy.Debug.TraceLevel, "ServerMgr stopped listening on {0}", instance.Protocol);
        }

        async Task ServeAsync(ListenerInstance instance, NewTransportConnection connection)
        {
            var info = new ConnectionInfo
            {
                Protocol = ProtocolUtilities.ProtocolToString(instance.Protocol),
                Port = instance.Listener.Port,
            };
            try
            {
                await NegotiateAndDispatchAsync(connection.Transport, connection.Connection, info, null, null, true, true, instance.Stopping.Token).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Proxy.Debug.Log.WriteWarning(Proxy.Debug.TraceLevel, "ServerMgr: a session from {0} failed: {1}", connection.Connection?.Address, e.Message);
                SessionConnector.CloseQuietly(connection.Transport);
            }
        }

        #endregion

        #region Reverse connections

        /// <summary>
        /// Connects out to Station:Port and serves the session there as Application (for example
        /// "rev-cRC2", which must be added and watched). The listening side learns Application,
        /// Reference and Item first, then asks as over a direct connection. It runs in the
        /// background: failures come as ReverseConnectionError with Reference as the id.
        /// </summary>
        /// <exception cref="UnknownProtocolException">Protocol names no protocol.</exception>
        public void StartReverseConnection(string Protocol, int Port, string Application, string Station, string Reference, string Item,
            MediumType ReadableStream, MediumType WritableStream, int ProtocolVersion, IAuthenticationProxy AuthenticationProxy,
            ProxyCertError CertError, bool AutoStart, bool AutoStop)
        {
            TransportProtocols protocol = ProtocolUtilities.ParseProtocolString(Protocol);
            var info = new ConnectionInfo
            {
                Application = Application ?? "",
                Protocol = Protocol,
                Port = Port,
                Station = Station ?? "",
                Reference = Reference ?? "",
                Item = Item ?? "",
                ReadableStream = ReadableStream,
                WritableStream = WritableStream,
                ProtocolVersion = ProtocolVersion,
                CertErrorWithAction = CertError,
                IsReverse = true,
            };
            Task.Run(() => ReverseConnectAsync(protocol, info, AuthenticationProxy, AutoStart, AutoStop));
        }

        async Task ReverseConnectAsync(TransportProtocols protocol, ConnectionInfo info, IAuthenticationProxy authenticationProxy, bool autoStart, bool autoStop)
        {
            ITransport transport = null;
            try
            {
                transport = TransportManager.Instance.CreateTransport(ProtocolUtilities.TransportOf(protocol));
                TransportConnectionAttributes attributes = await transport.OpenAsync(ProtocolUtilities.TransportOf(protocol), info.Station, info.Port, info.CertErrorWithAction).ConfigureAwait(false);
                var hello = new Negotiation.ReverseHello
                {
                    Application = info.Application,
                    Reference = info.Reference,
                    Item = info.Item,
                    DisplayName = NetworkName,
                };
                info.Peer.AcceptedCertError = attributes.AcceptedCertError;
                int refusal = await NegotiateAndDispatchAsync(transport, attributes.Connection, info, info.Application, hello, autoStart, autoStop, CancellationToken.None).ConfigureAwait(false);
                if (HRESULT.FAILED(refusal))
                {
                    RaiseReverseConnectionError(info.Reference, new PrxNetClientExceptionHRESULT(refusal));
                }
            }
            catch (Exception e)
            {
                Proxy.Debug.Log.WriteWarning(Proxy.Debug.TraceLevel, "ServerMgr: reverse connection {0} to {1}:{2} failed: {3}", info.Reference, info.Station, info.Port, e.Message);
                SessionConnector.CloseQuietly(transport);
                RaiseReverseConnectionError(info.Reference, e is AggregateException && e.InnerException != null ? e.InnerException : e);
            }
        }

        #endregion

        /// <summary>
        /// Negotiates as the answering side and, when the request is accepted, hands the session
        /// to its application's watchers. Returns S_OK, or the HRESULT the request was refused
        /// with.
        /// </summary>
        async Task<int> NegotiateAndDispatchAsync(ITransport transport, PeerConnection peer, ConnectionInfo info, string servingApplication,
            Negotiation.ReverseHello reverseHello, bool autoStart, bool autoStop, CancellationToken cancellationToken)
        {
            int refusal = HRESULT.S_OK;
            NewApplicationHandler handler = null;

            Func<Negotiation.ConnectRequest, Negotiation.ConnectReply> decide = request =>
            {
                string application = servingApplication ?? Resolve(request.Application);
                handler = WatcherOf(application);

                info.Application = application ?? request.Application;
                if (!info.IsReverse)
                {
                    info.Station = request.Station;
                    info.Reference = request.Reference;
                    info.Item = request.Item;
                    info.ReadableStream = request.Writable;
                    info.WritableStream = request.Readable;
                }
                info.ItemType = request.ItemType;
                if (info.Item.Length == 0)
                {
                    info.Item = request.Item;
                }
                info.ProtocolVersion = request.ProtocolVersion;

                if (handler == null)
                {
                    Proxy.Debug.Log.WriteWarning(Proxy.Debug.TraceLevel, "ServerMgr: refusing a request for application \"{0}\": none is registered", request.Application);
                    refusal = HRESULT.E_NETSESSION_CONNECTION_REFUSED;
                }

                return new Negotiation.ConnectReply
                {
                    HResult = refusal,
                    Application = info.Application,
                    ActualProtocol = request.ProtocolVersion,
                    DisplayName = NetworkName,
                    UserName = LocalIdentity.UserName,
                    WorkstationID = LocalIdentity.WorkstationID,
                    ProcessID = LocalIdentity.ProcessID,
                };
            };

            NegotiatedConnection negotiated = await SessionConnector.NegotiateAsResponderAsync(transport, peer, decide, CreateCrypto, reverseHello, cancellationToken).ConfigureAwait(false);
            if (negotiated == null)
            {
                return refusal;
            }

            ClientApplication application = ClientApplication.CreateServerSide(negotiated, info, autoStart, autoStop);
            Proxy.Debug.Log.WriteInfo(Proxy.Debug.TraceLevel, "ServerMgr: new session of {0} from {1}", info.Application, info.Peer.Address);
            try
            {
                handler(info.Application, application);
            }
            catch (Exception e)
            {
                Proxy.Debug.Log.WriteWarning(Proxy.Debug.TraceLevel, "ServerMgr: the watcher of {0} refused the session: {1}", info.Application, e.Message);
                application.SendError(Negotiation.HResultOf(e));
            }
            return HRESULT.S_OK;
        }

        static ICryptoV6 CreateCrypto()
        {
            ICryptoV6Factory factory = ClientApplication.CryptoV6Factory;
            return factory != null ? factory.Create() : new CryptoV6((IDiffieHellmanPrxFactory)null);
        }

        void RaiseError(Exception e)
        {
            Proxy.Debug.Log.WriteError(Proxy.Debug.TraceLevel, "ServerMgr error: {0}", e.Message);
            try
            {
                Error?.Invoke(e);
            }
            catch (Exception handlerException)
            {
                Proxy.Debug.Log.WriteError(Proxy.Debug.TraceLevel, "ServerMgr: an Error handler threw {0}", handlerException.Message);
            }
        }

        void RaiseReverseConnectionError(string id, Exception e)
        {
            try
            {
                ReverseConnectionError?.Invoke(id, e);
            }
            catch (Exception handlerException)
            {
                Proxy.Debug.Log.WriteError(Proxy.Debug.TraceLevel, "ServerMgr: a ReverseConnectionError handler threw {0}", handlerException.Message);
            }
        }
    }
}
