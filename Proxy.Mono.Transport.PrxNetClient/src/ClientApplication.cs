using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Proxy.Mono.Transport.PrxNetClient.Asf;
using Proxy.Mono.Transport.Security;
using Proxy.Mono.Utility.PrxCom;
using Proxy.Mono.Utility.SymeVio;

namespace Proxy.Mono.Transport.PrxNetClient
{
    /// <summary>
    /// One session of a stream application (the message servers, the host's applications): one
    /// medium in each direction. It is made either by Connect, on the side that asks for an
    /// application, or by ServerMgr, on the side that serves it (handed to the application's
    /// watchers, which attach and then call LocalSinkAttached).
    ///
    /// The outgoing medium (WritableStream) carries what is written to OutgoingStream, from
    /// SendMediumStartSequence (MEDIUMSTART) to SendMediumStopSequence (MEDIUMSTOP); what is
    /// written while it is stopped waits for the next start, unless ResetOutgoingStream drops it.
    /// The incoming medium (ReadableStream) is asked for with RequestStartIncoming; when the peer
    /// starts it, MediumStart then BeginReading are raised and IncomingStream is read from. A
    /// medium started again after a stop replaces IncomingStream (the old one ends), so a reader
    /// rebuilt on BeginReading reads the new medium; a start while it runs keeps the stream.
    ///
    /// Events are raised on the session's reader thread (ConnectSucceeded of the serving side
    /// on the thread that calls LocalSinkAttached).
    /// </summary>
    public class ClientApplication
    {
        /// <summary>
        /// Creates the encryption of sessions that ask for none of their own: outgoing sessions
        /// made without a crypto, and the sessions ServerMgr accepts. Null: outgoing sessions
        /// are not encrypted, accepted ones use CryptoV6 with the managed Diffie-Hellman.
        /// </summary>
        public static ICryptoV6Factory CryptoV6Factory { get; set; }

        /// <summary>
        /// The interoperability ids every session announces unless its own are set.
        /// </summary>
        public static ushort[] InteroperabilityIds { get; set; }

        readonly bool noEvents;
        readonly bool autoStart;
        readonly bool autoStop;
        readonly object stateLock = new object();
        readonly object outgoingLock = new object();
        ICryptoV6 crypto;
        AsfChannel channel;
        ConnectionInfo connection;
        RingBufferStream incoming = new RingBufferStream(65536, true);
        readonly OutgoingMediumStream outgoing;
        readonly MemoryStream pendingOutgoing = new MemoryStream();
        CancellationTokenSource connectCancellation;
        bool outgoingStarted;
        bool incomingStopped;
        bool connectSucceededFired;
        bool disconnectedFired;
        bool closedLocally;
        bool readerStarted;
        bool isServer;
        int peerErrorCode;
        InstanceLogger instanceLogger;

        public ClientApplication(bool noEvents = false, ICryptoV6 crypto = null, bool autoStart = true, bool autoStop = true, Guid? appSpecificProcessId = null)
        {
            this.noEvents = noEvents;
            this.crypto = crypto;
            this.autoStart = autoStart;
            this.autoStop = autoStop;
            AppSpecificProcessId = appSpecificProcessId;
            outgoing = new OutgoingMediumStream(this);
            ProgramName = "";
            EnduserClientAddr = "";
        }

        public event EventHandler<ErrorEventArgs> ConnectFailed;
        public event EventHandler<ConnectedEventArgs> ConnectSucceeded;
        public event EventHandler<DisconnectedEventArgs> Disconnected;
        public event EventHandler<ConnectionProgressEventArgs> ConnectionProgress;
        public event EventHandler<ErrorEventArgs> GeneralFailureError;

        /// <summary>
        /// The peer started the incoming medium.
        /// </summary>
        public event EventHandler MediumStart;

        /// <summary>
        /// The peer asks for the outgoing medium: the application answers with
        /// SendMediumStartSequence.
        /// </summary>
        public event EventHandler RequestStart;

        /// <summary>
        /// IncomingStream holds the (new) incoming medium: build the reader on it now.
        /// </summary>
        public event EventHandler BeginReading;

        /// <summary>
        /// The peer asks to stop the outgoing medium: the application answers with
        /// SendMediumStopSequence.
        /// </summary>
        public event EventHandler RequestStop;

        /// <summary>
        /// The peer asks for input control of a medium (SUBCODE_MED_REQ_GRANT_CONTROL; Flag:
        /// unconditionally): the application answers with SUBCODE_MED_FYI_CONTROLID.
        /// </summary>
        public event EventHandler<MediumControlRequestEventArgs> RequestGrantControl;

        /// <summary>
        /// The peer gives input control of a medium back (SUBCODE_MED_REQ_RELEASE_CONTROL).
        /// </summary>
        public event EventHandler<MediumControlRequestEventArgs> RequestReleaseControl;

        /// <summary>
        /// The peer asks to suppress (Flag) or allow the host console's input
        /// (SUBCODE_MED_REQ_COMMAND_SUPPRESS).
        /// </summary>
        public event EventHandler<MediumControlRequestEventArgs> RequestCommandSuppress;

        /// <summary>
        /// The peer asks for application options (SUBCODE_SYS_REQ_APPOPTIONS; Options).
        /// </summary>
        public event EventHandler<SystemControlRequestEventArgs> RequestAppOptions;

        /// <summary>
        /// The peer asks a recording to play from (SUBCODE_SYS_SET_PLAYPOSITION) or up to
        /// (SUBCODE_SYS_SET_PLAYLIMIT) Milliseconds.
        /// </summary>
        public event EventHandler<SystemControlRequestEventArgs> RequestSetPlayPosition;

        public event EventHandler<SystemControlRequestEventArgs> RequestSetPlayLimit;

        public event EventHandler<WireProtocolViewerEnteredJointArgs> ViewerEnteredJoint;
        public event EventHandler<WireProtocolViewerLeftJointArgs> ViewerLeftJoint;
        public event EventHandler<WireProtocolFyiControlIdEventArgs> FyiMedControlId;

        /// <summary>
        /// The process id the session announces (its peer's Peer.ProcessID); a new one when null.
        /// </summary>
        public Guid? AppSpecificProcessId { get; set; }

        public bool AllowUntrustedCertificate { get; set; }

        public string ProgramName { get; set; }

        /// <summary>
        /// The name this side shows itself under; the machine name when empty.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// The address of the end user's machine when the session is made on its behalf (a web
        /// viewer's browser), announced to the peer.
        /// </summary>
        public string EnduserClientAddr { get; set; }

        /// <summary>
        /// This session's interoperability ids, instead of the static InteroperabilityIds.
        /// </summary>
        public ushort[] OverriddenInteroperabilityIds { get; set; }

        /// <summary>
        /// The connection; null before Connect.
        /// </summary>
        public ConnectionInfo CurrentConnection
        {
            get { lock (stateLock) { return connection; } }
        }

        /// <summary>
        /// The protocol version of the media, as negotiated.
        /// </summary>
        public int ActualProtocol { get; private set; }

        public Stream OutgoingStream { get { return outgoing; } }

        public Stream IncomingStream
        {
            get { lock (stateLock) { return incoming; } }
        }

        #region Connecting

        /// <summary>
        /// Starts connecting to Station (an address) on Port over Protocol ("TCP", "SSL", "WSS"...)
        /// and asking for Application. The outcome comes as ConnectionProgress, then
        /// ConnectSucceeded (once the peer has attached its application) or ConnectFailed.
        /// </summary>
        /// <exception cref="UnknownProtocolException">Protocol names no protocol.</exception>
        public void Connect(string Protocol, int Port, string Application, string Station, string Reference, ItemNameType ItemType, string Item,
            string Username, string Password, MediumType ReadableStream, MediumType WritableStream, int ReadableStreamProtocolVersion,
            ProxyCertError CertError)
        {
            TransportProtocols protocol = ProtocolUtilities.ParseProtocolString(Protocol);

            var info = new ConnectionInfo
            {
                Application = Application ?? "",
                Protocol = Protocol,
                Port = Port,
                Station = Station ?? "",
                Reference = Reference ?? "",
                ItemType = ItemType,
                Item = Item ?? "",
                ReadableStream = ReadableStream,
                WritableStream = WritableStream,
                ProtocolVersion = ReadableStreamProtocolVersion,
                CertErrorWithAction = CertError,
            };
            info.Peer.Address = Station ?? "";

            var request = CreateRequest(info, Username, Password);
            Start(info, (crypto, token) => SessionConnector.ConnectAsync(protocol, info.Station, info.Port, info.CertErrorWithAction, AllowUntrustedCertificate,
                request, crypto, new SynchronousProgress(NotifyConnectionProgress), token));
        }

        /// <summary>
        /// Waits on Port (-1: a free one) for a peer to connect back (a reverse connection, which
        /// ServerMgr.StartReverseConnection opens), then asks it for Application as Connect does;
        /// the peer's reference and item come with its connection. Returns the port listened on;
        /// the listener takes one connection.
        /// </summary>
        /// <exception cref="UnknownProtocolException">Protocol names no protocol.</exception>
        public int Listen(string Protocol, int Port, string Application, string Username, string Password,
            MediumType ReadableStream, MediumType WritableStream, int ReadableStreamProtocolVersion)
        {
            TransportProtocols protocol = ProtocolUtilities.ParseProtocolString(Protocol);
            ITransportListener listener = TransportManager.Instance.CreateTransportListener(ProtocolUtilities.TransportOf(protocol));
            int port = listener.Start(Port);
            var info = new ConnectionInfo
            {
                Application = Application ?? "",
                Protocol = Protocol,
                Port = port,
                ReadableStream = ReadableStream,
                WritableStream = WritableStream,
                ProtocolVersion = ReadableStreamProtocolVersion,
                IsReverse = true,
            };
            var request = CreateRequest(info, Username, Password);
            Start(info, (crypto, token) => SessionConnector.AcceptReverseAsync(listener, info, request, crypto, new SynchronousProgress(NotifyConnectionProgress), token));
            return port;
        }

        void Start(ConnectionInfo info, Func<ICryptoV6, CancellationToken, Task<NegotiatedConnection>> negotiate)
        {
            var cancellation = new CancellationTokenSource();
            lock (stateLock)
            {
                if (connection != null)
                {
                    throw new InvalidOperationException("The application is already connected or connecting.");
                }
                connection = info;
                connectCancellation = cancellation;
                if (crypto == null && CryptoV6Factory != null)
                {
                    crypto = CryptoV6Factory.Create();
                }
                ICryptoV6 sessionCrypto = crypto;
                Task.Run(() => ConnectAsync(info, negotiate(sessionCrypto, cancellation.Token)));
            }
        }

        internal Negotiation.ConnectRequest CreateRequest(ConnectionInfo info, string username, string password)
        {
            return new Negotiation.ConnectRequest
            {
                Application = info.Application,
                Station = info.Station,
                Reference = info.Reference,
                ItemType = info.ItemType,
                Item = info.Item,
                Username = username ?? "",
                Password = password ?? "",
                Readable = info.ReadableStream,
                Writable = info.WritableStream,
                ProtocolVersion = info.ProtocolVersion,
                DisplayName = string.IsNullOrEmpty(DisplayName) ? LocalIdentity.DisplayName : DisplayName,
                UserName = LocalIdentity.UserName,
                WorkstationID = LocalIdentity.WorkstationID,
                ProcessID = AppSpecificProcessId ?? LocalIdentity.ProcessID,
                ProgramName = ProgramName ?? "",
                EnduserClientAddr = EnduserClientAddr ?? "",
                InteroperabilityIds = OverriddenInteroperabilityIds ?? InteroperabilityIds ?? new ushort[0],
            };
        }

        async Task ConnectAsync(ConnectionInfo info, Task<NegotiatedConnection> negotiating)
        {
            NegotiatedConnection negotiated;
            try
            {
                negotiated = await negotiating.ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Log.WriteWarning(Debug.TraceLevel, "Connect to {0}:{1} for {2} failed: {3}", info.Station, info.Port, info.Application, e.Message);
                if (!IsClosedLocally)
                {
                    NotifyConnectFailed(e is AggregateException && e.InnerException != null ? e.InnerException : e);
                }
                return;
            }

            if (!Attach(negotiated, false))
            {
                return;
            }

            // Our side is attached from the start: the peer learns it now, and ConnectSucceeded
            // follows the peer's own notice.
            SendSystemControl(SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_FYI_APPSINKATTACHED, AsfWire.Text(info.Application, 200));
            StartReader();
        }

        /// <summary>
        /// Takes over a negotiated connection; false (and the connection closed) if Close came
        /// first.
        /// </summary>
        internal bool Attach(NegotiatedConnection negotiated, bool server)
        {
            lock (stateLock)
            {
                if (closedLocally)
                {
                    SessionConnector.CloseQuietly(negotiated.Transport);
                    return false;
                }

                isServer = server;
                channel = new AsfChannel(negotiated.Transport, negotiated.Stream);
                ActualProtocol = negotiated.Reply.ActualProtocol;

                if (connection == null)
                {
                    connection = new ConnectionInfo();
                }
                ConnectionInfo info = connection;
                PeerInfo peer = info.Peer;
                if (negotiated.Peer != null && negotiated.Peer.Address != null)
                {
                    peer.Address = negotiated.Peer.Address.Name ?? "";
                }
                peer.AcceptedCertError = negotiated.AcceptedCertError;
                peer.IsEncrypted = negotiated.Encrypted || negotiated.Transport.TransportProtocol == TransportProtocols.SSL ||
                                   negotiated.Transport.TransportProtocol == TransportProtocols.WebsocketsSecure;
                if (server)
                {
                    Negotiation.ConnectRequest request = negotiated.Request;
                    peer.DisplayName = request.DisplayName;
                    peer.UserName = request.Username.Length > 0 ? request.Username : request.UserName;
                    peer.AuthPackageName = request.Username.Length > 0 ? "Password" : "";
                    peer.WorkstationID = request.WorkstationID;
                    peer.ProcessID = request.ProcessID;
                }
                else
                {
                    Negotiation.ConnectReply reply = negotiated.Reply;
                    peer.DisplayName = reply.DisplayName;
                    peer.UserName = reply.UserName;
                    peer.WorkstationID = reply.WorkstationID;
                    peer.ProcessID = reply.ProcessID;
                }
            }
            return true;
        }

        /// <summary>
        /// Made by ServerMgr for a session it accepted.
        /// </summary>
        internal static ClientApplication CreateServerSide(NegotiatedConnection negotiated, ConnectionInfo info, bool autoStart, bool autoStop)
        {
            var application = new ClientApplication(false, null, autoStart, autoStop, null);
            application.connection = info;
            application.Attach(negotiated, true);
            return application;
        }

        #endregion

        #region Serving side

        /// <summary>
        /// Called on the serving side once the application has attached to this session's
        /// events: the peer is told, ConnectSucceeded is raised, the incoming medium is asked
        /// for (AutoStart), and the session starts reading.
        /// </summary>
        public void LocalSinkAttached()
        {
            lock (stateLock)
            {
                if (readerStarted || channel == null)
                {
                    return;
                }
            }

            SendSystemControl(SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_FYI_APPSINKATTACHED, AsfWire.Text(CurrentConnection.Application, 200));
            FireConnectSucceeded();
            StartReader();
        }

        #endregion

        #region Media

        /// <summary>
        /// Asks the peer to start the incoming medium; false when there is no connection.
        /// </summary>
        public bool RequestStartIncoming()
        {
            ConnectionInfo info = CurrentConnection;
            if (info == null)
            {
                return false;
            }
            return TrySend(AsfWire.MediumControl(MEDIUM_CONTROL_SUBCODE.SUBCODE_MED_REQ_START, info.ReadableStream,
                BitConverter.GetBytes((ushort)Math.Max(0, Math.Min(ushort.MaxValue, info.ProtocolVersion)))));
        }

        /// <summary>
        /// Asks the peer to stop the incoming medium.
        /// </summary>
        public bool RequestStopIncoming()
        {
            ConnectionInfo info = CurrentConnection;
            if (info == null)
            {
                return false;
            }
            return TrySend(AsfWire.MediumControl(MEDIUM_CONTROL_SUBCODE.SUBCODE_MED_REQ_STOP, info.ReadableStream));
        }

        /// <summary>
        /// Starts the outgoing medium: MEDIUMSTART, then what was written while it was stopped.
        /// </summary>
        public void SendMediumStartSequence()
        {
            ConnectionInfo info = CurrentConnection;
            lock (outgoingLock)
            {
                byte[] held = pendingOutgoing.ToArray();
                pendingOutgoing.SetLength(0);
                byte[] start = AsfWire.Medium(ASF_MESSAGE_TYPES.ASFMSG_MEDIUMSTART, info.WritableStream);
                if (TrySend(held.Length == 0 ? start : AsfWire.Concat(start, AsfWire.Data(held, 0, held.Length))))
                {
                    outgoingStarted = true;
                }
            }
        }

        /// <summary>
        /// Stops the outgoing medium (MEDIUMSTOP); later writes wait for the next start.
        /// </summary>
        public void SendMediumStopSequence()
        {
            ConnectionInfo info = CurrentConnection;
            lock (outgoingLock)
            {
                outgoingStarted = false;
                TrySend(AsfWire.Medium(ASF_MESSAGE_TYPES.ASFMSG_MEDIUMSTOP, info.WritableStream));
            }
        }

        /// <summary>
        /// Drops what was written to the outgoing medium and not sent yet.
        /// </summary>
        public void ResetOutgoingStream()
        {
            lock (outgoingLock)
            {
                pendingOutgoing.SetLength(0);
            }
        }

        void WriteOutgoing(byte[] buffer, int offset, int count)
        {
            if (count == 0)
            {
                return;
            }
            lock (outgoingLock)
            {
                if (!outgoingStarted)
                {
                    if (IsClosedLocally)
                    {
                        throw new TransportClosedException();
                    }
                    pendingOutgoing.Write(buffer, offset, count);
                    return;
                }
                AsfChannel current = Channel;
                if (current == null)
                {
                    throw new TransportClosedException();
                }
                current.Send(AsfWire.Data(buffer, offset, count));
            }
        }

        #endregion

        #region Errors, closing

        /// <summary>
        /// Tells the peer the session ends with ErrorCode, then closes it.
        /// </summary>
        public void SendError(int ErrorCode)
        {
            Log.WriteInfo(Debug.TraceLevel, "SendError 0x{0:X8}", ErrorCode);
            TrySend(new ASF_FYI_ERRORCODE(ErrorCode).sysctl.ToBytes(new ASF_FYI_ERRORCODE(ErrorCode)));
            Close(false);
        }

        /// <summary>
        /// Sends a medium control message (for example SUBCODE_MED_FYI_CONTROLID or
        /// SUBCODE_MED_SET_COMPRESSION) about medium; body follows the medium byte. False when
        /// there is no connection.
        /// </summary>
        public bool SendMediumControl(MEDIUM_CONTROL_SUBCODE subcode, MediumType medium, byte[] body)
        {
            return TrySend(AsfWire.MediumControl(subcode, medium, body ?? new byte[0]));
        }

        /// <summary>
        /// Sends a system control message (for example SUBCODE_SYS_FYI_APPOPTIONS,
        /// SUBCODE_SYS_FYI_HOSTMESSAGE or SUBCODE_SYS_FYI_VERSIONDETAIL); body follows the subcode.
        /// False when there is no connection.
        /// </summary>
        public bool SendSystemControl(SYSTEM_CONTROL_SUBCODE subcode, byte[] body)
        {
            return TrySend(AsfWire.SystemControl(subcode, body ?? new byte[0]));
        }

        /// <summary>
        /// Tells the peer the station name and workstation id it should know this side by.
        /// </summary>
        public void ReplaceFyiUserID(string StationName, string WorkstationID)
        {
            byte[] station = AsfWire.Text(StationName, 120);
            byte[] workstation = AsfWire.Text(WorkstationID, 120);
            SendSystemControl(SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_FYI_USERID, AsfWire.Concat(station, new byte[] { 0 }, workstation));
        }

        /// <summary>
        /// Ends the session (Terminate: at once, without a graceful close of the transport).
        /// Disconnected follows, with S_OK, if the session was connected.
        /// </summary>
        public void Close(bool Terminate)
        {
            AsfChannel current;
            CancellationTokenSource cancellation;
            RingBufferStream currentIncoming;
            lock (stateLock)
            {
                if (closedLocally)
                {
                    return;
                }
                closedLocally = true;
                current = channel;
                cancellation = connectCancellation;
                currentIncoming = incoming;
            }

            Log.WriteInfo(Debug.TraceLevel, "Close(Terminate={0})", Terminate);
            cancellation?.Cancel();
            if (current != null)
            {
                if (!Terminate && autoStop)
                {
                    ConnectionInfo info = CurrentConnection;
                    lock (outgoingLock)
                    {
                        if (outgoingStarted)
                        {
                            outgoingStarted = false;
                            current.TrySend(AsfWire.Medium(ASF_MESSAGE_TYPES.ASFMSG_MEDIUMSTOP, info.WritableStream));
                        }
                    }
                }
                current.Close(Terminate);
            }
            currentIncoming.CompleteWriting();

            bool readerRunning;
            lock (stateLock)
            {
                readerRunning = readerStarted;
            }
            // Without a reader the disconnect is reported here; otherwise the reader reports it
            // when it sees the end.
            if (current != null && !readerRunning)
            {
                FireDisconnected(HRESULT.S_OK);
            }
        }

        #endregion

        #region Reading

        void StartReader()
        {
            lock (stateLock)
            {
                if (readerStarted || channel == null)
                {
                    return;
                }
                readerStarted = true;
            }
            var thread = new Thread(ReadLoop) { IsBackground = true, Name = "ClientApplication " + CurrentConnection.Application };
            thread.Start();
        }

        void ReadLoop()
        {
            AsfChannel current = Channel;
            int hResult = HRESULT.S_OK;
            try
            {
                while (true)
                {
                    byte[] message = current.Receive();
                    if (message == null)
                    {
                        break;
                    }
                    Dispatch(message);
                }
            }
            catch (Exception e)
            {
                if (!IsClosedLocally)
                {
                    Log.WriteWarning(Debug.TraceLevel, "ReadLoop ended by {0}: {1}", e.GetType().Name, e.Message);
                    hResult = Negotiation.HResultOf(e);
                    if (e is AsfProtocolError || e is System.Security.Cryptography.CryptographicException)
                    {
                        NotifyGeneralFailureError(e);
                    }
                }
            }

            bool local;
            lock (stateLock)
            {
                local = closedLocally;
                closedLocally = true;
            }
            current.Close(false);
            IncomingStream.Dispose();

            if (local)
            {
                hResult = HRESULT.S_OK;
            }
            else if (peerErrorCode != HRESULT.S_OK)
            {
                hResult = peerErrorCode;
            }
            else if (HRESULT.SUCCEEDED(hResult))
            {
                hResult = HRESULT.E_NETSESSION_PEER_DISCONNECT;
            }

            if (!isServer && !connectSucceededFired && !local)
            {
                // The peer went away before attaching: the connection failed.
                NotifyConnectFailed(peerErrorCode != HRESULT.S_OK ? Negotiation.RefusalException(peerErrorCode) : new PrxNetClientExceptionHRESULT(hResult));
                lock (stateLock)
                {
                    disconnectedFired = true;
                }
                return;
            }
            FireDisconnected(hResult);
        }

        void Dispatch(byte[] message)
        {
            byte type = message[0];
            if (AsfWire.IsData(type))
            {
                IncomingStream.Write(message, 1, message.Length - 1);
                return;
            }

            switch ((ASF_MESSAGE_TYPES)type)
            {
                case ASF_MESSAGE_TYPES.ASFMSG_MEDIUMSTART:
                    OnPeerMediumStart();
                    break;

                case ASF_MESSAGE_TYPES.ASFMSG_MEDIUMSTOP:
                case ASF_MESSAGE_TYPES.ASFMSG_MEDIUMABORT:
                    Log.WriteDebug(Debug.TraceLevel, "Peer stopped medium {0}", (MediumType)message[1]);
                    incomingStopped = true;
                    break;

                case ASF_MESSAGE_TYPES.ASFMSG_MEDIUM_CONTROL:
                    AsfWire.Require(message, 4);
                    DispatchMediumControl(message);
                    break;

                case ASF_MESSAGE_TYPES.ASFMSG_SYSTEM_CONTROL:
                    AsfWire.Require(message, 3);
                    DispatchSystemControl(message);
                    break;

                default:
                    // Time, tick and index messages mean nothing to a stream application.
                    break;
            }
        }

        void OnPeerMediumStart()
        {
            lock (stateLock)
            {
                if (incomingStopped)
                {
                    // The medium starts again after a stop: the old stream ends and a new one
                    // takes its place. A start while it runs (the peer answering a second request
                    // to start) keeps the stream, which the reader may be in the middle of.
                    incoming.CompleteWriting();
                    incoming = new RingBufferStream(65536, true);
                }
                incomingStopped = false;
            }
            if (!noEvents)
            {
                MediumStart?.Invoke(this, EventArgs.Empty);
                BeginReading?.Invoke(this, EventArgs.Empty);
            }
        }

        void DispatchMediumControl(byte[] message)
        {
            switch ((MEDIUM_CONTROL_SUBCODE)message[2])
            {
                case MEDIUM_CONTROL_SUBCODE.SUBCODE_MED_REQ_START:
                    if (message.Length >= 6)
                    {
                        ActualProtocol = BitConverter.ToUInt16(message, 4);
                    }
                    if (!noEvents)
                    {
                        RequestStart?.Invoke(this, EventArgs.Empty);
                    }
                    break;

                case MEDIUM_CONTROL_SUBCODE.SUBCODE_MED_REQ_STOP:
                    if (!noEvents)
                    {
                        RequestStop?.Invoke(this, EventArgs.Empty);
                    }
                    break;

                case MEDIUM_CONTROL_SUBCODE.SUBCODE_MED_FYI_CONTROLID:
                    {
                        WireProtocolFyiControlIdEventArgs args = AsfControlId.Parse(message);
                        if (!noEvents)
                        {
                            FyiMedControlId?.Invoke(this, args);
                        }
                    }
                    break;

                case MEDIUM_CONTROL_SUBCODE.SUBCODE_MED_REQ_GRANT_CONTROL:
                    Raise(RequestGrantControl, new MediumControlRequestEventArgs(message));
                    break;

                case MEDIUM_CONTROL_SUBCODE.SUBCODE_MED_REQ_RELEASE_CONTROL:
                    Raise(RequestReleaseControl, new MediumControlRequestEventArgs(message));
                    break;

                case MEDIUM_CONTROL_SUBCODE.SUBCODE_MED_REQ_COMMAND_SUPPRESS:
                    Raise(RequestCommandSuppress, new MediumControlRequestEventArgs(message));
                    break;

                default:
                    Log.WriteDebug(Debug.TraceLevel, "Ignoring medium control {0}", message[2]);
                    break;
            }
        }

        void DispatchSystemControl(byte[] message)
        {
            switch ((SYSTEM_CONTROL_SUBCODE)message[2])
            {
                case SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_FYI_ERRORCODE:
                    AsfWire.Require(message, 7);
                    peerErrorCode = BitConverter.ToInt32(message, 3);
                    Log.WriteInfo(Debug.TraceLevel, "Peer reports error 0x{0:X8}", peerErrorCode);
                    break;

                case SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_FYI_APPSINKATTACHED:
                    if (!isServer)
                    {
                        FireConnectSucceeded();
                    }
                    break;

                case SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_REQ_CONNECT:
                    {
                        // The peer names the item the session is for.
                        AsfWire.Require(message, 4);
                        ConnectionInfo info = CurrentConnection;
                        info.ItemType = (ItemNameType)message[3];
                        info.Item = AsfWire.ReadText(message, 4);
                    }
                    break;

                case SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_FYI_USERID:
                    {
                        int zero = Array.IndexOf(message, (byte)0, 3);
                        ConnectionInfo info = CurrentConnection;
                        info.Peer.DisplayName = AsfWire.ReadText(message, 3, zero < 0 ? message.Length : zero);
                        if (zero >= 0)
                        {
                            info.Peer.WorkstationID = AsfWire.ReadText(message, zero + 1);
                        }
                    }
                    break;

                case SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_FYI_VIEWERENTEREDJOINT:
                    {
                        var args = AsfViewerJoint.Parse<WireProtocolViewerEnteredJointArgs>(message);
                        if (!noEvents)
                        {
                            ViewerEnteredJoint?.Invoke(this, args);
                        }
                    }
                    break;

                case SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_FYI_VIEWERLEFTJOINT:
                    {
                        var args = AsfViewerJoint.Parse<WireProtocolViewerLeftJointArgs>(message);
                        if (!noEvents)
                        {
                            ViewerLeftJoint?.Invoke(this, args);
                        }
                    }
                    break;

                case SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_REQ_APPOPTIONS:
                    Raise(RequestAppOptions, new SystemControlRequestEventArgs(message));
                    break;

                case SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_SET_PLAYPOSITION:
                    Raise(RequestSetPlayPosition, new SystemControlRequestEventArgs(message));
                    break;

                case SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_SET_PLAYLIMIT:
                    Raise(RequestSetPlayLimit, new SystemControlRequestEventArgs(message));
                    break;

                default:
                    Log.WriteDebug(Debug.TraceLevel, "Ignoring system control {0}", message[2]);
                    break;
            }
        }

        #endregion

        #region Helpers

        AsfChannel Channel
        {
            get { lock (stateLock) { return channel; } }
        }

        bool IsClosedLocally
        {
            get { lock (stateLock) { return closedLocally; } }
        }

        bool TrySend(byte[] message)
        {
            AsfChannel current = Channel;
            return current != null && current.TrySend(message);
        }

        void Raise<T>(EventHandler<T> handler, T args)
        {
            if (!noEvents)
            {
                handler?.Invoke(this, args);
            }
        }

        void FireConnectSucceeded()
        {
            lock (stateLock)
            {
                if (connectSucceededFired)
                {
                    return;
                }
                connectSucceededFired = true;
            }
            if (!noEvents)
            {
                ConnectSucceeded?.Invoke(this, new ConnectedEventArgs());
            }
            if (autoStart)
            {
                RequestStartIncoming();
            }
        }

        void FireDisconnected(int hResult)
        {
            lock (stateLock)
            {
                if (disconnectedFired)
                {
                    return;
                }
                disconnectedFired = true;
            }
            Log.WriteInfo(Debug.TraceLevel, "Disconnected 0x{0:X8}", hResult);
            if (!noEvents)
            {
                Disconnected?.Invoke(this, new DisconnectedEventArgs(hResult));
            }
        }

        void NotifyConnectFailed(Exception e)
        {
            if (!noEvents)
            {
                ConnectFailed?.Invoke(this, new ErrorEventArgs(e));
            }
        }

        void NotifyGeneralFailureError(Exception e)
        {
            if (!noEvents)
            {
                GeneralFailureError?.Invoke(this, new ErrorEventArgs(e));
            }
        }

        void NotifyConnectionProgress(NetSessionMgrDef.ProgressState state)
        {
            if (!noEvents)
            {
                ConnectionProgress?.Invoke(this, new ConnectionProgressEventArgs(state));
            }
        }

        InstanceLogger Log
        {
            get
            {
                if (instanceLogger == null)
                {
                    instanceLogger = new InstanceLogger(Debug.Log, this);
                }
                return instanceLogger;
            }
        }

        /// <summary>
        /// The outgoing medium as a write-only stream.
        /// </summary>
        sealed class OutgoingMediumStream : Stream
        {
            readonly ClientApplication owner;

            public OutgoingMediumStream(ClientApplication owner)
            {
                this.owner = owner;
            }

            public override bool CanRead { get { return false; } }
            public override bool CanSeek { get { return false; } }
            public override bool CanWrite { get { return true; } }
            public override long Length { get { throw new NotSupportedException(); } }
            public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
            public override void Flush() { }
            public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
            public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
            public override void SetLength(long value) { throw new NotSupportedException(); }

            public override void Write(byte[] buffer, int offset, int count)
            {
                owner.WriteOutgoing(buffer, offset, count);
            }
        }

        #endregion
    }

    /// <summary>
    /// Reports progress on the reporting thread (Progress&lt;T&gt; would post it to the
    /// thread pool, out of order).
    /// </summary>
    internal sealed class SynchronousProgress : IProgress<NetSessionMgrDef.ProgressState>
    {
        readonly Action<NetSessionMgrDef.ProgressState> report;

        public SynchronousProgress(Action<NetSessionMgrDef.ProgressState> report)
        {
            this.report = report;
        }

        public void Report(NetSessionMgrDef.ProgressState value)
        {
            report(value);
        }
    }
}
