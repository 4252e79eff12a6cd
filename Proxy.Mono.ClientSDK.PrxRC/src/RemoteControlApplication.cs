/*
 * Runs the client side of one remote-control or playback session. It can connect to a live host or
 * a recording through a gateway, open a recording file, or listen for a host to connect back, and
 * it turns the session's callbacks into its own public events. Once the peer sink attaches it
 * requests the target, input control and the graphics medium. Incoming graphics bytes are inflated
 * when the host selected zlib and are written to a ring buffer, which the inbound manager reads
 * and draws onto the display. Input travels the other way: the outbound manager writes into a zlib
 * stream that wraps the outgoing ring buffer. For recordings, a playback time keeper turns ticks,
 * times and byte counts into positions, and its events drive play-limit requests, progress, state
 * changes and seek completion.
 */
using Ionic.Zlib;
using Proxy.Mono.Common;
using Proxy.Mono.Common.Host;
using Proxy.Mono.Transport.Security;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Transport.PrxNetClient.Asf;
using Proxy.Mono.Transport.PrxNetClient.Asf.Geometry;
using Proxy.Mono.Transport.PrxNetClient.Asf.Graphics;
using Proxy.Mono.Utility.PrxCom;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using NetClient = Proxy.Mono.Transport.PrxNetClient;

namespace Proxy.Mono.ClientSDK.PrxRC
{
    /// <summary>
    /// The class fills every session role itself: the incoming graphics handler, the outgoing IO
    /// handler, the application and the viewer. MediumHandlerIncoming, MediumHandlerOutgoing and
    /// GetViewer all return this instance, so every session callback lands on the one object and
    /// its shared fields.
    /// </summary>
    public class RemoteControlApplication :
        IAsfMediumHandlerIncoming,
        IAsfMediumHandlerOutgoing,
        IAsfApplication,
        IAsfApplicationViewer
    {

        #region Application Events

        /// <summary>
        /// Each Notify method below raises its event only when a handler is attached. It does so
        /// synchronously on the thread that made the session, time keeper or inbound manager call.
        /// </summary>
        public event EventHandler<ConnectionProgressEventArgs> ConnectionProgress;

        public event EventHandler<ConnectedEventArgs> ConnectSucceeded;

        public event EventHandler<ErrorEventArgs> ConnectFailed;

        public event EventHandler<ErrorEventArgs> GeneralFailureError;

        public event EventHandler<ErrorEventArgs> NonFatalError;

        public event EventHandler<DisconnectedEventArgs> Disconnected;

        public event EventHandler<PlaybackProgressEventArgs> PlaybackProgress;

        public event EventHandler<PlaybackStateChangeEventArgs> PlaybackStateChanged;

        /// <summary>
        /// Raised with an empty ErrorEventArgs rather than data; handlers read HasInputControl for
        /// the new value.
        /// </summary>
        public event EventHandler InputControlChanged;

        public event EventHandler<HostMessageEventArgs> HostMessage;

        public event EventHandler<TrialLicenseInformationEventArgs> TrialLicenseInformation;

        /// <summary>
        /// Raised with null event arguments.
        /// </summary>
        public event EventHandler SeekComplete;

        public event EventHandler<ManagedVisualEffectsChangedEventArgs> ManagedVisualEffectsChanged;

        public event EventHandler<SuppressHostConsoleInputChangedEventArgs> SuppressHostConsoleInputChanged;

        public event EventHandler<HostVersionAvailableEventArgs> HostVersionAvailable;

        public class ConnectionProgressEventArgs : EventArgs
        {
            private NetSessionMgrDef.ProgressState progress;

            public ConnectionProgressEventArgs(NetSessionMgrDef.ProgressState Progress)
            {
                progress = Progress;
            }

            public NetSessionMgrDef.ProgressState Progress
            {
                get
                {
                    return progress;
                }
            }
        }

        public class PlaybackStateChangeEventArgs : EventArgs
        {
            public PlaybackStateChangeEventArgs(PlaybackStateEnum NewState)
            {
                PlaybackState = NewState;
            }

            public PlaybackStateEnum PlaybackState { get; protected set; }
        }

        public class ConnectedEventArgs : EventArgs
        {
        }

        public class ErrorEventArgs : EventArgs
        {
            public ErrorEventArgs()
            {
                Exception = null;
            }

            public ErrorEventArgs(Exception exception)
            {
                Exception = exception;
            }

            public ErrorEventArgs(
                Exception exception,
                string supportedAuthMethods,
                Dictionary<string, string> pimSignonInfo)
            {
                Exception = exception;
                SupportedAuthMethods = supportedAuthMethods;
                PimSignonInfo = pimSignonInfo;
            }

            public Exception Exception { get; private set; }

            public string SupportedAuthMethods
            {
                get;
                private set;
            }

            public Dictionary<string, string> PimSignonInfo
            {
                get;
                private set;
            }

            /// <summary>
            /// True only when SupportedAuthMethods is exactly ACCESSTOKEN. Null, empty or any other
            /// string, including one that lists ACCESSTOKEN among other methods, gives false.
            /// </summary>
            public bool RequiresTokenauth
            {
                get
                {
                    return string.IsNullOrEmpty(SupportedAuthMethods)
                        ? false
                        : SupportedAuthMethods == "ACCESSTOKEN";
                }
            }
        }

        public class DisconnectedEventArgs : EventArgs
        {
            /// <summary>
            /// Carries the HResult from the session's disconnect unchanged.
            /// </summary>
            public DisconnectedEventArgs(int HResult)
            {
                ErrorCode = HResult;
            }

            public int ErrorCode { get; protected set; }
        }

        public class PlaybackProgressEventArgs : EventArgs
        {
            private double position;

            public PlaybackProgressEventArgs(double NewPosition)
            {
                position = NewPosition;
            }

            public double Position
            {
                get
                {
                    return position;
                }
            }
        }

        /// <summary>
        /// The constructor runs the parameterless ErrorEventArgs constructor, so Exception is
        /// always null for host messages.
        /// </summary>
        public class HostMessageEventArgs : ErrorEventArgs
        {
            public HostMessageEventArgs(string Message, bool AllowOk, bool AllowDisconnect, bool WaitForConnection,
                bool WaitForPermission)
            {
                this.AllowOk = AllowOk;
                this.AllowDisconnect = AllowDisconnect;
                this.WaitForConnection = WaitForConnection;
                this.Message = Message;
                this.WaitForPermission = WaitForPermission;
            }

            public bool AllowOk { get; protected set; }

            public bool AllowDisconnect { get; protected set; }

            public bool WaitForConnection { get; protected set; }

            public string Message { get; protected set; }

            public bool WaitForPermission { get; protected set; }
        }

        public class TrialLicenseInformationEventArgs : EventArgs
        {
            public TrialLicenseInformationEventArgs(DateTime TrialExpirationDate, ProductTypeEnum ProductType)
            {
                this.TrialExpirationDate = TrialExpirationDate;
                this.ProductType = ProductType;
            }

            public DateTime TrialExpirationDate { get; protected set; }

            public ProductTypeEnum ProductType { get; protected set; }
        }

        public class ManagedVisualEffectsChangedEventArgs : EventArgs
        {
            public ManagedVisualEffectsChangedEventArgs(VisualEffectsFlags Flags)
            {
                this.Flags = Flags;
            }

            public VisualEffectsFlags Flags
            {
                get;
                set;
            }
        }

        public class SuppressHostConsoleInputChangedEventArgs : EventArgs
        {
            public SuppressHostConsoleInputChangedEventArgs(bool Suppress)
            {
                this.Suppress = Suppress;
            }

            public bool Suppress
            {
                get;
                set;
            }
        }

        public class HostVersionAvailableEventArgs : EventArgs
        {
            public HostVersionAvailableEventArgs(HostVersionInfo HostVersion)
            {
                Version = HostVersion;
            }

            public HostVersionInfo Version
            {
                get;
                set;
            }
        }

        #endregion

        /// <summary>
        /// Moves Idle to Connecting on a connect or listen call. It becomes Connected at the first
        /// medium start, Disconnecting on Close or a failed connect, and Idle again when the
        /// disconnect is reported.
        /// </summary>
        enum ConnectionState
        {
            Idle,
            Connecting,
            Connected,
            Disconnecting
        }

        /// <summary>
        /// The time keeper is built before the inbound manager, which takes it along with the
        /// outbound manager. The session comes last and is given this instance as its application
        /// and the cryptography object as passed, null included.
        /// </summary>
        public RemoteControlApplication(ICryptoV6 Cryptography = null, Guid? appSpecificProcessId = default(Guid?))
        {
            session = null;

            incomingStreamCompressionEnabled = false;
            targetItem = "";
            targetItemType = ItemNameType.SCREEN;
            asfDataWriter = null;
            display = null;
            currentSessionLength = 0;
            incomingCompressionType = CompressionType.ASF_COMPR_NONE;
            incomingCompressionOptions = 0;
            outboundManager = new OutboundManager();

            timeKeeper = new PlaybackTimeKeeper();
            // These handlers are removed when the session disconnects and are added again by
            // InitIncoming for the next session.
            timeKeeper.PositionChanged += OnTimeKeeperPositionChanged;
            timeKeeper.StateChanged += OnTimeKeeperStateChanged;
            timeKeeper.SeekComplete += OnTimeKeeperSeekComplete;

            inboundManager = new InboundManager(outboundManager, timeKeeper);
            connectionState = ConnectionState.Idle;
            // Every play limit sent to the host is a position plus this 2000 ms read-ahead; half
            // of it, 1000 ms, is the step at which OnTimeKeeperPositionChanged renews the limit.
            playbackReadAhead = TimeSpan.FromMilliseconds(2000);
            lastPlaybackLimitSendPosition = TimeSpan.Zero;
            incomingStreamDecompression = null;
            initialVisualEffects = 0;
            initialSuppressHostControlInput = false;
            viewOnlyMode = false;
            PlaybackPosition = 0;

            session = new ClientSession(appSpecificProcessId);
            session.ConnectFailed += OnClientSessionConnectFailed;
            session.ConnectSucceeded += OnClientSessionConnectSucceeded;
            session.Disconnected += OnClientSessionDisconnected;
            session.ConnectionProgress += OnClientSessionConnectionProgress;
            session.GeneralFailureError += OnClientSessionGeneralFailureError;
            session.FyiNonFatalError += OnClientSessionFyiNonFatalError;
            session.FyiVersionDetail += OnClientSessionFyiVersionDetail;
            session.SetApplication(this);
            session.SetCryptography(Cryptography);
            // OverriddenInteroperabilityIds can replace this one-entry list before connecting.
            session.InteroperabilityIds = new ushort[] { 0x0063 }; //99 id for remote control application
        }

        public ushort[] OverriddenInteroperabilityIds
        {
            set
            {
                // The array is cloned, so later changes by the caller to its own array do not
                // reach the session. A null value throws NullReferenceException at Clone.
                session.InteroperabilityIds = (ushort[])value.Clone();
            }
        }

        public void ConnectToHostViaGateway(string Protocol, string Gateway, int Port, string HostKey, string Username, string Password)
        {
            // Display must be set before any connect or listen call, because the inbound manager
            // draws on it once incoming data starts.
            if(display == null) { throw new ArgumentNullException(); }
            // Input control counts as not held until ProcessControlId reports that this session's
            // id owns it.
            hasInputControl = false;

            targetItem = HostKey;
            targetItemType = ItemNameType.SCREEN;

            // Live viewing leaves the time keeper disabled, so EndConnection skips stopping it and
            // no playback positions are tracked.
            timeKeeper.Enabled = false;
            connectionState = ConnectionState.Connecting;
            session.ProgramName = ProgramName;
            session.DisplayName = DisplayName;
            session.EnduserClientAddr = EnduserClientAddr;
            // The same cRC2 application name is announced again in OnClientSessionConnectSucceeded
            // and is what PeerSinkAttached answers to.
            session.Connect(Protocol, Gateway, Port, Username, Password, "cRC2", "", null);
        }

        /// <summary>
        /// Waits on Port (-1: a free one) for a host to connect back (the host's reverse
        /// connection, which a gateway asks it for), then watches it as ConnectToHostViaGateway
        /// does. Returns the port listened on.
        /// </summary>
        public int ListenForHost(string Protocol, int Port, string Username, string Password)
        {
            if(display == null) { throw new ArgumentNullException(); }
            hasInputControl = false;

            // An empty target is what PeerSinkAttached later sends in its connect request for a
            // host that dialled in.
            targetItem = "";
            targetItemType = ItemNameType.SCREEN;

            timeKeeper.Enabled = false;
            connectionState = ConnectionState.Connecting;
            session.ProgramName = ProgramName;
            session.EnduserClientAddr = EnduserClientAddr;
            // The returned port comes from the session, so with -1 the caller learns which port
            // was chosen.
            return session.Listen(Protocol, Port, "cRC2", Username, Password);
        }

        /// <summary>
        /// Unlike the host connect, this leaves hasInputControl and timeKeeper.Enabled untouched.
        /// The time keeper is enabled and resumed in OnClientSessionConnectSucceeded once the
        /// gateway connection succeeds.
        /// </summary>
        public void ConnectToRecordingSessionViaGateway(string Protocol, string Gateway, int Port, string SessionKey, string Username, string Password)
        {
            if(display == null) { throw new ArgumentNullException(); }

            targetItem = SessionKey;
            targetItemType = ItemNameType.RECORDING;

            connectionState = ConnectionState.Connecting;
            session.ProgramName = ProgramName;
            session.DisplayName = DisplayName;
            session.EnduserClientAddr = EnduserClientAddr;
            session.Connect(Protocol, Gateway, Port, Username, Password, "cRC2", "", null);
        }

        /// <summary>
        /// Opens the file through the session's DISKREAD protocol, passing the path in place of a
        /// gateway, with port 0 and empty credentials.
        /// </summary>
        public void ConnectToRecordingSessionOnDisk(string RecordingSessionPath)
        {
            if(display == null) { throw new ArgumentNullException(); }

            targetItem = RecordingSessionPath;
            targetItemType = ItemNameType.RECORDING_FILE;

            // The time keeper is enabled here but not resumed, so file playback waits for an
            // explicit Resume.
            timeKeeper.Enabled = true;
            connectionState = ConnectionState.Connecting;
            session.ProgramName = ProgramName;
            session.DisplayName = DisplayName;
            session.EnduserClientAddr = EnduserClientAddr;
            session.Connect("DISKREAD", RecordingSessionPath, 0, "", "", "cRC2", "", null);
        }

        public PrxGraphicsDisplay Display
        {
            get
            {
                return display;
            }
            set
            {
                display = value;
            }
        }

        public string ProgramName { get; set; }

        /// <summary>
        /// The name this viewer shows itself under; the machine name when empty.
        /// </summary>
        public string DisplayName { get; set; }

        public string EnduserClientAddr { get; set; }

        /// <summary>
        /// Terminate is passed through to the session. Incoming processing is stopped first without
        /// waiting, so any blocked buffer operations are cancelled before the connection goes away.
        /// </summary>
        public void Close(bool Terminate = false)
        {
            if(session != null)
            {
                connectionState = ConnectionState.Disconnecting;

                // We're not really interested in waiting for the inbound manager to stop.  Just disable the
                // waits on the data buffers and close down.
                InternalStopIncoming(false);
                session.Close(Terminate);
            }
        }

        public OutboundManager Outbound
        {
            get
            {
                return outboundManager;
            }
        }

        public ClientSession Session
        {
            get
            {
                return session;
            }
        }

        /// <summary>
        /// Holds the last value from ProcessSessionLength; it is zero until one arrives and is
        /// reset to zero on disconnect.
        /// </summary>
        public uint RecordingSessionLength
        {
            get
            {
                lock(this)
                {
                    return currentSessionLength;
                }
            }
        }

        /// <summary>
        /// Updated only by ProcessControlId and cleared by the host connect and listen calls.
        /// </summary>
        public bool HasInputControl
        {
            get
            {
                return hasInputControl;
            }
        }

        public bool ViewOnly
        {
            get
            {
                return viewOnlyMode;
            }
            set
            {
                viewOnlyMode = value;
            }
        }

        /// <summary>
        /// Does nothing until a data writer exists. The outcome is not returned here; it arrives
        /// later through ProcessControlId and the InputControlChanged event.
        /// </summary>
        public void TakeInputControl(bool Unconditional)
        {
            if(asfDataWriter != null)
            {
                asfDataWriter.SendMediumControlReqGrantControl(MediumType.IO, Unconditional);
            }
        }

        public void ReleaseInputControl()
        {
            if(asfDataWriter != null)
            {
                asfDataWriter.SendMediumControlReqReleaseControl(MediumType.IO);
            }
        }

        public bool AllowUntrustedCertificate
        {
            get
            {
                return session.AllowUntrustedCertificate;
            }
            set
            {
                session.AllowUntrustedCertificate = value;
            }
        }

        public void Pause()
        {
            Debug.Log.WriteInfo(PerfType.DEBUGAPP, "Pause requested");
            // Only the time keeper pauses; no message goes to the host here.
            timeKeeper.Pause();
        }

        public void Resume()
        {
            Debug.Log.WriteInfo(PerfType.DEBUGAPP, "Resume requested");

            // This actually starts playback (if stopped), since pause also calls end-of-session to the host.  We intentionally
            // do not start playback at the completion of the connection, because this causes all the frames to fly by for the
            // first part of the recording until the user gets to it.
            if(timeKeeper.State == PlaybackTimeKeeperStateEnum.Stopped)
            {
                // Starting from Stopped rewinds to the beginning. The limit tracker is reset to
                // zero, the host gets a 2000 ms play limit and position 0, and the time keeper
                // counts bytes from offset 0 again.
                lastPlaybackLimitSendPosition = TimeSpan.Zero;
                asfDataWriter.SendSysSetPlayLimit((uint)playbackReadAhead.TotalMilliseconds);
                asfDataWriter.SendSysSetPlayPosition(0);
                timeKeeper.StartingBytePosition = 0;
            }

            timeKeeper.Resume();
        }

        /// <summary>
        /// The multiplier scales the time keeper's virtual clock, and positions derived from it set
        /// how far the play limit advances.
        /// </summary>
        public void ChangePlaybackSpeed(double NewSpeed)
        {
            timeKeeper.Multiplier = NewSpeed;
        }

        public void Seek(double NewPosition)
        {
            // Stored so it can be compared with the last position reported before the seek.
            pendingSeekPosition = NewPosition;

            // Turn up and down the display so we don't see the update in the recording, then
            // send through the seek command.
            display.DisableRender();
            timeKeeper.Seek(NewPosition);

            // Now tell the host to switch to the correct position.  Send through the seek
            // and play-limit, both first.
            if(pendingSeekPosition != PlaybackPosition)
            {
                // The position is cut to whole seconds before scaling, while the limit keeps the
                // fraction. For a seek to 12.7 the host gets position 12000 and limit 2000 + 12700
                // = 14700, and the limit tracker is set to 12.7 s.
                lastPlaybackLimitSendPosition = TimeSpan.FromSeconds(pendingSeekPosition);
                asfDataWriter.SendSysSetPlayPosition((uint)pendingSeekPosition * 1000);
                asfDataWriter.SendSysSetPlayLimit((uint)(playbackReadAhead.TotalMilliseconds + (pendingSeekPosition * 1000)));
            }
        }

        public VisualEffectsFlags InitialVisualEffects
        {
            get
            {
                return initialVisualEffects;
            }
            set
            {
                initialVisualEffects = value;
            }
        }

        public bool InitialSuppressHostControlInput
        {
            get
            {
                return initialSuppressHostControlInput;
            }
            set
            {
                initialSuppressHostControlInput = value;
            }
        }

        /// <summary>
        /// Sent only while Connecting or Connected, and only when Force is set or this session
        /// holds input control. Otherwise the request is dropped without notice.
        /// </summary>
        public void RequestDisableVisualEffects(VisualEffectsFlags Effects, bool Force)
        {
            if(connectionState == ConnectionState.Connected ||
                connectionState == ConnectionState.Connecting)
            {
                if(Force || hasInputControl)
                {
                    // The flags travel as the four BitConverter bytes of the uint under the
                    // EffectsFlags option id. ProcessApplicationOptions decodes the host's answer
                    // the same way.
                    APPOPTION option = new APPOPTION();
                    var flags = (uint)Effects;
                    option.AppOptionId = (ushort)NetSessionMgrDef.ApplicationOption.EffectsFlags;
                    option.AppOptionData = BitConverter.GetBytes(flags);
                    asfDataWriter.SendSysReqAppOptions(new APPOPTION[] { option });
                }
            }
        }

        /// <summary>
        /// Sent in the Connecting or Connected state whether or not input control is held; the
        /// host's response comes back as an InputSuppression application option.
        /// </summary>
        public void RequestSuppressHostConsoleInput(bool Suppress)
        {
            if(connectionState == ConnectionState.Connected ||
                connectionState == ConnectionState.Connecting)
            {
                asfDataWriter.SendMediumControlReqCommandSuppress(Suppress);
            }
        }

        /// <summary>
        /// Set only from time keeper position events that arrive outside a seek, so during a seek
        /// it keeps the last position shown.
        /// </summary>
        public double PlaybackPosition { get; protected set; }


        /// <summary>
        /// The timekeeper handlers are removed here, so after a disconnect this instance no longer
        /// forwards timekeeper progress, state or seek events until InitIncoming adds them back for
        /// the next session.
        /// </summary>
        private void OnClientSessionDisconnected(object sender, NetClient.DisconnectedEventArgs e)
        {
            InternalStopIncoming();

            // Stop updating time
            timeKeeper.Stop();
            timeKeeper.PositionChanged -= OnTimeKeeperPositionChanged;
            timeKeeper.StateChanged -= OnTimeKeeperStateChanged;
            timeKeeper.SeekComplete -= OnTimeKeeperSeekComplete;
            timeKeeper.Enabled = false;

            // Resetting the length makes RecordingSessionLength read zero until the next session
            // reports one.
            currentSessionLength = 0;
            NotifyPlaybackStateChanged(PlaybackStateEnum.NoConnection);
            NotifyDisconnected(e.HResult);
        }

        /// <summary>
        /// For a gateway recording the time keeper is enabled and resumed, so playback counts as
        /// running from connect. Live hosts and files are left as their connect call set them.
        /// </summary>
        private void OnClientSessionConnectSucceeded(object sender, NetClient.ConnectedEventArgs e)
        {
            if(targetItemType == ItemNameType.RECORDING)
            {
                // If we're playing back a recording, we should assume it's playing at the moment here since we get no
                // indication otherwise.
                timeKeeper.Enabled = true;
                timeKeeper.Resume();
            }

            // Uses the data writer that InitIncoming or OnStartOutgoing stored, so one of those
            // must have run before this callback.
            asfDataWriter.SendSysFyiAppSinkAttached("cRC2");
        }

        private void OnClientSessionConnectFailed(object sender, NetClient.ErrorEventArgs e)
        {
            // The playback state is reported as NoConnection before ConnectFailed is raised;
            // NotifyConnectFailed moves the state to Disconnecting.
            NotifyPlaybackStateChanged(PlaybackStateEnum.NoConnection);
            NotifyConnectFailed(e.Exception, e.SupportedAuthMethods, e.PimSignonInfo);
        }

        private void OnClientSessionConnectionProgress(object sender, NetClient.ConnectionProgressEventArgs e)
        {
            NotifyConnectionProgress(e.Progress);
        }

        private void OnClientSessionGeneralFailureError(object sender, NetClient.ErrorEventArgs e)
        {
            NotifyGeneralFailureError(e.Exception);
        }

        private void OnClientSessionFyiNonFatalError(object sender, NetClient.ErrorEventArgs e)
        {
            NotifyNonFatalError(e.Exception);
        }

        private void OnClientSessionFyiVersionDetail(object sender, NetClient.WireProtocolysFyiVersionDetailEventArgs e)
        {
            // Packs the host's platform, product and software version into one HostVersionInfo for
            // HostVersionAvailable.
            NotifyHostVersionAvailable(new HostVersionInfo(e.PlatformId, e.ProductId, e.SoftwareVersion));
        }

        private void OnTimeKeeperPositionChanged(object sender, PlaybackTimeKeeperPositionChangedEventArgs e)
        {
            // The play limit is renewed once playback runs more than half the read-ahead past the
            // last renewal. With the last limit sent at 0 and a position of 1.2 s, 1.2 s exceeds 1
            // s, so the limit becomes 3200 ms and the tracker moves to 1.2 s.
            if((e.VirtualizedPosition - lastPlaybackLimitSendPosition) >
                TimeSpan.FromMilliseconds(playbackReadAhead.TotalMilliseconds / 2))
            {
                Debug.Log.WriteInfo(
                    PerfType.DEBUGAPP, "SET PLAY LIMIT: {0}", (uint)(e.VirtualizedPosition.TotalMilliseconds +
                    playbackReadAhead.TotalMilliseconds));
                asfDataWriter.SendSysSetPlayLimit((uint)(e.VirtualizedPosition.TotalMilliseconds + playbackReadAhead.TotalMilliseconds));
                lastPlaybackLimitSendPosition = e.VirtualizedPosition;
            }

            // Only notify position changed if we're not seeking.  If we are seeking, we want to maintain the state that
            // we think we should be displaying, because we're not actually there.
            if(timeKeeper.State != PlaybackTimeKeeperStateEnum.Seeking)
            {
                PlaybackPosition = e.VirtualizedPosition.TotalSeconds;
                NotifyPlaybackProgress(e.VirtualizedPosition.TotalSeconds);
            }
            else
            {
                Debug.Log.WriteError(PerfType.DEBUGAPP, "Seek position: {0}", e.VirtualizedPosition);
            }

            // Kept even while seeking, so OnTimeKeeperSeekComplete can report where playback
            // really ended up.
            lastRecievedTimekeeperPosition = e.VirtualizedPosition.TotalSeconds;
        }

        private void OnTimeKeeperStateChanged(object sender, PlaybackTimeKeeperStateChangeEventArgs e)
        {
            // Any time keeper state not listed below is reported as Stopped.
            PlaybackStateEnum state = PlaybackStateEnum.Stopped;
            switch(e.State)
            {
                case PlaybackTimeKeeperStateEnum.Playing:
                    state = PlaybackStateEnum.Playing;
                    break;

                case PlaybackTimeKeeperStateEnum.Paused:
                    state = PlaybackStateEnum.Paused;
                    break;

                case PlaybackTimeKeeperStateEnum.Stopped:
                    state = PlaybackStateEnum.Stopped;
                    break;

                case PlaybackTimeKeeperStateEnum.Seeking:
                    state = PlaybackStateEnum.Seeking;
                    break;
            }

            NotifyPlaybackStateChanged(state);
        }

        private void OnTimeKeeperSeekComplete(object sender, EventArgs e)
        {
            Debug.Log.WriteInfo(PerfType.DEBUGAPP, "RemoteControlApplication.OnTimeKeeperSeekComplete");
            // Turns rendering back on after Seek turned it off, and repaints right away so the new
            // position appears.
            display.EnableRender();
            display.Render();

            // Notify the caller that we're done seeking, and also send out a play position update
            NotifySeekComplete();
            // Position events during the seek were not reported, so the last position the time
            // keeper gave is sent now.
            NotifyPlaybackProgress(lastRecievedTimekeeperPosition);
        }

        public event MediumHandlerIncomingEventHandler MediumHandlerIncomingStopped;

        #region IAsfMediumHandlerIncoming

        public MediumType IncomingMediumId
        {
            get
            {
                return MediumType.GRAPHICS;
            }
        }

        /// <summary>
        /// Replaces any earlier data writer, unlike OnStartOutgoing, which keeps an existing one.
        /// </summary>
        public void InitIncoming(IAsfDataWriter AsfDataWriter)
        {
            asfDataWriter = AsfDataWriter;

            // Each session forwards the timekeeper's events again after a disconnect removed the
            // handlers; removing first keeps the constructor's from being added twice.
            timeKeeper.PositionChanged -= OnTimeKeeperPositionChanged;
            timeKeeper.PositionChanged += OnTimeKeeperPositionChanged;
            timeKeeper.StateChanged -= OnTimeKeeperStateChanged;
            timeKeeper.StateChanged += OnTimeKeeperStateChanged;
            timeKeeper.SeekComplete -= OnTimeKeeperSeekComplete;
            timeKeeper.SeekComplete += OnTimeKeeperSeekComplete;
        }

        public void OnStartIncoming()
        {
            Debug.Log.WriteInfo(PerfType.DEBUGAPP, "OnStartIncoming");
            // Clearing the flag lets ProcessData accept data again after InternalStopIncoming set
            // it.
            dumpIncoming = false;

            // Some medium data may have been incidentally received and handled before the medium has a chance to handle
            // start medium, so make sure previous inbound manager stuff is stopped so we don't deadlock.
            inboundManager.RequestStop();

            if(incomingStarted)
            {
                incomingStream.CancelCurrentOperations();
                inboundManager.WaitForStop();
                // Marking incoming as not started makes the next ProcessData build a fresh ring
                // buffer and restart the inbound manager.
                incomingStarted = false;
            }

            // The connection doesn't actually successfully complete until we've gotten the media start.
            if(connectionState != ConnectionState.Connected)
            {
                NotifyConnectSucceeded();
            }

            // The time keeper is told of each medium start, including a restart within the same
            // connection.
            timeKeeper.ReceivedMediumStart();
        }

        public void OnStopIncoming()
        {
            InternalStopIncoming();
        }

        /// <summary>
        /// Data is dropped while dumpIncoming is set. Otherwise it is written, inflated when zlib
        /// is active, into the ring buffer that the inbound manager reads. The await waits until
        /// the buffer accepts the bytes.
        /// </summary>
        public async Task ProcessData(byte[] Data, int Offset, int Count)
        {
            Debug.Log.WriteDebug(PerfType.DEBUGAPP, "ProcessData {0}", Count);

            if(dumpIncoming)
            {
                Debug.Log.WriteInfo(PerfType.DEBUGAPP, "PROCESS DATA DUMPING");
                return;
            }

            // As a work-around, if we get a start-medium and a start-medium-ok, but we have not actually connected the host on the other
            // end, start the decoding here to get the display painted.  (Some situations we're still seeing the start ok but not the
            // successful connection.)
            if(!incomingStarted && connectionState == ConnectionState.Connected)
            {
                CreateIncomingStream();
            }

            // Currently then the module is not connected, we're waiting for a start-medium in either connect-host or
            // connect-recording-session.
            if(incomingStream != null)
            {
                var written = 0;
                if(incomingStreamCompressionEnabled)
                {
                    written = await incomingStreamDecompression.InflateToStreamAsync(Data, Offset, Count, incomingStream);
                }
                else
                {
                    written = Count;
                    await incomingStream.WriteAsync(Data, Offset, Count);
                }

                // With zlib the time keeper counts the inflated bytes written to the buffer, not
                // the Count of compressed bytes received.
                timeKeeper.QueuedBytes(written);
            }
        }

        /// <summary>
        /// Only zlib and no compression are accepted; anything else throws AsfProtocolError. The
        /// choice takes effect when CreateIncomingStream next runs, not on a stream already
        /// started.
        /// </summary>
        public void ProcessMediumControlSetCompression(ASF_PAYLOAD_SET_COMPRESSION Med)
        {
            if(Med.idAlgorithm != CompressionType.ASF_COMPR_ZLIB && Med.idAlgorithm != CompressionType.ASF_COMPR_NONE)
            {
                throw new AsfProtocolError();
            }

            incomingCompressionType = Med.idAlgorithm;
            incomingCompressionOptions = Med.dwOptions;
        }

        public void ProcessMediumControlFyiActualProtocol(ASF_MED_FYI_ACTUAL_PROTOCOL Med)
        {
            // The mask 0x1F & 2 is just 2, so the test is bit 1 within 32..131. For example, 130
            // (binary 10000010) returns quietly, while 128 or 132 falls through and throws.
            if(Med.protocolNumber >= 32 && (Med.protocolNumber & 0x1F & 2) != 0 && Med.protocolNumber <= 131)
            {
                // Host only supports one current graphics protocol, so we'll never see an FYI from the host.
                return;
            }

            // Recordings, from a gateway or a file, get UnsupportedRecordingFormatError; live
            // hosts get UnsupportedScreenModeError.
            if(targetItemType == ItemNameType.RECORDING || targetItemType == ItemNameType.RECORDING_FILE)
            {
                // This is a bit of a hack but probably the common case
                throw new UnsupportedRecordingFormatError();
            }

            throw new UnsupportedScreenModeError();
        }

        #endregion

        public event MediumHandlerOutgoingEventHandler MediumHandlerOutgoingStopped;

        #region IAsfMediumHandlerOutgoing

        public MediumType OutgoingMediumId
        {
            get
            {
                return MediumType.IO;
            }
        }

        /// <summary>
        /// Returns null before OnStartOutgoing and again after OnRequestStopOutgoing.
        /// </summary>
        public Stream GetOutgoingStream()
        {
            return outgoingStreamExternal;
        }


        public void OnStartOutgoing(IAsfDataWriter AsfDataWriter)
        {
            if(asfDataWriter == null)
            {
                asfDataWriter = AsfDataWriter;
            }

            // The compressor is built before the medium start and the compression setting are
            // sent, so the outbound manager already has a stream when the host learns of IO.
            CreateOutgoingStream();
            asfDataWriter.SendMediumStart(MediumType.IO);
            // Announces zlib with option 9 for IO, matching the ZlibStream that
            // CreateOutgoingStream placed in front of the outgoing ring buffer.
            asfDataWriter.SendMediumControlSetCompression(MediumType.IO, CompressionType.ASF_COMPR_ZLIB, 9);
        }

        public void OnRequestStopOutgoing()
        {
            // The lock on this instance wraps the whole teardown, so the stream references are
            // cleared, the stop is sent and listeners are told as one step for other code that
            // locks this instance.
            lock(this)
            {
                // If the wire protocol is the one that requested this stop, don't bother to write the information inside the stream references.
                if(outgoingStreamExternal != null)
                {
                    outgoingStreamExternal.CancelCurrentOperations();
                }

                // Both references, and the outbound manager's, are dropped, so input has nowhere
                // to go until a later OnStartOutgoing builds a fresh compressor.
                outgoingStreamExternal = null;
                outgoingStreamInternal = null;
                outboundManager.Stream = null;

                if(asfDataWriter != null)
                {
                    // IO medium stop goes to the host only if a data writer was ever set.
                    asfDataWriter.SendMediumStop(MediumType.IO);
                }

                if(MediumHandlerOutgoingStopped != null)
                {
                    MediumHandlerOutgoingStopped(MediumHandlerOutgoing);
                }
            }
        }

        #endregion

        #region IAsfApplication

        /// <summary>
        /// Option ids other than EffectsFlags and InputSuppression are logged and ignored. Both
        /// handled options read a uint from the first four bytes of their data.
        /// </summary>
        public void ProcessApplicationOptions(ASF_FYI_APPOPTIONS Options)
        {
            Debug.Log.WriteInfo(PerfType.DEBUGAPP, "ProcessApplicationOptions");
            foreach(APPOPTION option in Options.GetAppOptions())
            {
                NetSessionMgrDef.ApplicationOption appOption = (NetSessionMgrDef.ApplicationOption)option.AppOptionId;
                Debug.Log.WriteInfo(PerfType.DEBUGAPP, "APPOPTION: {0}", appOption.ToString());

                if(appOption == NetSessionMgrDef.ApplicationOption.EffectsFlags)
                {
                    var flags = BitConverter.ToUInt32(option.AppOptionData, 0);
                    NotifyManagedVisualEffectsChanged((VisualEffectsFlags)flags);
                }
                else if(appOption == NetSessionMgrDef.ApplicationOption.InputSuppression)
                {
                    var flags = (NetSessionMgrDef.InputSuppression)BitConverter.ToUInt32(option.AppOptionData, 0);
                    // Suppression is reported as on only when both the Enabled and Suppress flags
                    // are set; either one alone reports false.
                    NotifySuppressHostConsoleInputChanged(
                        flags.HasFlag(NetSessionMgrDef.InputSuppression.Enabled) &&
                        flags.HasFlag(NetSessionMgrDef.InputSuppression.Suppress));
                }
            }
        }

        public void ProcessTrialInformation(DateTime TrialExpirationDate, ProductTypeEnum ProductType)
        {
            Debug.Log.WriteInfo(PerfType.DEBUGAPP, "RemoteControlApplication.ProcessTrialInformation {0} {1}",
                TrialExpirationDate.ToString(), ProductType.ToString());
            NotifyTrialLicenseInformation(TrialExpirationDate, ProductType);
        }

        public IAsfMediumHandlerIncoming MediumHandlerIncoming
        {
            get
            {
                return this;
            }
        }

        public IAsfMediumHandlerOutgoing MediumHandlerOutgoing
        {
            get
            {
                return this;
            }
        }

        public bool SupportsViewer()
        {
            return true;
        }

        public IAsfApplicationViewer GetViewer()
        {
            return this;
        }

        #endregion

        #region IAsfApplicationViewer

        public ItemNameType TargetItemType
        {
            get
            {
                return targetItemType;
            }
        }

        public string TargetItem
        {
            get
            {
                return targetItem;
            }
        }

        /// <summary>
        /// Info is read as a set of message flags. For example, WAITINGFORPERMISSION alone gives
        /// the waiting text plus the disconnect hint, with AllowDisconnect and WaitForPermission
        /// true. ALLOW_DISCONNECT alone gives only the hint, after an empty start.
        /// </summary>
        public void ShowHostMessage(uint Info, ushort Count, string PktMessage)
        {
            string message = "";
            bool allowOk = false;
            bool allowDisconnect = false;
            bool waitForConnection = false;
            bool waitForPermission = false;

            HostDef.MessageId id = (HostDef.MessageId)(int)Info;
            if(id.HasFlag(HostDef.MessageId.MSGBOX_ALLOW_OK))
            {
                allowOk = true;
            }

            if(id.HasFlag(HostDef.MessageId.MSGBOX_ALLOW_DISCONNECT))
            {
                allowDisconnect = true;
            }

            if(id.HasFlag(HostDef.MessageId.MSGBOX_WAIT_FOR_CONNECT))
            {
                waitForConnection = true;
            }

            if(id.HasFlag(HostDef.MessageId.MSGID_WAITINGFORPERMISSION))
            {
                message = "Waiting for permission to connect...";
                waitForPermission = true;
                allowDisconnect = true;
            }

            if(allowDisconnect)
            {
                // Appended after any earlier text, so the hint follows the permission message when
                // both apply.
                message += "\r\n\r\nClick the Disconnect button to terminate the connection, or wait for the connection to complete.";
            }

            NotifyHostMessage(message, allowOk, allowDisconnect, waitForConnection, waitForPermission);
        }

        public void PeerRequestedApplication(string Application)
        {
        }

        /// <summary>
        /// Runs once the peer's sink is up. It asks for the target, asks for non-forced input
        /// control unless view-only, requests the graphics medium, sets a 2000 ms play limit at
        /// position 0, and then applies the initial effects and console suppression.
        /// </summary>
        public void PeerSinkAttached(string PeerApplication)
        {
            asfDataWriter.SendSysReqConnect(targetItemType, targetItem);
            if(!viewOnlyMode)
            {
                asfDataWriter.SendMediumControlReqGrantControl(MediumType.IO, false);
            }
            // Protocol 130 has bit 1 set and is at most 131, so a host FYI echoing it passes the
            // check in ProcessMediumControlFyiActualProtocol.
            asfDataWriter.SendMediumControlReqStart(MediumType.GRAPHICS, (ushort)130);
            asfDataWriter.SendSysSetPlayLimit((uint)playbackReadAhead.TotalMilliseconds);
            asfDataWriter.SendSysSetPlayPosition(0);
            // Forced, because the grant request above has not been answered yet and
            // hasInputControl would otherwise block the request.
            RequestDisableVisualEffects(initialVisualEffects, true);
            RequestSuppressHostConsoleInput(initialSuppressHostControlInput);
        }

        public void LocalSinkAttached()
        {
        }

        #endregion

        #region IAsfWigetPositioning

        public void ProcessTick(uint DeltaHundreths)
        {
            // DeltaHundreths is handed to the time keeper unchanged.
            timeKeeper.ReceivedTick(DeltaHundreths);
            Debug.Log.WriteInfo(PerfType.DEBUGAPP, "TICK: {0} (0x{1:x})", DeltaHundreths, DeltaHundreths);
        }

        public void ProcessTime(uint Milliseconds)
        {
            timeKeeper.ReceivedTime(Milliseconds);
            Debug.Log.WriteInfo(PerfType.DEBUGAPP, "TIME: {0} ( 0x{1:x})", Milliseconds, Milliseconds);
        }

        public void ProcessEndOfSession()
        {
            timeKeeper.ReceiveEndOfSession();
            Debug.Log.WriteInfo(PerfType.DEBUGAPP, "End of Sesssion");
        }

        #endregion

        #region IAsfSysPlayback

        public void ProcessSessionLength(uint SessionLength)
        {
            Debug.Log.WriteInfo(PerfType.DEBUGAPP, "Session Length: {0}", SessionLength);
            // Stored for RecordingSessionLength and also given to the time keeper, which uses it
            // for playback limits and end detection.
            currentSessionLength = SessionLength;
            timeKeeper.ReceivedSessionLength(SessionLength);
        }

        #endregion

        #region IAsfSysControlSource

        public void ProcessControlId(long ControlId)
        {
            // Input control is held only when the controlling id equals this session's active id;
            // any other id clears it.
            hasInputControl = (ControlId == session.ActiveId);
            NotifyInputControlChanged();
        }

        public void ProcessControlId(Guid ControlId)
        {
            // The Guid form is compared with the session's Guid id; otherwise it behaves like the
            // long overload.
            hasInputControl = (ControlId == session.ActiveIdGuid);
            NotifyInputControlChanged();
        }

        #endregion

        /// <summary>
        /// Subscribed when the inbound manager starts and unsubscribed in InternalStopIncoming, so
        /// an error from a stopped manager does not end the connection.
        /// </summary>
        void InboundManagerInboundError(object sender, InboundManager.InboundErrorEventArgs e)
        {
            EndConnection(e.Exception);
        }

        protected void NotifyConnectSucceeded()
        {
            // Reaching Connected here is what stops ProcessData from waiting and lets it build the
            // incoming stream on the next data.
            connectionState = ConnectionState.Connected;

            if(ConnectSucceeded != null)
            {
                ConnectSucceeded(this, new ConnectedEventArgs());
            }
        }

        protected void NotifyConnectFailed(Exception error, string supportedAuthMethods, Dictionary<string, string> pimSignonInfo)
        {
            // A failed connect goes to Disconnecting rather than Idle; only a reported disconnect
            // returns the state to Idle.
            connectionState = ConnectionState.Disconnecting;

            if(ConnectFailed != null)
            {
                ConnectFailed(this, new ErrorEventArgs(error, supportedAuthMethods, pimSignonInfo));
            }
        }

        protected void NotifyGeneralFailureError(Exception Error)
        {
            if(GeneralFailureError != null)
            {
                GeneralFailureError(this, new ErrorEventArgs(Error));
            }
        }

        protected void NotifyNonFatalError(Exception Error)
        {
            if(NonFatalError != null)
            {
                NonFatalError(this, new ErrorEventArgs(Error));
            }
        }

        protected void NotifyDisconnected(int HResult)
        {
            // Set before the event is raised, so handlers that reconnect from Disconnected see
            // Idle.
            connectionState = ConnectionState.Idle;

            if(Disconnected != null)
            {
                Disconnected(this, new DisconnectedEventArgs(HResult));
            }
        }

        protected void NotifyConnectionProgress(NetSessionMgrDef.ProgressState Progress)
        {
            if(ConnectionProgress != null)
            {
                ConnectionProgress(this, new ConnectionProgressEventArgs(Progress));
            }
        }

        protected void NotifyPlaybackProgress(double Position)
        {
            if(PlaybackProgress != null)
            {
                PlaybackProgress(this, new PlaybackProgressEventArgs(Position));
            }
        }

        protected void NotifyInputControlChanged()
        {
            if(InputControlChanged != null)
            {
                InputControlChanged(this, new ErrorEventArgs());
            }

            Debug.Log.WriteInfo(PerfType.DEBUGAPP, "INPUT CONTROL CHANGED: {0}", hasInputControl.ToString());
        }

        protected void NotifyHostMessage(string Message, bool AllowOk, bool AllowDisconnect, bool WaitForConnection, bool WaitForPermission)
        {
            if(HostMessage != null)
            {
                HostMessage(this, new HostMessageEventArgs(Message, AllowOk, AllowDisconnect, WaitForConnection, WaitForPermission));
            }
        }

        private void NotifyPlaybackStateChanged(PlaybackStateEnum NewPlaybackState)
        {
            if(PlaybackStateChanged != null)
            {
                PlaybackStateChanged(this, new PlaybackStateChangeEventArgs(NewPlaybackState));
            }
        }

        private void NotifyTrialLicenseInformation(DateTime TrialExpirationDate, ProductTypeEnum ProductType)
        {
            if(TrialLicenseInformation != null)
            {
                TrialLicenseInformation(this, new TrialLicenseInformationEventArgs(TrialExpirationDate, ProductType));
            }
        }

        private void NotifySeekComplete()
        {
            if(SeekComplete != null)
            {
                SeekComplete(this, null);
            }
        }

        private void NotifyManagedVisualEffectsChanged(VisualEffectsFlags EffectFlags)
        {
            if(ManagedVisualEffectsChanged != null)
            {
                ManagedVisualEffectsChanged(this, new ManagedVisualEffectsChangedEventArgs(EffectFlags));
            }
        }

        private void NotifySuppressHostConsoleInputChanged(bool Suppress)
        {
            if(SuppressHostConsoleInputChanged != null)
            {
                SuppressHostConsoleInputChanged(this, new SuppressHostConsoleInputChangedEventArgs(Suppress));
            }
        }

        private void NotifyHostVersionAvailable(HostVersionInfo HostVersion)
        {
            if(HostVersionAvailable != null)
            {
                HostVersionAvailable(this, new HostVersionAvailableEventArgs(HostVersion));
            }
        }

        /// <summary>
        /// Handles a failure reported by the inbound manager. It logs the error, stops incoming
        /// without waiting, stops playback only when the time keeper is enabled, raises
        /// GeneralFailureError and then closes the session without terminating.
        /// </summary>
        private void EndConnection(Exception Error)
        {
            Debug.Log.WriteException(Error);
            InternalStopIncoming(false);
            if(timeKeeper.Enabled) // if there's no active recording (i.e. Connected), Stop does nothing anyway
            {
                timeKeeper.Stop();
            }
            NotifyGeneralFailureError(Error);
            session.Close(false);
        }

        private void CreateOutgoingStream()
        {
            // The outgoing ring buffer is created once and reused across restarts. A new
            // compressor wraps it on every call, and OnRequestStopOutgoing drops both.
            if(outgoingStreamExternal == null)
            {
                // We really don't want to block for more then a second on writes, because we want to be responsive to changed conditions (like
                // when the host changes from cRC to non-cRC).
                outgoingStreamExternal = new RingBufferStream(4096);
            }

            var outgoingStreamCompression = new ZlibStream(outgoingStreamExternal, CompressionMode.Compress);
            // Full flushing makes every flush of the compressor emit complete, decodable output
            // into the ring buffer.
            outgoingStreamCompression.FlushMode = FlushType.Full;    // Ensure we respect flushes from the app
            outgoingStreamInternal = outgoingStreamCompression;

            // From here, input that the outbound manager writes is compressed into the ring buffer
            // that GetOutgoingStream exposes.
            outboundManager.Stream = outgoingStreamInternal;
        }


        private void CreateIncomingStream()
        {
            // Make sure that the incomingStream is valid and has no pending operations.  Unfortunately the recording manager doesn't fulfill
            // this requirement by itself and we can't enforce it there (shared reference to the same buffer reference).
            if(incomingStream == null || !incomingStarted)
            {
                // A buffer is reused only while the inbound manager still runs on it; otherwise a
                // fresh one replaces it.
                incomingStream = new RingBufferStreamWithReadTracking();
            }

            // Uses the algorithm from the last ProcessMediumControlSetCompression. A new
            // decompressor is made on each call, seeded with that message's options.
            incomingStreamCompressionEnabled = incomingCompressionType == CompressionType.ASF_COMPR_ZLIB;
            if(incomingStreamCompressionEnabled)
            {
                incomingStreamDecompression = new DataStreamDecompression((int)incomingCompressionOptions);
            }

            // The incomingStarted guard keeps the error handler from being added twice and the
            // inbound manager from starting twice on one buffer.
            if(!incomingStarted)
            {
                // Clears any cancellation left by InternalStopIncoming or OnStartIncoming so the
                // inbound manager's reads can block again.
                incomingStream.ResetCancel();

                inboundManager.InboundError += InboundManagerInboundError;
                inboundManager.Start(incomingStream, display);
                incomingStarted = true;
            }
        }

        /// <summary>
        /// Sets dumpIncoming so later data is discarded until the next medium start. Cancelling the
        /// buffer and the time keeper's wait releases blocked operations, so the inbound manager
        /// can finish whether or not the caller waits. MediumHandlerIncomingStopped is raised even
        /// when incoming never started.
        /// </summary>
        public void InternalStopIncoming(bool WaitForInboundManager = true)
        {
            Debug.Log.WriteInfo(PerfType.DEBUGAPP, "StopIncoming");
            dumpIncoming = true;
            inboundManager.RequestStop();

            if(incomingStarted)
            {
                Debug.Log.WriteInfo(PerfType.DEBUGAPP, "RemoteControlApplication.StopIncoming - Waiting for inbound manager to stop");
                incomingStream.CancelCurrentOperations();
                timeKeeper.CancelWait();
                if(WaitForInboundManager)
                {
                    inboundManager.WaitForStop();
                }
                inboundManager.InboundError -= InboundManagerInboundError;
                Debug.Log.WriteInfo(PerfType.DEBUGAPP, "RemoteControlApplication.StopIncoming - Inbound manager stopped");
                incomingStarted = false;
            }

            if(MediumHandlerIncomingStopped != null)
            {
                MediumHandlerIncomingStopped(this);
            }
        }

        #region Private Data Members

        /// <summary>
        /// Set by InternalStopIncoming and cleared by OnStartIncoming; while true, ProcessData
        /// returns without writing.
        /// </summary>
        private bool dumpIncoming;

        private bool incomingStreamCompressionEnabled;
        private RingBufferStreamWithReadTracking incomingStream;
        /// <summary>
        /// True from the inbound manager's start in CreateIncomingStream until OnStartIncoming or
        /// InternalStopIncoming tears it down.
        /// </summary>
        private bool incomingStarted;
        private string targetItem;
        private ItemNameType targetItemType;

        private IAsfDataWriter asfDataWriter;

        /// <summary>
        /// The stream the session reads compressed input from; the internal stream below is the
        /// compressor that writes into it.
        /// </summary>
        private RingBufferStream outgoingStreamExternal;
        private Stream outgoingStreamInternal;

        private InboundManager inboundManager;
        private OutboundManager outboundManager;
        private PrxGraphicsDisplay display;

        private PlaybackTimeKeeper timeKeeper;
        /// <summary>
        /// Playback position at which the last play limit was sent; OnTimeKeeperPositionChanged
        /// measures the read-ahead step from here.
        /// </summary>
        private TimeSpan lastPlaybackLimitSendPosition;

        private uint currentSessionLength;
        private bool hasInputControl;
        private bool viewOnlyMode;

        private ClientSession session;
        private CompressionType incomingCompressionType;
        private uint incomingCompressionOptions;

        /// <summary>
        /// The seek target in seconds, compared with PlaybackPosition to decide whether the host
        /// needs new position and limit commands.
        /// </summary>
        private double pendingSeekPosition;
        private PlaybackStateEnum seekReturnState;

        private TimeSpan playbackReadAhead;
        private VisualEffectsFlags initialVisualEffects;
        private bool initialSuppressHostControlInput;

        private ConnectionState connectionState;
        private DataStreamDecompression incomingStreamDecompression;

        /// <summary>
        /// Last virtual position from the time keeper in seconds, seeking or not, reported again
        /// when a seek completes.
        /// </summary>
        private double lastRecievedTimekeeperPosition;

        #endregion
    }
}
