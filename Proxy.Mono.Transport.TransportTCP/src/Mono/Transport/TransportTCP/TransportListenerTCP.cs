/*
 * Accepts inbound TCP connections on one dual-stack socket and hands each one out as a transport
 * plus a peer description. Start creates and binds the listener, Stop detaches and closes it, and
 * AcceptAsync waits for one client at a time on whichever listener is current. The tcpListener
 * field, guarded by thisLock, is the shared state: non-null means started or starting. Each method
 * takes a snapshot of it under the lock, then does socket work outside the lock. A static
 * Initialize registers a factory so the transport manager can create these listeners.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Proxy.Mono.Utility.SymeVio;
using Proxy.Mono.Transport.PrxNetClient;

namespace Proxy.Mono.Transport.TransportTCP
{
    /// <summary>
    /// TCP transport listener
    /// </summary>
    public class TransportListenerTCP : ITransportListener
    {
        /// <summary>
        /// Non-null from the moment Start claims it until Stop detaches it; read and written only
        /// under thisLock.
        /// </summary>
        TcpListener tcpListener = null;
        /// <summary>
        /// Last successfully bound port; stays 0 until a Start succeeds and is not cleared by Stop.
        /// </summary>
        int listenerPort = 0;

        /// <summary>
        /// InstanceLogger
        /// </summary>
        InstanceLogger instanceLogger = null;

        /// <summary>
        /// Registers the TCP listener factory with the transport manager.
        /// </summary>
        public static void Initialize ()
        {
            TransportTCPListenerFactory factory = new TransportTCPListenerFactory ();
            TransportManager.Instance.RegisterTransportListenerFactory (TransportProtocols.TCP, factory);
        }

        /// <summary>
        /// this lock
        /// </summary>
        private object thisLock = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="Proxy.Mono.Transport.TransportTCP.TransportListenerTCP"/> class.
        /// </summary>
        public TransportListenerTCP ()
        {
            Log.WriteInfo (Debug.TraceLevel, "TransportListenerTCP() Created");
        }

        /// <summary>
        /// Start the specified port.
        /// </summary>
        /// <param name="port">Port.</param>
        public int Start (int port)
        {
            Log.WriteInfo (Debug.TraceLevel, "Start Starting TCP Listener on port: {0}", port);

            TcpListener listener = null;
            // The field is claimed inside the lock so two concurrent Start calls cannot both
            // create listeners; the later one sees it set and returns the current Port, which may
            // still be 0 or an earlier run's port while the first is binding.
            lock (thisLock) {
                if (tcpListener != null) {
                    Log.WriteWarning (Debug.TraceLevel, "Start TCP Listener is already running on port: {0}", Port);
                    return Port;
                }

                // start as dual mode (ipv6/ipv4)
                tcpListener = new TcpListener (IPAddress.IPv6Any, port == -1 ? 0 : port);
                listener = tcpListener;
            }

            try {
                // Clearing IPv6Only lets the IPv6-any socket also accept IPv4 clients, which then
                // appear as IPv4-mapped IPv6 addresses; a port of -1 was mapped to 0 above so the
                // system picks a free port.
                listener.Server.SetSocketOption (SocketOptionLevel.IPv6, SocketOptionName.IPv6Only, false);
                listener.Start ();
                // Reads back the bound port rather than using the argument, since a requested 0 or
                // -1 becomes a system-chosen port, e.g. Start(-1) binds 0 and might return 50123.
                Port = ((IPEndPoint)listener.LocalEndpoint).Port;
                Log.WriteInfo (Debug.TraceLevel, "Start Started TCP Listener on port: {0}", Port);
                return Port;
                
            } catch (Exception e) {

                Log.WriteError (Debug.TraceLevel, "Start Failed to start TCP Listener on port: {0}", port);
                Log.WriteException (Debug.TraceLevel, e);
                // Stop clears the field so a later Start can try again; the original exception is
                // logged above and only its message is rethrown.
                Stop ();

                throw new PrxNetClientException (e.Message);
            }
        }

        /// <summary>
        /// Stop this instance.
        /// </summary>
        public void Stop ()
        {
            Log.WriteInfo (Debug.TraceLevel, "Stop Stopping TCP Listener on port: {0}", Port);

            TcpListener listener = null;
            // The field is cleared inside the lock so concurrent Stop calls stop the listener at
            // most once and a new Start can begin right away.
            lock (thisLock) {
                if (tcpListener == null) {
                    Log.WriteWarning (Debug.TraceLevel, "Stop TCP Listener is not running");
                    return;
                }

                listener = tcpListener;
                tcpListener = null;
            }

            // Failures while stopping are logged and swallowed, so Stop does not throw from here;
            // a listener that never bound is only logged.
            try {
                if (listener.Server.IsBound) {
                    listener.Stop ();
                    Log.WriteInfo (Debug.TraceLevel, "Stop Succesfully stopped TCP Listener");
                } else {
                    Log.WriteWarning (Debug.TraceLevel, "Stop TCP Listener is not running");
                }
            } catch (Exception e) {
                Log.WriteError (Debug.TraceLevel, "Stop Failed to stop TCP Listener");
                Log.WriteException (Debug.TraceLevel, e);
            }
        }

        /// <summary>
        /// Accept new client connection.
        /// </summary>
        /// <returns>The async.</returns>
        public async Task<NewTransportConnection> AcceptAsync ()
        {
            TcpListener listener = null;
            // Snapshots the current listener; a Stop after this point is not seen here, and any
            // exception from the pending accept reaches the caller unchanged.
            lock (thisLock) {
                listener = tcpListener;
            }

            if (listener == null) {
                throw new TransportClosedException ();
            }

            TcpClient client = await listener.AcceptTcpClientAsync ();

            if (client == null || !client.Connected) {
                Log.WriteError (Debug.TraceLevel, "AcceptTcpClientCallback New client is not connected.");
                client.Close ();
                return null;
            }

            string peerName = "unknown";
            int portNumber = 0;
            // If the remote end point is not an IPEndPoint, the peer is reported as unknown with
            // port 0.
            IPEndPoint remoteEndPoint = client.Client.RemoteEndPoint as IPEndPoint;
            if (remoteEndPoint != null) {
                portNumber = remoteEndPoint.Port;
                peerName = GetPeerNameFromAddress (remoteEndPoint.Address);
            }

            PeerConnection peerConnection = new PeerConnection {
                Protocol = TransportProtocols.TCP,
                Address = new PeerAddress {
                    Name = peerName,
                    Port = portNumber
                }
            };

            Log.WriteInfo (Debug.TraceLevel, "AcceptAsync Got new client: {0}:{1}.", peerName, portNumber);

            // TransportTCP takes ownership of the connected client; its constructor throws if the
            // client is not connected.
            return new NewTransportConnection (new TransportTCP (client), peerConnection);           
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Proxy.Mono.Transport.TransportTCP.TransportListenerTCP"/> is listening.
        /// </summary>
        /// <value><c>true</c> if listening; otherwise, <c>false</c>.</value>
        public bool Listening {
            get {
                lock (thisLock) {
                    // False both after Stop and in the window where Start has claimed the field
                    // but not yet bound the socket.
                    return tcpListener != null && tcpListener.Server.IsBound;
                }
            }
        }

        /// <summary>
        /// Gets the protocol.
        /// </summary>
        /// <value>The protocol.</value>
        public TransportProtocols Protocol {
            get {
                return TransportProtocols.TCP;
            }
        }

        /// <summary>
        /// Gets the port.
        /// </summary>
        /// <value>The port.</value>
        public int Port {
            get {
                lock (thisLock) {
                    return listenerPort;
                }
            }
            private set {
                lock (thisLock) {
                    listenerPort = value;
                }
            }
        }

        /// <summary>
        /// Gets the name of the peer from address.
        /// </summary>
        /// <returns>The peer name from address.</returns>
        /// <param name="addr">Address.</param>
        private string GetPeerNameFromAddress (IPAddress addr)
        {
            string addrString = addr.ToString ();
            // IPv4 and other non-IPv6 addresses are returned in their default text form.
            if (addr.AddressFamily != AddressFamily.InterNetworkV6) {
                return addrString;
            }

            // shorten ipv6-mapped ipv4 address
            if (addrString.StartsWith ("::ffff:")) {
                addrString = addrString.Substring ("::ffff:".Length);
            }

            return addrString;
        }

        /// <summary>
        /// Gets the log.
        /// </summary>
        /// <value>The log.</value>
        InstanceLogger Log {
            get {
                // Created lazily on first use and then reused for the instance's lifetime.
                if (instanceLogger == null) {
                    instanceLogger = new InstanceLogger (Debug.Log, this);
                }
                return instanceLogger;
            }
        }
    }
}
