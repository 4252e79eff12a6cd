/*
 * Implements a transport that opens a ws or wss connection through ConnectWebsocket and hands out
 * the resulting websocket as its stream. OpenAsync tries each web-proxy route the configuration
 * gives for the target, stores the connection's transport and websocket under thisLock, and
 * records which route worked. Close and Dispose both take down the websocket first and then the
 * SSL stream, network stream and TCP client. The closing flag, set by the first Close, makes
 * OpenAsync, GetStream, Connected and a second Close throw TransportClosedException, and
 * IsDisposed makes them throw ObjectDisposedException.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Transport.Websockets;
using Proxy.Mono.Utility.PrxCom;
using Proxy.Mono.Utility.PrxPlatformInfo;
using Proxy.Mono.Utility.SymeVio;

namespace Proxy.Mono.Transport.TransportWebSockets
{
    /// <summary>
    /// Transport over a WebSocket (ws) or a WebSocket over TLS 1.2 (wss), connected through
    /// ConnectWebsocket, directly or through the web proxies the platform names for the target.
    /// </summary>
    public class TransportWebSockets : ITransport, IDisposable
    {
        /// <summary>
        /// Registers the transport factory for both websocket protocols with the transport manager.
        /// </summary>
        public static void Initialize()
        {
            // One factory instance is registered under both protocol values.
            TransportWebSocketsFactory factory = new TransportWebSocketsFactory();
            TransportManager.Instance.RegisterTransportFactory(TransportProtocols.Websockets, factory);
            TransportManager.Instance.RegisterTransportFactory(TransportProtocols.WebsocketsSecure, factory);
        }

        public TransportWebSockets()
        {
            Log.WriteInfo(TPWSOCK, "TransportWebSockets Created");
        }

        /// <summary>
        /// Connects and completes the websocket handshake. Each web proxy named for the target is
        /// tried in turn (a missing list means a direct connection); the one that worked is
        /// remembered, and the last failure is thrown when none did.
        /// </summary>
        public async Task<TransportConnectionAttributes> OpenAsync(TransportProtocols protocol, string address, int port, ProxyCertError certError, IProgress<NetSessionMgrDef.ProgressState> onProgress = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException("TransportWebSockets");
            }

            // Checked under the lock because Close sets closing, possibly from another thread.
            lock (thisLock)
            {
                if (closing)
                {
                    throw new TransportClosedException();
                }
            }

            Log.WriteInfo(TPWSOCK, "Open(Protocol: {0}, Address: {1}, Port: {2})", protocol, address, port);
            if (protocol != TransportProtocols.Websockets && protocol != TransportProtocols.WebsocketsSecure)
            {
                throw new ArgumentException(string.Format("Wrong protocol: expecting Websockets got {0}.", protocol));
            }

            // The target is written as an http or https URL only to look up proxies and record the
            // route; the connection itself is made from protocol, address and port.
            Uri targetUrl = new UriBuilder(protocol == TransportProtocols.WebsocketsSecure ? "https" : "http", address, port).Uri;
            IWebProxyConfiguration proxyConfiguration = Global.Handler.WebProxyConfiguration;
            ProxyServerDef[] webProxies = proxyConfiguration?.GetWebProxiesForUrl(targetUrl, null);
            if (webProxies == null || webProxies.Length == 0)
            {
                // A single null entry makes the loop below try exactly one direct connection.
                webProxies = new ProxyServerDef[] { null };
            }

            Exception lastError = null;
            foreach (ProxyServerDef proxy in webProxies)
            {
                // An entry without an address stands for a direct connection.
                ProxyServerDef webProxy = (proxy != null && proxy.Address != null) ? proxy : null;

                using (ConnectWebsocket connect = new ConnectWebsocket(protocol, address, port, AllowUntrustedCertificate, certError, webProxy))
                using (cancellationToken.Register(connect.Cancel))
                {
                    try
                    {
                        WebsocketConnectionParams connection = await connect.ConnectAsync();

                        // Stored under the lock so GetStream, Connected and FlushAfterEveryWrite
                        // on other threads see both together; the current flush setting is carried
                        // over to the new websocket.
                        lock (thisLock)
                        {
                            transport = connection.Transport;
                            websocket = connection.Websocket;
                            websocket.FlushAfterEveryWrite = FlushAfterEveryWrite;
                        }

                        // Records the route that worked against the target URL, null standing for
                        // a direct connection.
                        proxyConfiguration?.SetLastConnectMethodForUrl(targetUrl, webProxy);
                        Log.WriteInfo(TPWSOCK, "OpenAsync Sucessfully connected to: {0}", connection.Connection.Address.ToString());
                        return new TransportConnectionAttributes(connection.Connection, connection.CertError);
                    }
                    catch (WebsocketConnectionException ex)
                    {
                        // Only WebsocketConnectionException is caught, keeping its inner
                        // Exception; any other exception leaves the loop and the method at once.
                        Log.WriteError(TPWSOCK, "OpenAsync Failed to connect through web proxy {0}: {1}",
                                       webProxy != null ? webProxy.Address + ":" + webProxy.Port : "none", ex.Exception.Message);
                        lastError = ex.Exception;
                    }
                }

                // A refused certificate or a cancel is final; another route would not change it.
                if (lastError is UntrustedCertificateException || cancellationToken.IsCancellationRequested)
                {
                    break;
                }
            }

            // A cancel takes precedence over the recorded failure; otherwise the error of the last
            // route tried is thrown.
            cancellationToken.ThrowIfCancellationRequested();
            throw lastError;
        }

        /// <summary>
        /// Sends the websocket close and closes the connection. A second Close throws.
        /// </summary>
        public void Close(bool terminate = false)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException("TransportWebSockets");
            }

            // Copied under the lock so the slow close calls below run outside it.
            ConnectionTransport _transport = null;
            WebsocketConnection _websocket = null;
            lock (thisLock)
            {
                if (closing)
                {
                    throw new TransportClosedException();
                }
                // Set before anything is closed, so from here on GetStream, Connected and another
                // Close throw.
                closing = true;
                _transport = transport;
                _websocket = websocket;
            }

            // Each stage has its own try, so a failing websocket close still lets the streams and
            // socket below it close.
            try
            {
                _websocket?.Close();
            }
            catch (Exception e)
            {
                Log.WriteError(TPWSOCK, "Close caught Exception on websocket close: {0}", e.Message);
            }

            try
            {
                if (_transport != null)
                {
                    // Closed from the outermost layer inward: SSL stream, then network stream,
                    // then TCP client; the null checks cover a plain ws connection without an SSL
                    // stream.
                    _transport.SslStream?.Close();
                    _transport.NetworkStream?.Close();
                    _transport.TcpClient?.Close();
                }
            }
            catch (Exception e)
            {
                Log.WriteError(TPWSOCK, "Close caught Exception: {0}", e.Message);
            }
        }

        /// <summary>
        /// The websocket stream; null before OpenAsync has connected.
        /// </summary>
        public Stream GetStream()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException("TransportWebSockets");
            }

            lock (thisLock)
            {
                if (closing)
                {
                    throw new TransportClosedException();
                }
                return websocket;
            }
        }

        public TransportProtocols TransportProtocol
        {
            get
            {
                // Reports Websockets also for a connection opened as WebsocketsSecure.
                return TransportProtocols.Websockets;
            }
        }

        public bool AllowUntrustedCertificate { get; set; }

        public bool Connected
        {
            get
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException("TransportWebSockets");
                }

                lock (thisLock)
                {
                    if (closing)
                    {
                        throw new TransportClosedException();
                    }
                    // False before OpenAsync has connected, since transport is still null then.
                    return transport != null && transport.TcpClient.Connected;
                }
            }
        }

        /// <summary>
        /// Writes are gathered into websocket frames, which go out on a flush.
        /// </summary>
        public bool NeedFlush
        {
            get
            {
                return true;
            }
        }

        public bool FlushAfterEveryWrite
        {
            get
            {
                return flushAfterEveryWrite;
            }
            set
            {
                // The value is kept for a websocket made later and applied at once to the current
                // one; OpenAsync reads it under the same lock.
                lock (thisLock)
                {
                    flushAfterEveryWrite = value;
                    if (websocket != null)
                    {
                        websocket.FlushAfterEveryWrite = value;
                    }
                }
            }
        }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            // Its body runs only once; it disposes the websocket and then the same three layers
            // Close closes, and needs no Close beforehand.
            if (!IsDisposed)
            {
                websocket?.Dispose();
                if (transport != null)
                {
                    transport.SslStream?.Dispose();
                    transport.NetworkStream?.Dispose();
                    ((IDisposable)transport.TcpClient)?.Dispose();
                }
                IsDisposed = true;
            }
        }

        InstanceLogger Log
        {
            get
            {
                // Created on first use and tied to this instance.
                if (instanceLogger == null)
                {
                    instanceLogger = new InstanceLogger(Debug.Log, this);
                }
                return instanceLogger;
            }
        }

        /// <summary>
        /// Passed as the first argument of every Log call in this class.
        /// </summary>
        const ulong TPWSOCK = 0x4000000;

        object thisLock = new object();
        bool closing;
        bool flushAfterEveryWrite;
        ConnectionTransport transport;
        WebsocketConnection websocket;
        InstanceLogger instanceLogger;
    }
}
