using System;
using System.Threading.Tasks;
using System.Net.Sockets;
using System.Net;
using System.IO;
using Proxy.Mono.Utility.SymeVio;
using Proxy.Mono.Utility.PrxCom;
using Proxy.Mono.Transport.PrxNetClient;

namespace Proxy.Mono.Transport.TransportTCP
{
    /// <summary>
    /// TCP transport channel
    /// </summary>
    public class TransportTCP : ITransport, IDisposable
    {
        /// <summary>
        /// The TCP client.
        /// </summary>
        private TcpClient tcpClient = null;

        /// <summary>
        /// True id transport is closed
        /// </summary>
        private bool closing = false;

        /// <summary>
        /// InstanceLogger
        /// </summary>
        InstanceLogger instanceLogger = null;

        /// <summary>
        /// Registers the TCP transport factory with the transport manager.
        /// </summary>
        public static void Initialize ()
        {
            TransportTcpFactory factory = new TransportTcpFactory ();
            TransportManager.Instance.RegisterTransportFactory (TransportProtocols.TCP, factory);
        }

        /// <summary>
        /// this lock
        /// </summary>
        private object thisLock = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="Proxy.Mono.Transport.TransportTCP.TransportTCP"/> class.
        /// </summary>
        public TransportTCP ()
        {
            Log.WriteInfo (Debug.TraceLevel, "TransportTCP() Created");
            // The default transport uses an IPv6 socket in dual mode so OpenAsync can reach both
            // IPv4 and IPv6 targets.
            tcpClient = new TcpClient (AddressFamily.InterNetworkV6);
            tcpClient.Client.DualMode = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Proxy.Mono.Transport.TransportTCP.TransportTCP"/> class by attaching it to TcpClient.
        /// </summary>
        /// <param name="client">Tcp client.</param>
        public TransportTCP (TcpClient client)
        {
            Log.WriteInfo (Debug.TraceLevel, "TransportTCP(TcpClient: {0}) Created", client.GetHashCode ());
            // Wraps an already connected client, as produced by the listener's AcceptAsync.
            Attach (client);
        }

        /// <summary>
        /// Attaches the specified _tcpClient.
        /// </summary>
        /// <param name="_tcpClient">_tcp client.</param>
        public void Attach (TcpClient _tcpClient)
        {
            if (IsDisposed) {
                throw new ObjectDisposedException ("TransportTCP");
            }

            // The hash code is read before the null check, so a null client throws here rather
            // than reaching the not-connected error.
            Log.WriteInfo (Debug.TraceLevel, "Attach(TcpClient: {0}) Attached", _tcpClient.GetHashCode ());
            if (_tcpClient == null || !_tcpClient.Connected) {
                Log.WriteError (Debug.TraceLevel, "Attach TcpClient is not connected.");
                throw new PrxNetClientException ("TcpClient is not connected.");
            }

            // Attaching after Close is refused; the previously held client is replaced without
            // being closed.
            lock (thisLock) {
                if (closing) {
                    throw new TransportClosedException ();
                }
                tcpClient = _tcpClient;
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose ()
        {
            if (!this.IsDisposed) {
                // Only the client is disposed; the closing flag is left as is, so a Dispose
                // without Close still disposes the socket.
                tcpClient.Dispose ();
                this.IsDisposed = true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is disposed.
        /// </summary>
        /// <value><c>true</c> if this instance is disposed; otherwise, <c>false</c>.</value>
        public bool IsDisposed {
            get;
            private set;
        }            

        /// <summary>
        /// Open the specified protocol, address, port and onProgress.
        /// </summary>
        /// <returns>The async.</returns>
        /// <param name="protocol">Protocol.</param>
        /// <param name="address">Address.</param>
        /// <param name="port">Port.</param>
        /// <param name="certError">Certificate error.</param>
        /// <param name="onProgress">On progress.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        public async Task<TransportConnectionAttributes> OpenAsync (TransportProtocols protocol, string address, int port, ProxyCertError certError, IProgress<NetSessionMgrDef.ProgressState> onProgress = null, System.Threading.CancellationToken cancellationToken = default (System.Threading.CancellationToken))
        {
            if (IsDisposed) {
                throw new ObjectDisposedException ("TransportTCP");
            }

            TcpClient _tcpClient;
            // The client is read under the lock, but the connect itself runs outside it.
            lock (thisLock) {
                if (closing) {
                    throw new TransportClosedException ();
                }
                _tcpClient = tcpClient;
            }

            Log.WriteInfo (Debug.TraceLevel, "Open(Protocol: {0}, Address: {1}, Port: {2})", protocol, address, port);
            if (protocol != TransportProtocols.TCP) {
                throw new ArgumentException (string.Format ("Wrong protocol: expecting TCP got {0}.", protocol));
            }

            try {
                await _tcpClient.ConnectAsync (address, port);

                // ConnectAsync may complete without a connection, so the state is checked before
                // reading peer data.
                if (!_tcpClient.Connected) {
                    Log.WriteError (Debug.TraceLevel, "OpenAsync Failed to connect.");
                    throw new PrxNetClientException ("Failed to connect.");
                }

                PeerConnection peerConnection = ExtractPeerData (_tcpClient);

                Log.WriteInfo (Debug.TraceLevel, "OpenAsync Sucessfully connected to: {0}", peerConnection.Address.ToString ());

                return new TransportConnectionAttributes (peerConnection, null);

            } catch (ArgumentException e) {
                Log.WriteError (Debug.TraceLevel, "OpenAsync caught ArgumentException on TcpClient.ConnectAsync: {0}", e.Message);
                throw new BadProtocolTargetException ();
            } catch (SocketException e) {
                Log.WriteError (Debug.TraceLevel, "OpenAsync caught SocketException on TcpClient.ConnectAsync: {0}", e.Message);
                // Socket failures carry a mapped result code so callers can tell causes apart.
                throw new PrxNetClientException (e.Message, ConvertSocketErrorToHRESULT (e.SocketErrorCode));
            } catch (Exception e) {
                Log.WriteError (Debug.TraceLevel, "OpenAsync caught Exception on TcpClient.ConnectAsync: {0}", e.Message);
                throw new PrxNetClientException (e.Message);
            }
        }
            
        /// <summary>
        /// Close the specified terminate.
        /// </summary>
        /// <param name="terminate">If set to <c>true</c> terminate.</param>
        public void Close (bool terminate = false)
        {
            if (IsDisposed) {
                throw new ObjectDisposedException ("TransportTCP");
            }

            TcpClient _tcpClient = null;

            // The closing flag makes Close one-shot: a second call throws instead of closing
            // twice.
            lock (thisLock) {
                if (closing) {
                    throw new TransportClosedException ();
                }
                closing = true;
                _tcpClient = tcpClient;
            }

            try {
                // GetStream throws on a client that is not connected; the exception is logged and
                // swallowed, so Close never fails on that path.
                _tcpClient?.GetStream ().Close ();
                _tcpClient?.Close ();
            } catch (Exception e) {
                Log.WriteError (Debug.TraceLevel, "Close caught Exception: {0}", e.Message);
            }
        }

        /// <summary>
        /// Gets the stream.
        /// </summary>
        /// <returns>The stream.</returns>
        public Stream GetStream ()
        {
            if (IsDisposed) {
                throw new ObjectDisposedException ("TransportTCP");
            }

            // After Close every accessor throws TransportClosedException rather than returning a
            // dead stream.
            lock (thisLock) {
                if (closing) {
                    throw new TransportClosedException ();
                }

                return tcpClient.GetStream ();
            }
        }
            
        /// <summary>
        /// Gets the type of the transport protocol is using.
        /// </summary>
        public TransportProtocols TransportProtocol {
            get {
                return TransportProtocols.TCP;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether allow untrasted certificate.
        /// </summary>
        /// <value><c>true</c> if allow untrusted certificate; otherwise, <c>false</c>.</value>
        public bool AllowUntrustedCertificate {
            get {
                // Certificates do not apply to plain TCP, so the value is fixed and assignments
                // are ignored.
                return true;
            }
            set {}
        }

        /// <summary>
        /// Gets a value indicating whether this transport is connected.
        /// </summary>
        /// <value><c>true</c> if connected; otherwise, <c>false</c>.</value>
        public bool Connected {
            get {
                if (IsDisposed) {
                    throw new ObjectDisposedException ("TransportTCP");
                }

                // The client is read outside the lock, so Close can run between the check and the
                // read.
                lock (thisLock) {
                    if (closing) {
                        throw new TransportClosedException ();
                    }
                }

                return tcpClient.Connected;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this transport should be Flusheded after write operation.
        /// </summary>
        /// <value><c>true</c> if need flush; otherwise, <c>false</c>.</value>
        public bool NeedFlush {
            get {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether <see cref="Proxy.Mono.Transport.TransportTCP.TransportTCP"/> flush after every write operation.
        /// </summary>
        /// <value><c>true</c> if flush after every write; otherwise, <c>false</c>.</value>
        public bool FlushAfterEveryWrite { get; set; }

        /// <summary>
        /// Convert the socket error to HRESULT.
        /// </summary>
        /// <returns>The socket error to HRESUL.</returns>
        /// <param name="socketErrorCode">Socket error code.</param>
        public static int ConvertSocketErrorToHRESULT (SocketError socketErrorCode)
        {
            switch (socketErrorCode) {
            // address already in use
            case SocketError.AddressAlreadyInUse:
                
                return -1073430450;

            // host not found
            case SocketError.HostNotFound:
                
                return -1073430448;

            // gateway error
            case SocketError.NetworkDown:
            case SocketError.NetworkUnreachable:
            case SocketError.TimedOut:
            case SocketError.HostDown:
            case SocketError.HostUnreachable:
            case SocketError.SystemNotReady:
                
                return -1073430527;

            case SocketError.ConnectionRefused:
                
                return -1073430451;


            case SocketError.TryAgain:
            case SocketError.NoData:
                
                return -1073430448;
            default:
                
                return -2147467259;
            }
        }

        /// <summary>
        /// Unlike the listener, this keeps IPv6-mapped addresses in full form and falls back to
        /// "unknown" and port 0 without an IP endpoint.
        /// </summary>
        public static PeerConnection ExtractPeerData (TcpClient client)
        {
            string peerName = "unknown";
            int portNumber = 0;
            
            IPEndPoint remoteEndPoint = client.Client.RemoteEndPoint as IPEndPoint;
            if (remoteEndPoint != null) {
                portNumber = remoteEndPoint.Port;
                peerName = remoteEndPoint.Address.ToString ();
            }
            
            PeerConnection peerConnection = new PeerConnection {
                Protocol = TransportProtocols.TCP,
                Address = new PeerAddress {
                    Name = peerName,
                    Port = portNumber
                }
            };
            
            return peerConnection;
        }
            
        /// <summary>
        /// Gets the log.
        /// </summary>
        /// <value>The log.</value>
        InstanceLogger Log {
            get {
                if (instanceLogger == null) {
                    instanceLogger = new InstanceLogger (Debug.Log, this);
                }
                return instanceLogger;
            }
        }
    }
}
