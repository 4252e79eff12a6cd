/*
 * Runs one session at a time. Connect and Listen build the connection details and request. Start
 * resets per-session state and runs the connect or listen task, and Established wraps the
 * negotiated transport in an AsfChannel, starts the reader thread and reports success. ReadLoop
 * then hands each message to Dispatch until the channel ends, stops both media and raises
 * Disconnected once. stateLock guards the state shared by the caller's thread, the connect task,
 * the reader and the outgoing pump, and SetApplication must come before Connect or Listen.
 */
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
    /// The viewer side of a session: it connects to a host (or gateway) for an application such
    /// as "cRC2", or opens a recording (protocol "DISKREAD"), or waits for a host to connect back
    /// (Listen), and drives an IAsfApplication with what arrives:
    ///  - the application's incoming medium handler gets InitIncoming (with the session's
    ///    IAsfDataWriter) once the session is negotiated, then OnStartIncoming, ProcessData and
    ///    OnStopIncoming as the peer starts, sends and stops the medium;
    ///  - the outgoing medium handler gets OnStartOutgoing when the peer asks for the medium;
    ///    the session then sends what it reads from GetOutgoingStream until that ends, or the
    ///    peer asks to stop (OnRequestStopOutgoing);
    ///  - the viewer gets PeerSinkAttached when the peer's application is attached, and the
    ///    time, session-length, control-id and host-message notices.
    /// ConnectSucceeded is raised once the session is negotiated (after InitIncoming); events
    /// and application calls come on the session's reader thread.
    /// </summary>
    public class ClientSession
    {
        /// <summary>
        /// Guards connection, channel, cancellation, connectTask and the flags below; application
        /// handlers and events are called outside it.
        /// </summary>
        readonly object stateLock = new object();
        readonly AsfDataWriter writer;
        IAsfApplication application;
        ICryptoV6 crypto;
        AsfChannel channel;
        ConnectionInfo connection;
        CancellationTokenSource cancellation;
        Task connectTask;
        /// <summary>
        /// Set by Close and at the end of ReadLoop; while it is set, connect failures and read
        /// errors raise no events, and Start may begin a new session.
        /// </summary>
        bool closedLocally;
        /// <summary>
        /// Makes Disconnected fire at most once per started session.
        /// </summary>
        bool disconnectedFired;
        /// <summary>
        /// Pairs each start callback with one stop callback, whichever of a stop message, a peer
        /// request or the session end comes first; outgoingStarted does the same for the outgoing
        /// medium.
        /// </summary>
        bool incomingStarted;
        bool outgoingStarted;
        /// <summary>
        /// Last code from SUBCODE_SYS_FYI_ERRORCODE; ReadLoop reports it in preference to its own
        /// code when the peer ends the session.
        /// </summary>
        int peerErrorCode;
        InstanceLogger instanceLogger;

        public ClientSession(Guid? appSpecificProcessId = null)
        {
            AppSpecificProcessId = appSpecificProcessId;
            // Without an explicit id the local process id is announced; ActiveId is the first
            // eight bytes of that Guid's byte form read as an Int64, the form a control-id notice
            // may carry instead of the Guid.
            ActiveIdGuid = appSpecificProcessId ?? LocalIdentity.ProcessID;
            ActiveId = BitConverter.ToInt64(ActiveIdGuid.ToByteArray(), 0);
            // The writer gets a way to read the current channel rather than a channel, so one
            // writer serves every session this object starts.
            writer = new AsfDataWriter(() => Channel);
            ProgramName = "";
            EnduserClientAddr = "";
        }

        public event EventHandler<ErrorEventArgs> ConnectFailed;
        public event EventHandler<ConnectedEventArgs> ConnectSucceeded;
        public event EventHandler<DisconnectedEventArgs> Disconnected;
        public event EventHandler<ConnectionProgressEventArgs> ConnectionProgress;
        public event EventHandler<ErrorEventArgs> GeneralFailureError;

        /// <summary>
        /// The peer reports an error the session survives (SUBCODE_SYS_FYI_NONFATALERROR).
        /// </summary>
        public event EventHandler<ErrorEventArgs> FyiNonFatalError;

        /// <summary>
        /// The peer's platform, product and version (SUBCODE_SYS_FYI_VERSIONDETAIL).
        /// </summary>
        public event EventHandler<WireProtocolysFyiVersionDetailEventArgs> FyiVersionDetail;

        public Guid? AppSpecificProcessId { get; private set; }

        /// <summary>
        /// This viewer's id as the host reports it when this viewer holds input control: the
        /// process id it announces, and the same as a 64-bit number.
        /// </summary>
        public Guid ActiveIdGuid { get; private set; }

        public long ActiveId { get; private set; }

        public ushort[] InteroperabilityIds { get; set; }

        public string ProgramName { get; set; }

        /// <summary>
        /// The name this side shows itself under; the machine name when empty.
        /// </summary>
        public string DisplayName { get; set; }

        public string EnduserClientAddr { get; set; }

        public bool AllowUntrustedCertificate { get; set; }

        public ConnectionInfo CurrentConnection
        {
            get { lock (stateLock) { return connection; } }
        }

        public void SetApplication(IAsfApplication Application)
        {
            application = Application;
        }

        /// <summary>
        /// Encrypts the session with Cryptography (null: ClientApplication.CryptoV6Factory's,
        /// or none).
        /// </summary>
        public void SetCryptography(ICryptoV6 Cryptography)
        {
            crypto = Cryptography;
        }

        #region Connecting

        /// <summary>
        /// Starts connecting to Gateway:Port over Protocol and asking for Application (for
        /// example "cRC2"); "DISKREAD" opens the recording file Gateway instead. The outcome
        /// comes as ConnectSucceeded or ConnectFailed.
        /// </summary>
        /// <exception cref="UnknownProtocolException">Protocol names no protocol.</exception>
        public void Connect(string Protocol, string Gateway, int Port, string Username, string Password, string Application, string Reference, ProxyCertError CertError)
        {
            // Protocol parsing and the application check in CreateConnectionInfo throw on the
            // caller's thread before any session state changes; failures after Start arrive as
            // ConnectFailed instead.
            TransportProtocols protocol = ProtocolUtilities.ParseProtocolString(Protocol);
            ConnectionInfo info = CreateConnectionInfo(Protocol, protocol, Port, Application, Reference, CertError);
            // A null gateway becomes an empty station and peer address rather than failing here.
            info.Station = Gateway ?? "";
            info.Peer.Address = Gateway ?? "";
            Negotiation.ConnectRequest request = CreateRequest(info, Username, Password);

            // The request is built now, so later changes to DisplayName or ProgramName do not
            // affect this attempt.
            Start(info, token => ConnectAsync(protocol, info, request, token));
        }

        /// <summary>
        /// Waits on Port (-1: a free one) for a host to connect back (a reverse connection), then
        /// asks it for Application as Connect does. Returns the port listened on; the listener
        /// takes one connection.
        /// </summary>
        public int Listen(string Protocol, int Port, string Application, string Username, string Password)
        {
            TransportProtocols protocol = ProtocolUtilities.ParseProtocolString(Protocol);
            ITransportListener listener = TransportManager.Instance.CreateTransportListener(ProtocolUtilities.TransportOf(protocol));
            // The port the listener reports, not the one asked for, goes into the connection info
            // and back to the caller.
            int port = listener.Start(Port);
            ConnectionInfo info = CreateConnectionInfo(Protocol, protocol, port, Application, "", null);
            info.IsReverse = true;
            Negotiation.ConnectRequest request = CreateRequest(info, Username, Password);

            Start(info, token => ListenAsync(listener, info, request, token));
            return port;
        }

        /// <summary>
        /// Throws when SetApplication was not called; each medium id comes from the matching
        /// handler, or MediumType.None without one, and CreateRequest copies both into the request.
        /// </summary>
        ConnectionInfo CreateConnectionInfo(string protocolName, TransportProtocols protocol, int port, string application, string reference, ProxyCertError certError)
        {
            IAsfApplication app = this.application;
            if (app == null)
            {
                throw new InvalidOperationException("SetApplication first.");
            }
            var info = new ConnectionInfo
            {
                Application = application ?? "",
                Protocol = protocolName,
                Port = port,
                Reference = reference ?? "",
                CertErrorWithAction = certError,
                ReadableStream = app.MediumHandlerIncoming != null ? app.MediumHandlerIncoming.IncomingMediumId : MediumType.None,
                WritableStream = app.MediumHandlerOutgoing != null ? app.MediumHandlerOutgoing.OutgoingMediumId : MediumType.None,
                ProtocolVersion = Asf.Graphics.GraphicsProtocols.Current,
            };
            return info;
        }

        Negotiation.ConnectRequest CreateRequest(ConnectionInfo info, string username, string password)
        {
            // The viewer's target item is written into info first, so the connection info and the
            // request carry the same item.
            IAsfApplicationViewer viewer = application.SupportsViewer() ? application.GetViewer() : null;
            if (viewer != null)
            {
                info.ItemType = viewer.TargetItemType;
                info.Item = viewer.TargetItem ?? "";
            }
            // Missing values fall back: DisplayName to the local display name, InteroperabilityIds
            // to the application-wide list and then an empty array, and null strings to empty
            // ones.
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
                ProcessID = ActiveIdGuid,
                ProgramName = ProgramName ?? "",
                EnduserClientAddr = EnduserClientAddr ?? "",
                InteroperabilityIds = InteroperabilityIds ?? ClientApplication.InteroperabilityIds ?? new ushort[0],
            };
        }

        void Start(ConnectionInfo info, Func<CancellationToken, Task> run)
        {
            var tokenSource = new CancellationTokenSource();
            lock (stateLock)
            {
                // After Close, closedLocally is true, so a new attempt is allowed; after a failed
                // connect the task has completed and channel is null, so that is allowed too;
                // while negotiating or connected it throws.
                if (connection != null && !closedLocally && (channel != null || connectTask != null && !connectTask.IsCompleted))
                {
                    throw new InvalidOperationException("The session is already connected or connecting.");
                }
                // A session can be used again after it has ended.
                connection = info;
                // Every per-session flag is reset so the previous session's state cannot suppress
                // callbacks or Disconnected in the new one.
                channel = null;
                closedLocally = false;
                disconnectedFired = false;
                incomingStarted = false;
                outgoingStarted = false;
                peerErrorCode = HRESULT.S_OK;
                cancellation = tokenSource;
                // The factory's crypto is created only when none was set, and the field is kept,
                // so later sessions reuse it.
                if (crypto == null && ClientApplication.CryptoV6Factory != null)
                {
                    crypto = ClientApplication.CryptoV6Factory.Create();
                }
                // Assigned inside the lock so that a concurrent Start sees the running task and
                // refuses; the run uses this attempt's own token.
                connectTask = Task.Run(() => run(tokenSource.Token));
            }
        }

        async Task ConnectAsync(TransportProtocols protocol, ConnectionInfo info, Negotiation.ConnectRequest request, CancellationToken token)
        {
            NegotiatedConnection negotiated;
            try
            {
                // DISK sessions never get crypto; any exception from negotiation goes to Fail, and
                // on success Established runs on the task's thread.
                negotiated = await SessionConnector.ConnectAsync(protocol, info.Station, info.Port, info.CertErrorWithAction, AllowUntrustedCertificate,
                    request, protocol == TransportProtocols.DISK ? null : crypto, new SynchronousProgress(NotifyConnectionProgress), token).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Fail(e);
                return;
            }
            Established(negotiated);
        }

        async Task ListenAsync(ITransportListener listener, ConnectionInfo info, Negotiation.ConnectRequest request, CancellationToken token)
        {
            NegotiatedConnection negotiated;
            try
            {
                // Reverse sessions pass crypto whatever the protocol, unlike ConnectAsync.
                negotiated = await SessionConnector.AcceptReverseAsync(listener, info, request, crypto, new SynchronousProgress(NotifyConnectionProgress), token).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Fail(e);
                return;
            }
            Established(negotiated);
        }

        void Fail(Exception e)
        {
            // Only one level of AggregateException is unwrapped, so the event carries the
            // underlying cause when there is one.
            if (e is AggregateException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            Log.WriteWarning(Debug.TraceLevel, "Connect failed: {0}", e.Message);
            bool local;
            lock (stateLock)
            {
                local = closedLocally;
            }
            // A failure after Close is logged but not raised, so the caller hears nothing more of
            // an attempt it ended.
            if (!local)
            {
                ConnectFailed?.Invoke(this, new ErrorEventArgs(e));
            }
        }

        void Established(NegotiatedConnection negotiated)
        {
            AsfChannel current = new AsfChannel(negotiated.Transport, negotiated.Stream);
            lock (stateLock)
            {
                // Close came during negotiation: the new channel is closed at once, no reader
                // starts, and neither ConnectSucceeded nor Disconnected is raised for this
                // attempt.
                if (closedLocally)
                {
                    current.Close(true);
                    return;
                }
                channel = current;
                // Peer details are written into the connection info under the lock together with
                // the channel, so CurrentConnection readers see them with it.
                PeerInfo peer = connection.Peer;
                if (negotiated.Peer != null && negotiated.Peer.Address != null)
                {
                    peer.Address = negotiated.Peer.Address.Name ?? "";
                }
                peer.AcceptedCertError = negotiated.AcceptedCertError;
                peer.IsEncrypted = negotiated.Encrypted || negotiated.Transport.TransportProtocol == TransportProtocols.SSL ||
                                   negotiated.Transport.TransportProtocol == TransportProtocols.WebsocketsSecure;
                peer.DisplayName = negotiated.Reply.DisplayName;
                peer.UserName = negotiated.Reply.UserName;
                peer.WorkstationID = negotiated.Reply.WorkstationID;
                peer.ProcessID = negotiated.Reply.ProcessID;
            }

            IAsfApplication app = application;
            // InitIncoming comes before the reader thread starts, so the handler is ready before
            // the first data message is dispatched to it.
            app.MediumHandlerIncoming?.InitIncoming(writer);

            var reader = new Thread(() => ReadLoop(current)) { IsBackground = true, Name = "ClientSession reader" };
            reader.Start();

            // Raised on the connect task's thread after the reader has started, so messages may
            // already be arriving; LocalSinkAttached follows it.
            ConnectSucceeded?.Invoke(this, new ConnectedEventArgs());
            if (app.SupportsViewer())
            {
                app.GetViewer().LocalSinkAttached();
            }
        }

        #endregion

        #region Closing

        /// <summary>
        /// Ends the session (Terminate: at once). Disconnected follows with S_OK if it was
        /// connected.
        /// </summary>
        public void Close(bool Terminate)
        {
            // Only the first call acts; cancelling the token reaches a connect still negotiating,
            // and Disconnected comes later from ReadLoop, which finds closedLocally set.
            AsfChannel current;
            CancellationTokenSource tokenSource;
            lock (stateLock)
            {
                if (closedLocally)
                {
                    return;
                }
                closedLocally = true;
                current = channel;
                tokenSource = cancellation;
            }
            Log.WriteInfo(Debug.TraceLevel, "Close(Terminate={0})", Terminate);
            // With no channel yet only the cancellation acts, and Established closes the channel
            // if negotiation still completes.
            tokenSource?.Cancel();
            if (current != null)
            {
                current.Close(Terminate);
            }
        }

        #endregion

        #region Reading

        void ReadLoop(AsfChannel current)
        {
            // Any exception from Dispatch, such as a message too short for its fields, lands in
            // the catch below and ends the session like a transport error.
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
                bool local;
                lock (stateLock)
                {
                    local = closedLocally;
                }
                // After a local close the error is dropped; otherwise it sets the Disconnected
                // code through Negotiation.HResultOf and is also raised as GeneralFailureError.
                if (!local)
                {
                    Log.WriteWarning(Debug.TraceLevel, "ReadLoop ended by {0}: {1}", e.GetType().Name, e.Message);
                    hResult = Negotiation.HResultOf(e);
                    GeneralFailureError?.Invoke(this, new ErrorEventArgs(e));
                }
            }

            bool closedHere;
            lock (stateLock)
            {
                closedHere = closedLocally;
                // Setting the flag here makes a later Close return at once and lets Start accept a
                // new session.
                closedLocally = true;
            }
            current.Close(false);
            // Both media are stopped before Disconnected, each only if it was started, so handlers
            // get their stop callbacks first.
            StopIncoming();
            StopOutgoing();

            // For example, if Receive returns null with no peer error and no local close, hResult
            // is still S_OK and becomes E_NETSESSION_PEER_DISCONNECT; a code the peer sent earlier
            // wins even over a read exception's code.
            if (closedHere)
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

            lock (stateLock)
            {
                if (disconnectedFired)
                {
                    return;
                }
                disconnectedFired = true;
            }
            Log.WriteInfo(Debug.TraceLevel, "Disconnected 0x{0:X8}", hResult);
            Disconnected?.Invoke(this, new DisconnectedEventArgs(hResult));
        }

        void StopIncoming()
        {
            bool wasStarted;
            lock (stateLock)
            {
                // The flag is swapped under the lock and the callback made outside it, so a stop
                // message and the session end racing here give one OnStopIncoming.
                wasStarted = incomingStarted;
                incomingStarted = false;
            }
            if (wasStarted)
            {
                application.MediumHandlerIncoming?.OnStopIncoming();
            }
        }

        void Dispatch(byte[] message)
        {
            IAsfApplication app = application;
            // Byte 0 is the message type; data messages go to the incoming handler without it, and
            // every other type is control.
            byte type = message[0];
            if (AsfWire.IsData(type))
            {
                IAsfMediumHandlerIncoming incoming = app.MediumHandlerIncoming;
                if (incoming != null)
                {
                    try
                    {
                        // Waiting here means the reader takes no further message until the handler
                        // has accepted this one, so a slow handler holds back the whole
                        // connection.
                        incoming.ProcessData(message, 1, message.Length - 1).GetAwaiter().GetResult();
                    }
                    catch (OperationCanceledException)
                    {
                        // The application stopped its incoming (as its Close does first) while this
                        // data waited for room: the data is dropped, as ProcessData drops it once stopped.
                    }
                }
                return;
            }

            // Without a viewer, every notice meant for it is dropped.
            IAsfApplicationViewer viewer = app.SupportsViewer() ? app.GetViewer() : null;
            switch ((ASF_MESSAGE_TYPES)type)
            {
                case ASF_MESSAGE_TYPES.ASFMSG_MEDIUMSTART:
                    lock (stateLock)
                    {
                        // Set before OnStartIncoming so that any later stop pairs with this start.
                        incomingStarted = true;
                    }
                    app.MediumHandlerIncoming?.OnStartIncoming();
                    break;

                case ASF_MESSAGE_TYPES.ASFMSG_MEDIUMSTOP:
                case ASF_MESSAGE_TYPES.ASFMSG_MEDIUMABORT:
                    StopIncoming();
                    break;

                case ASF_MESSAGE_TYPES.ASFMSG_TIME:
                    viewer?.ProcessTime(BitConverter.ToUInt32(message, 1));
                    break;

                case ASF_MESSAGE_TYPES.ASFMSG_TICK:
                    viewer?.ProcessTick(message[1]);
                    break;

                case ASF_MESSAGE_TYPES.ASFMSG_MEDIUM_CONTROL:
                    // Byte 2 holds the subcode, so system control needs at least three bytes and
                    // medium control four before their handlers read further.
                    AsfWire.Require(message, 4);
                    DispatchMediumControl(app, viewer, message);
                    break;

                case ASF_MESSAGE_TYPES.ASFMSG_SYSTEM_CONTROL:
                    AsfWire.Require(message, 3);
                    DispatchSystemControl(app, viewer, message);
                    break;

                default:
                    break;
            }
        }

        void DispatchMediumControl(IAsfApplication app, IAsfApplicationViewer viewer, byte[] message)
        {
            switch ((MEDIUM_CONTROL_SUBCODE)message[2])
            {
                case MEDIUM_CONTROL_SUBCODE.SUBCODE_MED_REQ_START:
                    // The peer's request starts this side's outgoing medium; a second request
                    // restarts it.
                    StartOutgoing(app);
                    break;

                case MEDIUM_CONTROL_SUBCODE.SUBCODE_MED_REQ_STOP:
                    StopOutgoing();
                    break;

                case MEDIUM_CONTROL_SUBCODE.SUBCODE_MED_SET_COMPRESSION:
                    app.MediumHandlerIncoming?.ProcessMediumControlSetCompression(ASF_PAYLOAD_SET_COMPRESSION.Parse(message));
                    break;

                case MEDIUM_CONTROL_SUBCODE.SUBCODE_MED_FYI_ACTUAL_PROTOCOL:
                    app.MediumHandlerIncoming?.ProcessMediumControlFyiActualProtocol(ASF_MED_FYI_ACTUAL_PROTOCOL.Parse(message));
                    break;

                case MEDIUM_CONTROL_SUBCODE.SUBCODE_MED_FYI_CONTROLID:
                    if (viewer != null)
                    {
                        // Parsed only when there is a viewer; the parsed kind decides whether the
                        // Guid or the Int64 overload of ProcessControlId gets the id.
                        WireProtocolFyiControlIdEventArgs id = AsfControlId.Parse(message);
                        if (id.IsGuid)
                        {
                            viewer.ProcessControlId(id.ControlIdGuid);
                        }
                        else
                        {
                            viewer.ProcessControlId(id.ControlId);
                        }
                    }
                    break;

                default:
                    Log.WriteDebug(Debug.TraceLevel, "Ignoring medium control {0}", message[2]);
                    break;
            }
        }

        void DispatchSystemControl(IAsfApplication app, IAsfApplicationViewer viewer, byte[] message)
        {
            switch ((SYSTEM_CONTROL_SUBCODE)message[2])
            {
                case SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_FYI_ERRORCODE:
                    AsfWire.Require(message, 7);
                    // Not raised as an event; the code is stored and becomes the Disconnected code
                    // if the peer then ends the session.
                    peerErrorCode = BitConverter.ToInt32(message, 3);
                    Log.WriteInfo(Debug.TraceLevel, "Peer reports error 0x{0:X8}", peerErrorCode);
                    break;

                case SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_FYI_APPSINKATTACHED:
                    viewer?.PeerSinkAttached(AsfWire.ReadText(message, 3));
                    break;

                case SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_FYI_ENDOFSESSION:
                    viewer?.ProcessEndOfSession();
                    break;

                case SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_FYI_SESSIONLENGTH:
                    AsfWire.Require(message, 7);
                    viewer?.ProcessSessionLength(BitConverter.ToUInt32(message, 3));
                    break;

                case SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_FYI_APPOPTIONS:
                    app.ProcessApplicationOptions(ASF_FYI_APPOPTIONS.Parse(message));
                    break;

                case SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_FYI_NONFATALERROR:
                    AsfWire.Require(message, 7);
                    FyiNonFatalError?.Invoke(this, new ErrorEventArgs(new PrxNetClientExceptionHRESULT(BitConverter.ToInt32(message, 3))));
                    break;

                case SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_FYI_VERSIONDETAIL:
                    {
                        // Example: with n = 3 at byte 7, Require(message, 14) covers version words
                        // at bytes 8, 10 and 12; the UInt16 values at bytes 3 and 5 go into the
                        // event ahead of that array.
                        AsfWire.Require(message, 8);
                        int n = message[7];
                        AsfWire.Require(message, 8 + 2 * n);
                        var version = new ushort[n];
                        for (int i = 0; i < n; i++)
                        {
                            version[i] = BitConverter.ToUInt16(message, 8 + 2 * i);
                        }
                        FyiVersionDetail?.Invoke(this, new WireProtocolysFyiVersionDetailEventArgs(BitConverter.ToUInt16(message, 3), BitConverter.ToUInt16(message, 5), version));
                    }
                    break;

                case SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_FYI_HOSTMESSAGE:
                    // The UInt32 at byte 3 and the UInt16 at byte 7 form the fixed part, and the
                    // text starts at byte 9.
                    AsfWire.Require(message, 9);
                    viewer?.ShowHostMessage(BitConverter.ToUInt32(message, 3), BitConverter.ToUInt16(message, 7), AsfWire.ReadText(message, 9));
                    break;

                case SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_FYI_TRIALINFO:
                    AsfWire.Require(message, 12);
                    // Bytes 3 to 10 are DateTime ticks taken as UTC, and byte 11 is the product
                    // type, hence the 12-byte minimum.
                    app.ProcessTrialInformation(new DateTime(BitConverter.ToInt64(message, 3), DateTimeKind.Utc), (ProductTypeEnum)message[11]);
                    break;

                case SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_REQ_CONNECT:
                    AsfWire.Require(message, 4);
                    // The requested application's text starts at byte 4, one byte later than the
                    // other texts read here.
                    viewer?.PeerRequestedApplication(AsfWire.ReadText(message, 4));
                    break;

                default:
                    Log.WriteDebug(Debug.TraceLevel, "Ignoring system control {0}", message[2]);
                    break;
            }
        }

        #endregion

        #region Outgoing medium

        void StartOutgoing(IAsfApplication app)
        {
            // Without an outgoing handler the request is ignored; otherwise the flag is set before
            // OnStartOutgoing, so a stop arriving during that call still reaches the handler.
            IAsfMediumHandlerOutgoing outgoing = app.MediumHandlerOutgoing;
            if (outgoing == null)
            {
                return;
            }
            // A medium asked for again starts over on a new stream.
            StopOutgoing();
            lock (stateLock)
            {
                outgoingStarted = true;
            }
            outgoing.OnStartOutgoing(writer);
            Stream stream = outgoing.GetOutgoingStream();
            if (stream == null)
            {
                // A null stream sends nothing, but the medium still counts as started, so a later
                // stop still calls OnRequestStopOutgoing.
                return;
            }
            // Each start gets its own untracked pump thread, which ends when its stream or the
            // channel does.
            new Thread(() => PumpOutgoing(stream)) { IsBackground = true, Name = "ClientSession outgoing" }.Start();
        }

        /// <summary>
        /// The application ends its outgoing stream, which ends the pump.
        /// </summary>
        void StopOutgoing()
        {
            bool wasStarted;
            lock (stateLock)
            {
                // Called on the peer's stop request, before a repeated start, and when the session
                // ends; the swap makes only the first of these call the handler.
                wasStarted = outgoingStarted;
                outgoingStarted = false;
            }
            if (wasStarted)
            {
                application.MediumHandlerOutgoing?.OnRequestStopOutgoing();
            }
        }

        void PumpOutgoing(Stream stream)
        {
            // Each read of up to 4096 bytes becomes one data message through AsfWire.Data; a
            // stream giving full reads of 10000 bytes yields chunks of 4096, 4096 and 1808.
            byte[] buffer = new byte[4096];
            try
            {
                while (true)
                {
                    int n = stream.Read(buffer, 0, buffer.Length);
                    if (n <= 0)
                    {
                        break;
                    }
                    AsfChannel current = Channel;
                    // The pump stops as soon as there is no open channel when it has a chunk to
                    // send.
                    if (current == null || current.Closed)
                    {
                        break;
                    }
                    current.Send(AsfWire.Data(buffer, 0, n));
                }
            }
            catch (Exception e)
            {
                // Read or send errors end only the pump, with an info log; the session carries on.
                Log.WriteInfo(Debug.TraceLevel, "Outgoing medium ended: {0}", e.Message);
            }
        }

        #endregion

        AsfChannel Channel
        {
            // Null until Established sets it, and reset by each Start.
            get { lock (stateLock) { return channel; } }
        }

        void NotifyConnectionProgress(NetSessionMgrDef.ProgressState state)
        {
            // Raised on whichever thread the connector reports progress from.
            ConnectionProgress?.Invoke(this, new ConnectionProgressEventArgs(state));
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
    }
}
