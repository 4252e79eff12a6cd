/*
 * Connects a web front end to a remote-control session. The class implements the display callbacks
 * the session calls with host graphics, cursor and text-mode data. It draws that data onto one
 * shared renderer surface and records per-client change lists, so each viewer can pull its own
 * encoded images through GetEncodedUpdates. Viewer input (keys, mouse, clipboard, playback
 * controls) flows the other way and is forwarded to the session only when the connection state, a
 * registered client id and, where needed, input control allow it. StateSync guards the connection
 * state machine and ScreenUpdatesSync guards screen, cursor and client data. Initialize configures
 * process-wide logging, configuration and transports, and each instance then runs a single-use
 * lifecycle from one Connect call to CleanSession.
 */
using System;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using Proxy.Mono.Utility.PrxConfig;
using Proxy.Mono.Utility.PrxPlatformInfo;
using Proxy.Mono.Utility.SymeVio;
using Proxy.Mono.Utility.PrxCom;
using VisualEffectsFlags = Proxy.Mono.Common.Host.VisualEffectsFlags;
using Proxy.Mono.Transport.Security;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Transport.TransportSSL;
using Proxy.Mono.Transport.TransportTCP;
using Proxy.Mono.Transport.TransportDisk;
using Proxy.Mono.Transport.TransportWebSockets;
using Proxy.Mono.Transport.PrxNetClient.Asf;
using Proxy.Mono.Common.PrxClipboard;

using Proxy.Mono.ClientSDK.PrxRC;
using static Proxy.Mono.ClientSDK.PrxRC.SSP2007Protocol;
using Proxy.Mono.ClientSDK.PrxRC.DOSProtocol;

namespace Proxy.WebApps.ClientSDK.WebRC
{
    /// <summary>
    /// Graphics Display Web Renderer Control
    ///
    /// Used for displaying graphics from host and managing user input to the host.
    ///
    /// </summary>
    public class WebRC : Proxy.Mono.ClientSDK.PrxRC.PrxGraphicsDisplay
    {
        /// <summary>
        /// Initializes each Proxy dll statically.
        /// </summary>
        /// <param name="infoHandler">Provides IPrxPlatformInformation instance. Platform can override the default implementation if need be.</param>
        /// <param name="logConfig">Handles Logging</param>
        /// <param name="workstationId">The workstation Id.</param>
        /// <description>This allows reinitialization. Without any platform changes it will just reinit with the same information on each call.</description>
        public static void Initialize(IPrxPlatformInfoHandler infoHandler, LogConfig logConfig, Guid workstationId)
        {
            // Set the config handler to the web one - this provides default configuration values.
            Proxy.Mono.Utility.PrxConfig.Global.Handler = new WebRCConfig();
            // Set the Platform Information handler - each platform may need a different implementation of IPrxPlatformInformation.
            Proxy.Mono.Utility.PrxPlatformInfo.Global.Handler = infoHandler;
            // setting WorkstationId in client id config. Host will use it to notify disk recording.
            WorkstationConfig.Instance.WorkstationId = workstationId;
            // Configure the log level.
            LogManager.LogLevel = logConfig.level;
            // Turn on Debug flags.
            LogManager.DebugFlags = logConfig.flags;
            // Configure the log module prefixes.
            LogManager.AddModule("WebRC");
            // Each name registered here becomes a log prefix. Together with the WebRC entry above,
            // the list gives the remote-control, network client, security and transport layers
            // their own prefixes.
            LogManager.AddModule("PrxRC");
            LogManager.AddModule("PrxNetClient");
            LogManager.AddModule("PrxNetSecurity");
            LogManager.AddModule("PrxSecCertificates");
            LogManager.AddModule("PrxSecSSL");
            LogManager.AddModule("PrxTransportDisk");
            LogManager.AddModule("PrxTransportTCP");
            LogManager.AddModule("PrxTransportWebSockets");
            // Create and initalize the log.
            ISymeVio plog = logConfig.logger;
            // A logger supplied in LogConfig is used when present; otherwise a FileLogger becomes
            // the sink. The assignment below runs on every call, so reinitializing with a
            // different logger replaces the previous sink.
            if(plog == null)
            {
                plog = new FileLogger();
            }
            LogManager.SymeVio = plog;
            // All five transport and TLS initializers run on every Initialize call, so
            // reinitialization repeats them with the same arguments.
            TransportWebSockets.Initialize();
            TransportTCP.Initialize();
            TransportDiskReader.Initialize();
            TransportSSL.Initialize();
            TlsUpgradeProvider.Initialize();
            // Initialize Crypto First
            ClientApplication.CryptoV6Factory = new CryptoV6Factory(new DiffieHellmanFactoryImpl());
            // Initialize Interoperability Id
            ClientApplication.InteroperabilityIds = new ushort[] { 99 };
        }

        #region Events

        /// <summary>
        /// Every event below is raised after the lock guarding the related state has been released,
        /// so a handler can call back into this instance.
        /// </summary>
        public event EventHandler<EventErrorArgs> ConnectionError;
        public event EventHandler<EventErrorArgs> GeneralFailureError;
        public event EventHandler<EventErrorArgs> Disconnected;
        public event EventHandler ConnectSucceeded;
        /// <summary>
        /// Carries a snapshot built under ScreenUpdatesSync. While rendering is disabled the change
        /// is held back and sent once by EnableRender.
        /// </summary>
        public event EventHandler<ScreenParams> ScreenParametersChanged;
        /// <summary>
        /// Carries no data. A viewer reacts by calling GetEncodedUpdates with its client id to
        /// fetch what changed.
        /// </summary>
        public event EventHandler ImageUpdatesAvailable;
        public event EventHandler MoveCursorEvent;
        /// <summary>
        /// Carries only the shape id. The shape data is fetched with GetCursorShape, which looks
        /// the id up in CursorCache.
        /// </summary>
        public event EventHandler<int> CursorShapeEvent;
        /// <summary>
        /// The argument is the session's current HasInputControl value, read when the session
        /// reports the change.
        /// </summary>
        public event EventHandler<bool> InputControlChanged;
        /// <summary>
        /// True only while the clipboard channel is connected and input control is held. A
        /// clipboard disconnect reports false, but only while the main connection is still
        /// operational.
        /// </summary>
        public event EventHandler<bool> ClipboardStateChanged;
        public event EventHandler ClipboardOperationFinished;
        public event EventHandler<string> ClipboardGotString;
        public event EventHandler<bool> ManagedVisualEffectsChanged;
        public event EventHandler<bool> SuppressHostConsoleInputChanged;
        public event EventHandler<PlaybackState> PlaybackStateChanged;
        /// <summary>
        /// Raised just before PlaybackStateChanged whenever playback enters Playing from another
        /// state. The uint session length is passed as a double.
        /// </summary>
        public event EventHandler<double> PlaybackSessionLength;
        public event EventHandler<double> PlaybackProgress;
        public event EventHandler SeekComplete;

        #endregion

        #region Constructors and Destructor

        /// <summary>
        /// Constructs a new WebRC
        /// </summary>
        /// <param name="programName">The Product name, version etc.</param>
        /// <param name="enduserClientAddr">See ClientApplication.EnduserClientAddr. Optional</param>
        /// <param name="appSpecificProcessId">See ClientApplication.AppSpecificProcessId. Optional</param>
        public WebRC(string programName, string enduserClientAddr, Guid? appSpecificProcessId = null)
        {
            // The constructor only prepares local state. No network activity starts until one of
            // the Connect methods is called.
            this.ProgramName = programName;
            this.EnduserClientAddr = enduserClientAddr;
            // A missing process id is stored as Guid.Empty, so after construction
            // AppSpecificProcessId is never null even though the property type is nullable.
            // SetupSession passes this value to both the session and the clipboard server.
            this.AppSpecificProcessId = appSpecificProcessId ?? Guid.Empty;

            // NotConnected is the only state the Connect methods accept, and no code path returns
            // to it. A fresh instance can therefore connect exactly once.
            State = ConnectionState.NotConnected;

            // These stay empty until the host reports a graphics or text mode. GetScreenParams
            // returns ScreenParams.Empty until ScreenRegion is first set.
            ScreenSize = Size.Empty;
            ScreenRectangle = Rectangle.Empty;

            // Keyed by the host's shape id. DefineCursor fills or overwrites entries, and
            // SetCurrentCursor only selects among them.
            CursorCache = new Dictionary<int, CursorCacheEntry>();

            RenderingDisabled = false;
            RememberToSendScreenParams = false;

            // The surface holds the master copy of the host screen. Every drawing callback writes
            // to it, and EncodeBitmap reads from it at encode time.
            RendererSurface = new AggregatedWebRendererSurface();

            // Used by GetEncodedDiffs so GetRegionScans returns rectangles in screen coordinates
            // without any transform.
            IdentityMatrix = new Matrix();
            IdentityMatrix.Reset();

            ClipboardService = new ClipboardServicesForWindows();

            ClipboardServer.Instance.Init();
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Connects to a host through an Entitlement Gateway.
        /// </summary>
        /// <param name="protocol">Protocol to use to connect, Default: cAHs</param>
        /// <param name="gateway">Gateway URL/IP</param>
        /// <param name="port">Gateway port</param>
        /// <param name="hostKey">Entitlement key identifying the host</param>
        /// <param name="username">Username to use to connect</param>
        /// <param name="password">Password to use to connect</param>
        /// <param name="allowUntrustedCertificate">True if untrusted certificates should be allowed</param>
        public void ConnectToHostViaGateway(string protocol, string gateway, int port, string hostKey, string username, string password, bool allowUntrustedCertificate, bool? viewonly, string sdkRuntimeLicensekey, string displayName)
        {
            // The state test and the move to Connecting share one lock, so of two concurrent
            // connect calls only one can pass; the other throws InvalidOperationException.
            lock (StateSync)
            {
                if (State != ConnectionState.NotConnected)
                {
                    throw new InvalidOperationException("WebRC's instance cannot be reused.");
                }
                State = ConnectionState.Connecting;
            }

            Log.WriteInfo("ConnectToHostViaGateway(Protocol: {0}, Gateway: {1}, Port: {2}, HostKey: {3}, Username: {4}, AllowUntrustedCertificate: {5})", protocol, gateway, port, hostKey, username, allowUntrustedCertificate);
            // Saved because the clipboard channel is opened later, in SessionConnectSucceeded,
            // with the same protocol, gateway, port, host key and credentials, including the
            // password.
            CurrentConnectionParams = new ConnectionParams(protocol, gateway, port, hostKey, username, password, allowUntrustedCertificate);
            IsPlayback = false;
            HostKey = hostKey;
            ViewOnly = viewonly ?? false; // no information from Host if it is recording session or live, set it to false by default.
            // SetupSession must run before the lines below, because it creates the RCSession and
            // ClipboardMsgServer objects they configure.
            SetupSession(allowUntrustedCertificate, displayName);
            RCSession.ViewOnly = true;
            // These four subscriptions belong to live sessions only. CleanSession removes them
            // when IsPlayback is false, which is why IsPlayback is set above before subscribing.
            RCSession.InputControlChanged += SessionInputControlChanged;
            RCSession.ManagedVisualEffectsChanged += SessionManagedVisualEffectsChanged;
            RCSession.SuppressHostConsoleInputChanged += SessionSuppressHostConsoleInputChanged;
            RCSession.HostMessage += SessionHostMessage;
            // This is the same combined flag set that SetManageVisualEffects requests when manage
            // is true.
            RCSession.InitialVisualEffects = VisualEffectsFlags.veWallPaper | VisualEffectsFlags.veWindowEffects |
                VisualEffectsFlags.veWindowEffects |
                VisualEffectsFlags.veFontSmoothing |
                VisualEffectsFlags.veFontSmoothing |
                VisualEffectsFlags.veWindowEffects |
                VisualEffectsFlags.veMouseEffects |
                VisualEffectsFlags.veScreenSaver;

            // With a license key, a non-zero interoperability id is applied as an override on both
            // the session and the clipboard server, so both use the same id. A zero result is only
            // logged, and the connection continues without an override.
            if (!string.IsNullOrEmpty(sdkRuntimeLicensekey))
            {
                NativeWebRendererUtilsInterface webRendererUtils = new NativeWebRendererUtilsInterface();
                int proxyInteroperabilityId = webRendererUtils.LicenseEvaluateInteroperability(sdkRuntimeLicensekey);

                if (proxyInteroperabilityId != 0)
                {
                    // The int result is narrowed to ushort to fit the array type used for
                    // interoperability ids, matching ClientApplication.InteroperabilityIds set in
                    // Initialize.
                    ushort[] iidArray = new ushort[] { (ushort)proxyInteroperabilityId };
                    RCSession.OverriddenInteroperabilityIds = iidArray;
                    ClipboardMsgServer.OverriddenInteroperabilityIds = iidArray; //make them consistent
                }
                else
                {
                    Log.WriteError("ConnectToHostViaGateway Error getting Interoperability ID from License key");
                }
            }

            // The connection starts only after every handler above has been attached, so the
            // handlers are in place before the session begins reporting.
            RCSession.ConnectToHostViaGateway(protocol, gateway, port, hostKey, username, password);
        }

        /// <summary>
        /// Connects to a live recording proxy session through an Entitlement Gateway.
        /// </summary>
        /// <param name="protocol">Protocol to use to connect, Default: cAHs</param>
        /// <param name="gateway">Gateway URL/IP</param>
        /// <param name="port">Gateway port</param>
        /// <param name="sessionKey">Entitlement key identifying the host</param>
        /// <param name="username">Username to use to connect</param>
        /// <param name="password">Password to use to connect</param>
        /// <param name="allowUntrustedCertificate">True if untrusted certificates should be allowed</param>
        public void ConnectToRecordingSessionViaGateway(string protocol, string gateway, int port, string sessionKey, string username, string password, bool allowUntrustedCertificate, string sdkRuntimeLicensekey, string displayName)
        {
            // Same single-use guard as ConnectToHostViaGateway: only an instance still in
            // NotConnected may proceed.
            lock (StateSync)
            {
                if (State != ConnectionState.NotConnected)
                {
                    throw new InvalidOperationException("WebRC's instance cannot be reused.");
                }
                State = ConnectionState.Connecting;
            }

            Log.WriteInfo("ConnectToRecordingSessionViaGateway(Protocol: {0}, Gateway: {1}, Port: {2}, SessionKey: {3}, Username: {4}, AllowUntrustedCertificate: {5})", protocol, gateway, port, sessionKey, username, allowUntrustedCertificate);
            // IsPlayback must be true before the subscriptions below, so CleanSession later
            // removes the playback handlers rather than the live-session ones.
            IsPlayback = true;
            // The session key identifies the recording and HostKey is left unset.
            // CurrentConnectionParams is not filled either; SessionConnectSucceeded reads it only
            // when IsPlayback is false.
            SessionKey = sessionKey;
            SetupSession(allowUntrustedCertificate, displayName);
            // Playback sessions receive state, progress and seek-completion callbacks instead of
            // the input-control and visual-effects callbacks of a live session.
            RCSession.PlaybackStateChanged += SessionPlaybackStateChanged;
            RCSession.PlaybackProgress += SessionPlaybackProgress;
            RCSession.SeekComplete += SessionSeekComplete;

            // Only the session receives the interoperability override here. The clipboard server
            // is never connected in playback mode, so its ids are left alone.
            if (!string.IsNullOrEmpty(sdkRuntimeLicensekey))
            {
                NativeWebRendererUtilsInterface webRendererUtils = new NativeWebRendererUtilsInterface();
                int proxyInteroperabilityId = webRendererUtils.LicenseEvaluateInteroperability(sdkRuntimeLicensekey);

                if (proxyInteroperabilityId != 0)
                {
                    ushort[] iidArray = new ushort[] { (ushort)proxyInteroperabilityId };
                    RCSession.OverriddenInteroperabilityIds = iidArray;
                }
                else
                {
                    Log.WriteError("ConnectToHostViaGateway Error getting Interoperability ID from License key");
                }
            }


            // Started after all playback handlers are attached, just as in the live-session
            // method.
            RCSession.ConnectToRecordingSessionViaGateway(protocol, gateway, port, sessionKey, username, password);
        }

        /// <summary>
        /// Connects to a recording proxy session on disk.
        /// </summary>
        /// <param name="recordingSessionPath">Path of the recording session</param>
        public void ConnectToRecordingSessionOnDisk(string recordingSessionPath)
        {
            // Same single-use guard as the gateway connect methods.
            lock (StateSync)
            {
                if (State != ConnectionState.NotConnected)
                {
                    throw new InvalidOperationException("WebRC's instance cannot be reused.");
                }
                State = ConnectionState.Connecting;
            }

            Log.WriteInfo("ConnectToRecordingSessionOnDisk(Path: {0})", recordingSessionPath);
            IsPlayback = true;
            // The file path is stored as SessionKey, the same slot the gateway recording method
            // uses for its session key.
            SessionKey = recordingSessionPath;
            // Untrusted certificates are allowed and no display name is passed for a disk source.
            SetupSession(true, null);
            RCSession.PlaybackStateChanged += SessionPlaybackStateChanged;
            RCSession.PlaybackProgress += SessionPlaybackProgress;
            RCSession.SeekComplete += SessionSeekComplete;
            // Started after the playback handlers are attached, in the same order as
            // ConnectToRecordingSessionViaGateway.
            RCSession.ConnectToRecordingSessionOnDisk(recordingSessionPath);
        }

        /// <summary>
        /// Builds a new RemoteControlApplication and ClipboardMessageServer and attaches the
        /// handlers shared by every connection mode; each Connect method attaches its own
        /// mode-specific ones afterwards. Both objects are replaced on each call, and the state
        /// check in every caller limits that to once per instance.
        /// </summary>
        private void SetupSession(bool allowUntrustedCertificate, string displayName = null)
        {
            // Set Up RC
            RCSession = new RemoteControlApplication(new CryptoV6(new DiffieHellmanFactoryImpl()), AppSpecificProcessId);
            // Registers this instance as the session's display; the PrxGraphicsDisplay members
            // region below holds the methods this class provides for that role.
            RCSession.Display = this;
            RCSession.Session.AllowUntrustedCertificate = allowUntrustedCertificate;
            RCSession.ProgramName = ProgramName;
            RCSession.DisplayName = displayName;
            RCSession.EnduserClientAddr = EnduserClientAddr;
            RCSession.ConnectSucceeded += SessionConnectSucceeded;
            RCSession.ConnectFailed += SessionConnectionError;
            RCSession.Disconnected += SessionDisconnected;
            RCSession.GeneralFailureError += SessionGeneralFailureError;
            RCSession.ConnectionProgress += SessionConnectionProgress;
            RCSession.HostVersionAvailable += SessionHostVersionAvailable;

            // AutoStart and AutoShareClipboard are turned off. The clipboard channel is connected
            // explicitly in SessionConnectSucceeded, and EnableClipboard is switched with input
            // control.
            ClipboardMsgServer = new ClipboardMessageServer(AppSpecificProcessId);
            ClipboardMsgServer.AutoStart = false;
            ClipboardMsgServer.AutoShareClipboard = false;
            // Only connect success and disconnect are observed. They maintain
            // HasClipboardConnection and ConnectingClipboard, which the clipboard methods test
            // before any transfer.
            ClipboardMsgServer.ConnectSucceeded += ClipboardMsgServerConnectSucceeded;
            ClipboardMsgServer.Disconnected += ClipboardMsgServerDisconnected;
            ClipboardMsgServer.AllowUntrustedCertificate = allowUntrustedCertificate;
            ClipboardMsgServer.ProgramName = ProgramName;
            ClipboardMsgServer.DisplayName = displayName;
            ClipboardMsgServer.EnduserClientAddr = EnduserClientAddr;
        }

        /// <summary>
        /// Detaches every handler that SetupSession and the calling Connect method attached, drops
        /// the session and clipboard server, and disposes the renderer surface. Once RCSession is
        /// null the check returns at once, so a second call, for example a disconnect following a
        /// connect error, does nothing.
        /// </summary>
        private void CleanSession()
        {
            if (RCSession == null)
            {
                return;
            }
            RCSession.ConnectSucceeded -= SessionConnectSucceeded;
            RCSession.ConnectFailed -= SessionConnectionError;
            RCSession.Disconnected -= SessionDisconnected;
            RCSession.GeneralFailureError -= SessionGeneralFailureError;
            RCSession.ConnectionProgress -= SessionConnectionProgress;
            RCSession.HostVersionAvailable -= SessionHostVersionAvailable;
            // IsPlayback picks which mode-specific set to remove, mirroring the subscriptions made
            // in the Connect methods.
            if (!IsPlayback)
            {
                RCSession.InputControlChanged -= SessionInputControlChanged;
                RCSession.ManagedVisualEffectsChanged -= SessionManagedVisualEffectsChanged;
                RCSession.SuppressHostConsoleInputChanged -= SessionSuppressHostConsoleInputChanged;
                RCSession.HostMessage -= SessionHostMessage;
            }
            else
            {
                RCSession.PlaybackStateChanged -= SessionPlaybackStateChanged;
                RCSession.PlaybackProgress -= SessionPlaybackProgress;
                RCSession.SeekComplete -= SessionSeekComplete;
            }
            RCSession = null;

            // SetupSession creates ClipboardMsgServer together with RCSession, so once the check
            // above passes both are present.
            ClipboardMsgServer.ConnectSucceeded -= ClipboardMsgServerConnectSucceeded;
            ClipboardMsgServer.Disconnected -= ClipboardMsgServerDisconnected;
            ClipboardMsgServer = null;

            // Every caller of CleanSession has first left Connecting, WaitForPermission and
            // Connected. From then on, the public methods that test OperationalState no longer
            // reach the surface.
            RendererSurface.Dispose();
            RendererSurface = null;
        }

        /// <summary>
        /// Closes the WebRC.  This calls RemoteControlApplication's close() and SocketTransport's Disconnect().
        /// </summary>
        public void Close()
        {
            // Close works in two ways. While the connection is operational it only moves to
            // Disconnecting and asks the clipboard server and session to disconnect; CleanSession
            // is not called on that path and runs from SessionDisconnected or
            // SessionConnectionError. In any other state it cleans up at once.
            bool doRemove = false;
            lock (StateSync)
            {
                if (State == ConnectionState.Connecting ||
                    State == ConnectionState.WaitForPermission ||
                    State == ConnectionState.Connected)
                {
                    State = ConnectionState.Disconnecting;
                    doRemove = true;
                }
            }
            if (doRemove)
            {
                if (ClipboardMsgServer != null)
                {
                    // ConnectSucceeded is unhooked first, so a connect that completes during the
                    // close no longer reaches SessionConnectSucceeded and cannot start the
                    // clipboard channel.
                    ClipboardMsgServer.ConnectSucceeded -= ClipboardMsgServerConnectSucceeded;
                    ClipboardMsgServer.Disconnect();
                }

                if (RCSession != null)
                {
                    RCSession.ConnectSucceeded -= SessionConnectSucceeded;
                    RCSession.Close(false);
                }
            }
            else
            {
                // Covers NotConnected, ConnectError, Disconnecting and Disconnected. A second
                // Close during Disconnecting also lands here and cleans up immediately; a repeat
                // after cleanup returns at once inside CleanSession.
                CleanSession();
            }
        }

        /// <summary>
        /// Returns the Current Screen Params
        /// Dimensions and Regions
        /// </summary>
        /// <returns>Screen Params</returns>
        public ScreenParams GetScreenParams()
        {
            // The snapshot is built under the lock. The ScreenParams constructor clones the
            // region, so a later SetDesktopClipRegion does not alter a region already handed out.
            lock (ScreenUpdatesSync)
            {
                // Before the first layout there is no region yet.
                if (ScreenRegion == null)
                {
                    return ScreenParams.Empty;
                }
                return new ScreenParams(ScreenSize, ScreenRegion, ScreenRectangle, Monitors);
            }
        }

        /// <summary>
        /// Creates a new updates instance used for tracking changes in the screen.
        /// </summary>
        /// <returns>The id of the new instance.</returns>
        public int CreateNewUpdatesInstance()
        {
            // Ids come from a counter that starts at 0 and only grows, so removed ids are never
            // reused. For example, after ids 0, 1 and 2, removing 1 still makes the next id 3.
            int myClientStateId = -1;
            lock (ScreenUpdatesSync)
            {
                // Unlike most methods here, which return silently, this one throws
                // WebRCDisconnectedException when the connection is not operational.
                if (!OperationalState)
                {
                    throw new WebRCDisconnectedException("WebRC's instance is disconnected.");
                }

                myClientStateId = NextClientStateId++;
                // Each viewer gets its own ClientState. The drawing callbacks feed it changes
                // under this same lock, and GetEncodedUpdates drains them.
                ClientStateMap.Add(myClientStateId, new ClientState(myClientStateId));
            }
            return myClientStateId;
        }

        /// <summary>
        /// Removes an updates instance.
        /// </summary>
        /// <param name="clientId">The id of the updates instance to remove.</param>
        public void RemoveUpdatesInstance(int clientId)
        {
            lock (ScreenUpdatesSync)
            {
                // Unknown ids are ignored, so removing the same id twice has no effect.
                if (ClientStateMap.ContainsKey(clientId))
                {
                    ClientStateMap.Remove(clientId);
                }
            }
        }

        /// <summary>
        /// Request a Key Frame on the next call to GetEncodedUpdates
        /// for the specified clientid
        /// </summary>
        /// <param name="clientId">ID of the client making the request</param>
        public void RequestKeyFrame(int clientId)
        {
            lock (ScreenUpdatesSync)
            {
                // Requests made while rendering is disabled are dropped, not queued, so the caller
                // must ask again after rendering resumes.
                if (!OperationalState || RenderingDisabled)
                {
                    return;
                }

                if (ClientStateMap.ContainsKey(clientId))
                {
                    ClientStateMap[clientId].DoRefresh();
                }
            }
        }

        /// <summary>
        /// Set to view a single monitor/region
        /// </summary>
        /// <param name="clientId">Client id of user who's view will be changed</param>
        /// <param name="monitor">Monitor id to view, 0 = show entire desktop</param>
        public void SetView(int clientId, int monitor)
        {
            // Monitor numbers are 1-based indexes into the Monitors list, which is sorted left to
            // right. Zero or any out-of-range value falls back to the whole desktop with an empty
            // rectangle. With three monitors, 2 selects Monitors[1], while 5 becomes 0.
            lock (ScreenUpdatesSync)
            {
                if (!ClientStateMap.ContainsKey(clientId))
                {
                    return;
                }
                Rectangle rect = Rectangle.Empty;
                if (monitor >= 1 && Monitors != null && monitor <= Monitors.Count)
                {
                    rect = Monitors[monitor - 1];
                }
                else
                {
                    monitor = 0;
                }
                ClientStateMap[clientId].SetView(monitor, rect);
            }
        }

        /// <summary>
        /// Gets the encoded updates since the last time this client asked.
        /// </summary>
        /// <param name="clientId">The id of the client requesting updates.</param>
        /// <param name="encoder">The method to use to convert the updates into an image.</param>
        /// <returns>The set of encoded updates.</returns>
        /// <see cref="IImageEncoder"/>
        public EncodedUpdates GetEncodedUpdates(int clientId, IImageEncoder encoder)
        {
            // Encoding runs entirely inside ScreenUpdatesSync, so drawing callbacks wait while a
            // viewer encodes. Null means disconnected, rendering disabled or an unknown client. A
            // non-null result can still carry an empty update list.
            List<byte[]> updates = null;
            bool keyFrame = false;
            int currentMonitor = 0;
            Rectangle viewRectangle = Rectangle.Empty;

            lock (ScreenUpdatesSync)
            {
                if (!OperationalState || RenderingDisabled)
                {
                    return null;
                }

                if (!ClientStateMap.ContainsKey(clientId))
                {
                    return null;
                }

                ClientState client = ClientStateMap[clientId];

                // For a whole-desktop view the reported rectangle is ScreenRectangle and
                // currentMonitor stays 0. Otherwise the client's monitor rectangle and number are
                // reported, and all encoding is clipped to that rectangle.
                viewRectangle = ScreenRectangle;
                if (!client.ShowEntireDesktop)
                {
                    viewRectangle = client.CurrentViewRectangle;
                    currentMonitor = client.CurrentViewMonitor;
                }

                ClientState.ImageDiff diff = client.GetImageDiff();

                // A refresh re-encodes the whole view in tiles and is flagged as a key frame.
                // Otherwise only the changed areas and queued updates since the last call are
                // encoded.
                if (diff.Refresh)
                {
                    // The view is passed both as the area and as the view. EncodeLargeBitmap tiles
                    // from the origin and then offsets every tile by the view's location.
                    updates = EncodeLargeBitmap(viewRectangle, viewRectangle, encoder);
                    keyFrame = true;
                }
                else
                {
                    updates = GetEncodedDiffs(viewRectangle, diff, encoder);
                    keyFrame = false;
                }
            }

            return new EncodedUpdates(updates, keyFrame, currentMonitor, viewRectangle);
        }

        /// <summary>
        /// Builds the update list from two sources in a fixed order: first the accumulated dirty
        /// region, read from the live surface, then the queue of image and move operations recorded
        /// since the last call. Every piece is clipped to the view, and pieces wholly outside it
        /// are skipped.
        /// </summary>
        private List<byte[]> GetEncodedDiffs(Rectangle viewRectangle, ClientState.ImageDiff diff, IImageEncoder encoder)
        {
            List<byte[]> updates = new List<byte[]>();

            if (diff.UpdatedRegion != null)
            {
                RectangleF[] scans = null;
                try
                {
                    // GetRegionScans with the identity matrix splits the region into
                    // non-overlapping rectangles in screen coordinates.
                    scans = diff.UpdatedRegion.GetRegionScans(IdentityMatrix);
                }
                catch (StackOverflowException)
                {
                    // Known issue from Mono implementation
                    scans = new RectangleF[1];
                    // If the scan fails, the whole view is encoded as a single rectangle instead.
                    scans[0] = viewRectangle;
                }

                // Draw each rectangle
                foreach (RectangleF scan in scans)
                {
                    // Scans are floating point. Rounding and then clipping can leave zero width or
                    // height, for example for a scan wholly left of the view, and such rectangles
                    // are skipped.
                    Rectangle scanRectangle = Rectangle.Round(scan);
                    scanRectangle.Intersect(viewRectangle);
                    if (scanRectangle.Width != 0 && scanRectangle.Height != 0)
                    {
                        updates.Add(EncodeBitmap(scanRectangle, viewRectangle, encoder));
                    }
                }

            }

            if (diff.RecentUpdates != null)
            {
                // Dequeue drains the client's queue, so each queued update is encoded at most
                // once.
                while (diff.RecentUpdates.Count != 0)
                {
                    CachedUpdate update = diff.RecentUpdates.Dequeue();
                    if (update.UpdateType == CachedUpdate.CachedUpdateType.IMAGE)
                    {
                        CachedImage updateImage = update as CachedImage;
                        Rectangle intersectRect = Rectangle.Intersect(updateImage.Location, viewRectangle);
                        if (intersectRect.Width != 0 && intersectRect.Height != 0)
                        {
                            // A fully visible image is encoded from the bitmap cached when it was
                            // drawn. A partly visible one is re-read from the surface for the
                            // visible part only: a 100x100 image at (-50,0) in a view at (0,0)
                            // becomes a 50x100 surface read at (0,0).
                            if (intersectRect.Equals(updateImage.Location))
                            {
                                updates.Add(EncodeCachedImage(intersectRect, viewRectangle, updateImage, encoder));
                            }
                            else
                            {
                                updates.Add(EncodeBitmap(intersectRect, viewRectangle, encoder));
                            }
                        }
                    }
                    else if (update.UpdateType == CachedUpdate.CachedUpdateType.MOVERECT)
                    {
                        CachedMoveRect updateMoveRect = update as CachedMoveRect;
                        Rectangle intersectRect = Rectangle.Intersect(updateMoveRect.To, viewRectangle);
                        if (intersectRect.Width != 0 && intersectRect.Height != 0)
                        {
                            // The source rectangle is rebuilt from the From point and the
                            // destination size, the same way MoveRect builds it before drawing.
                            Rectangle fromRectangle = new Rectangle(updateMoveRect.From.X, updateMoveRect.From.Y,
                                updateMoveRect.To.Width, updateMoveRect.To.Height);
                            Rectangle fromIntersectRect = Rectangle.Intersect(fromRectangle, viewRectangle);
                            // The operation is sent as a move only when both source and
                            // destination lie fully inside the view. Otherwise the visible part of
                            // the destination is sent as pixels read from the surface.
                            if (intersectRect.Equals(updateMoveRect.To) && fromIntersectRect.Equals(fromRectangle))
                            {
                                updates.Add(encoder.EncodeMoveRect(updateMoveRect.From, updateMoveRect.To, viewRectangle));
                            }
                            else
                            {
                                updates.Add(EncodeBitmap(intersectRect, viewRectangle, encoder));
                            }
                        }
                    }
                }
            }

            return updates;
        }

        /// <summary>
        /// Encodes a bitmap to a byte array using the specified encoder.
        /// </summary>
        /// <param name="rect">Area of the screen to encode</param>
        /// <param name="viewRectangle">The current view rectangle</param>
        /// <param name="encoder">Encoder producing the data to send back</param>
        public byte[] EncodeBitmap(Rectangle rect, Rectangle viewRectangle, IImageEncoder encoder)
        {
            // Reads the area from the live renderer surface, so the pixels are whatever the
            // surface holds at encode time, which may include drawing done after the change was
            // queued.
            return encoder.EncodeImage(rect, viewRectangle, RendererSurface);
        }

        /// <summary>
        /// Encodes from the CachedImage captured when the image was drawn instead of reading the
        /// surface. GetEncodedDiffs uses it only when the whole image lies inside the view.
        /// </summary>
        public byte[] EncodeCachedImage(Rectangle rect, Rectangle viewRectangle, CachedImage cachedImg, IImageEncoder encoder)
        {
            return encoder.EncodeImage(rect, viewRectangle, cachedImg);
        }

        /// <summary>
        /// Need to handle large rectangles by breaking it up into multiple 
        /// smaller rectangles.
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="viewRectangle"></param>
        /// <param name="encoder"></param>
        /// <returns></returns>
        public List<byte[]> EncodeLargeBitmap(Rectangle rect, Rectangle viewRectangle, IImageEncoder encoder)
        {
            List<byte[]> encUpdates = new List<byte[]>();
            // Tiles are 400x300. These remainders decide whether the leftover column and row
            // become tiles of their own or are merged into the previous tile.
            int remainingWidth = rect.Width % 400;
            int remainingHeight = rect.Height % 300;
            // A leftover strip narrower than 130 pixels is absorbed into the last column, and one
            // shorter than 100 pixels into the last row. Despite its name, isLastColLarge is the
            // row-side flag.
            bool isLastRectSmall = remainingWidth < 130;
            bool isLastColLarge = (remainingHeight < 100);
            // For a 1000x700 view, the remainders are 200 and 100, and neither is absorbed. That
            // gives 3 columns and 3 rows, with the last column 200 wide and the last row 100 tall:
            // nine tiles.
            int maxCols = (rect.Width / 400) +
                         ((remainingWidth > 0 && (!isLastRectSmall)) ? 1 : 0);
            int maxRows = (rect.Height / 300) +
                          ((remainingHeight > 0 && (!isLastColLarge)) ? 1 : 0);
            for (int i = 0; i < maxRows; i++)
            {
                for (int j = 0; j < maxCols; j++)
                {
                    int r = j * 400;
                    int b = i * 300;
                    // With an absorbed remainder, the last tile grows instead. For a width of 850,
                    // the remainder 50 gives 2 columns, and the second runs from 400 to 850, 450
                    // pixels wide.
                    int right = ((j == maxCols - 1) && isLastRectSmall) ? r + 400 + remainingWidth : r + 400;
                    int bottom = ((i == maxRows - 1) && isLastColLarge) ? b + 300 + remainingHeight : b + 300;
                    // Clamping trims the last tile of a non-absorbed remainder. For a width of
                    // 1000, the third column's 800–1200 becomes 800–1000.
                    right = Math.Min(right, rect.Width);
                    bottom = Math.Min(bottom, rect.Height);
                    Rectangle imageRectangle = Rectangle.FromLTRB(r, b, right, bottom);
                    // Tiles are computed relative to (0,0) and then shifted onto the view. For a
                    // view at (1920,0), the first tile starts at (1920,0).
                    imageRectangle.Offset(viewRectangle.Location);
                    encUpdates.Add(EncodeBitmap(imageRectangle, viewRectangle, encoder));
                }
            }
            return encUpdates;
        }

        /// <summary>
        /// Returns the current Cursor Position, if one has been set.
        /// </summary>
        /// <param name="clientId">ID of the client making the request</param>
        public CursorPos? GetCursorPosition(int clientId)
        {
            // The position is stored in desktop coordinates. For a single-monitor view it is
            // shifted into view coordinates: the cursor at (2000,300) with a view at (1920,0)
            // becomes (80,300). The result is not clipped, so it may lie outside the view.
            lock (ScreenUpdatesSync)
            {
                if (!OperationalState || RenderingDisabled)
                {
                    return null;
                }

                if (!ClientStateMap.ContainsKey(clientId))
                {
                    return null;
                }

                if (CurrentCursorPos == null)
                {
                    return null;
                }

                ClientState client = ClientStateMap[clientId];
                if (client.ShowEntireDesktop)
                {
                    return CurrentCursorPos;
                }
                else
                {
                    return new CursorPos(
                        CurrentCursorPos.Value.X - client.CurrentViewRectangle.Left,
                        CurrentCursorPos.Value.Y - client.CurrentViewRectangle.Top,
                        CurrentCursorPos.Value.FlagSameAsMaster
                        );
                }
            }
        }

        /// <summary>
        /// Returns the current Cursor Shape currently in use.
        /// </summary>
        /// <param name="clientId">ID of the client making the request</param>
        public CursorCacheEntry GetCursorShape(int clientId)
        {
            // Returns null both when no shape has been selected and when SetCurrentCursor named an
            // id that DefineCursor has not supplied yet.
            lock (ScreenUpdatesSync)
            {
                if (!OperationalState || RenderingDisabled)
                {
                    return null;
                }

                if (!ClientStateMap.ContainsKey(clientId))
                {
                    return null;
                }

                if (CurrentCursorShape == null)
                {
                    return null;
                }

                if (!CursorCache.ContainsKey(CurrentCursorShape.Value))
                {
                    return null;
                }

                return CursorCache[CurrentCursorShape.Value];
            }

        }

        /// <summary>
        /// The session flag is read live on each call, and the RCSession check returns false when
        /// no session object is present.
        /// </summary>
        public bool HasInputControl(int clientId)
        {
            lock (ScreenUpdatesSync)
            {
                if (!OperationalState)
                {
                    return false;
                }

                if (!ClientStateMap.ContainsKey(clientId))
                {
                    return false;
                }

                if (RCSession == null)
                {
                    return false;
                }

                return RCSession.HasInputControl;
            }
        }

        /// <summary>
        /// The clipboard requires both input control and a connected clipboard channel. The channel
        /// is only opened for live sessions, so playback always reports false.
        /// </summary>
        public bool HasClipboard(int clientId)
        {
            lock (ScreenUpdatesSync)
            {
                if (!OperationalState)
                {
                    return false;
                }

                if (!ClientStateMap.ContainsKey(clientId))
                {
                    return false;
                }

                if (RCSession == null)
                {
                    return false;
                }

                return RCSession.HasInputControl && HasClipboardConnection;
            }
        }

        /// <summary>
        /// Only the holder of input control may change visual effects, and the request is sent
        /// after the lock is released. When manage is true the flag set used as the live session's
        /// initial value is requested; when false, veNone is sent.
        /// </summary>
        public void SetManageVisualEffects(bool manage)
        {
            lock (ScreenUpdatesSync)
            {
                if (!OperationalState)
                {
                    return;
                }

                if (!RCSession.HasInputControl)
                {
                    return;
                }
            }
            RCSession.RequestDisableVisualEffects(
                manage ? VisualEffectsFlags.veWallPaper | VisualEffectsFlags.veWindowEffects |
                VisualEffectsFlags.veWindowEffects |
                VisualEffectsFlags.veFontSmoothing |
                VisualEffectsFlags.veFontSmoothing |
                VisualEffectsFlags.veWindowEffects |
                VisualEffectsFlags.veMouseEffects |
                VisualEffectsFlags.veScreenSaver: VisualEffectsFlags.veNone,
                true);
        }

        /// <summary>
        /// Same gating as SetManageVisualEffects: operational and holding input control. The
        /// request goes out after the lock is released.
        /// </summary>
        public void RequestSuppressHostConsoleInput(bool suppress)
        {
            lock (ScreenUpdatesSync)
            {
                if (!OperationalState)
                {
                    return;
                }

                if (!RCSession.HasInputControl)
                {
                    return;
                }
            }
            RCSession.RequestSuppressHostConsoleInput(suppress);
        }

        /// <summary>
        /// Already holding input control makes the call a no-op. Unconditional is forwarded to the
        /// session as given.
        /// </summary>
        public void TakeInputControl(int clientId, bool Unconditional)
        {
            lock (ScreenUpdatesSync)
            {
                if (!OperationalState)
                {
                    return;
                }

                if (!ClientStateMap.ContainsKey(clientId))
                {
                    return;
                }

                if (RCSession.HasInputControl)
                {
                    return;
                }
            }
            RCSession.TakeInputControl(Unconditional);
        }

        /// <summary>
        /// Releasing without holding control is a no-op. The session call happens after the lock is
        /// released.
        /// </summary>
        public void ReleaseInputControl(int clientId)
        {
            lock (ScreenUpdatesSync)
            {
                if (!OperationalState)
                {
                    return;
                }

                if (!ClientStateMap.ContainsKey(clientId))
                {
                    return;
                }

                if (!RCSession.HasInputControl)
                {
                    return;
                }
            }
            RCSession.ReleaseInputControl();
        }

        /// <summary>
        /// The checks run under the lock, but the await runs outside it, so a slow clipboard round
        /// trip does not block screen updates. The result arrives through events, not through the
        /// returned Task. When any check fails, the Task completes without raising either event.
        /// </summary>
        public async Task GetClipboardString(int clientId)
        {
            lock (ScreenUpdatesSync)
            {
                if (!OperationalState)
                {
                    return;
                }

                if (!ClientStateMap.ContainsKey(clientId))
                {
                    return;
                }

                if (!RCSession.HasInputControl || !HasClipboardConnection)
                {
                    return;
                }
            }

            await ClipboardMsgServer.GetClipboard(ClipboardService);
            // A null clipboard yields an empty string; otherwise every line ending becomes \n.
            // ClipboardOperationFinished is raised before ClipboardGotString.
            string clipString = (ClipboardService.CurrentContentString == null) ? "" : FormatMacLineEndings(ClipboardService.CurrentContentString);
            ClipboardOperationFinished?.Invoke(this, EventArgs.Empty);
            ClipboardGotString?.Invoke(this, clipString);
        }

        /// <summary>
        /// clipboardString must not be null, since Replace is called on it. The same gating as
        /// GetClipboardString applies, and ClipboardOperationFinished is raised only after
        /// PutClipboard completes.
        /// </summary>
        public async Task SendClipboardString(int clientId, string clipboardString)
        {
            lock (ScreenUpdatesSync)
            {
                if (!OperationalState)
                {
                    return;
                }

                if (!ClientStateMap.ContainsKey(clientId))
                {
                    return;
                }

                if (!RCSession.HasInputControl || !HasClipboardConnection)
                {
                    return;
                }
            }

            // Every ending first becomes \n and each \n then becomes \r\n, so "a\rb\nc\r\n" is
            // sent as "a\r\nb\r\nc\r\n".
            clipboardString = FormatWindowsLineEndings(FormatMacLineEndings(clipboardString));
            // The text is placed in the local clipboard service first, and PutClipboard then sends
            // that service's content over the clipboard channel.
            ClipboardService.SendClipboardString(clipboardString);
            await ClipboardMsgServer.PutClipboard(ClipboardService);
            ClipboardOperationFinished?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Order matters: \r\n is replaced before a lone \r, otherwise "\r\n" would become two line
        /// feeds. A "\n\r" pair also collapses to a single \n.
        /// </summary>
        private string FormatMacLineEndings(string str)
        {
            return str.Replace("\r\n", "\n").Replace("\n\r", "\n").Replace("\r", "\n");
        }

        /// <summary>
        /// Normalizing first keeps an existing \r\n from turning into \r\r\n.
        /// </summary>
        private string FormatWindowsLineEndings(string str)
        {
            return FormatMacLineEndings(str).Replace("\n", "\r\n");
        }

        /// <summary>
        /// Raise a Key Pressed/Released Event
        /// </summary>
        /// <param name="clientId">ID of the client making the request</param>
        /// <param name="etype">Up or Down</param>
        /// <param name="keyCode">Keycode to raise</param>
        public void OnKeyboardEvent(int clientId, KeyboardEventType etype, byte keyCode, ushort scanCode)
        {
            // Dropped silently unless the connection is operational, the client is registered and
            // input control is held. The checks run under the lock and the key is sent after it.
            lock (ScreenUpdatesSync)
            {
                if (!OperationalState)
                {
                    return;
                }

                if (!ClientStateMap.ContainsKey(clientId))
                {
                    return;
                }

                if (!RCSession.HasInputControl)
                {
                    return;
                }
            }

            // Both the key code and the scan code go to the session, with 0 as the middle
            // argument. Event types other than Down and Up send nothing.
            if (etype == KeyboardEventType.Down)
            {
                RCSession.Outbound.OnKeyDown(keyCode, 0, scanCode);
            }
            else if (etype == KeyboardEventType.Up)
            {
                RCSession.Outbound.OnKeyUp(keyCode, 0, scanCode);
            }
        }


        /// <summary>
        /// Raise a Mouse Move/Button Event
        /// </summary>
        /// <param name="clientId">ID of the client making the request</param>
        /// <param name="etype">Moved, Button Down, Button Up, Double-Click, Wheel Click</param>
        /// <param name="ebutton">Left, Right, Middle - for Button Click Events Only</param>
        /// <param name="x">X coordinate</param>
        /// <param name="y">Y coordinate</param>
        public void OnMouseEvent(int clientId, MouseEventType etype, MouseButton ebutton, int x, int y, int delta, int flags)
        {
            // Same gating as OnKeyboardEvent. The view offset is read under the lock, and the
            // event is sent after the lock is released.
            lock (ScreenUpdatesSync)
            {
                if (!OperationalState)
                {
                    return;
                }

                if (!ClientStateMap.ContainsKey(clientId))
                {
                    return;
                }

                if (!RCSession.HasInputControl)
                {
                    return;
                }
                ClientState client = ClientStateMap[clientId];
                // Viewer coordinates are relative to the view, so for a single-monitor view they
                // are shifted back into desktop coordinates. (80,300) in a view at (1920,0)
                // becomes (2000,300), the reverse of GetCursorPosition.
                if (!client.ShowEntireDesktop)
                {
                    x = x + client.CurrentViewRectangle.Left;
                    y = y + client.CurrentViewRectangle.Top;
                }
            }

            // flags is cast directly to MouseKeyState, so the caller must supply that enum's bit
            // values. For Down, Up and DblClick, MouseButton.None or an unlisted button sends
            // nothing. Move and Wheel ignore ebutton, and only Wheel uses delta.
            switch (etype)
            {
                case MouseEventType.Move:
                    RCSession.Outbound.OnMouseMove((MouseKeyState)flags, new Proxy.Mono.ClientSDK.PrxRC.Point(x, y));
                    break;
                case MouseEventType.Down:
                    switch (ebutton)
                    {
                        case MouseButton.Left:
                            RCSession.Outbound.OnLButtonDown((MouseKeyState)flags, new Proxy.Mono.ClientSDK.PrxRC.Point(x, y));
                            break;
                        case MouseButton.Right:
                            RCSession.Outbound.OnRButtonDown((MouseKeyState)flags, new Proxy.Mono.ClientSDK.PrxRC.Point(x, y));
                            break;
                        case MouseButton.Middle:
                            RCSession.Outbound.OnMButtonDown((MouseKeyState)flags, new Proxy.Mono.ClientSDK.PrxRC.Point(x, y));
                            break;
                    }
                    break;
                case MouseEventType.Up:
                    switch (ebutton)
                    {
                        case MouseButton.Left:
                            RCSession.Outbound.OnLButtonUp((MouseKeyState)flags, new Proxy.Mono.ClientSDK.PrxRC.Point(x, y));
                            break;
                        case MouseButton.Right:
                            RCSession.Outbound.OnRButtonUp((MouseKeyState)flags, new Proxy.Mono.ClientSDK.PrxRC.Point(x, y));
                            break;
                        case MouseButton.Middle:
                            RCSession.Outbound.OnMButtonUp((MouseKeyState)flags, new Proxy.Mono.ClientSDK.PrxRC.Point(x, y));
                            break;
                    }
                    break;
                case MouseEventType.DblClick:
                    switch (ebutton)
                    {
                        case MouseButton.Left:
                            RCSession.Outbound.OnLButtonDblClk((MouseKeyState)flags, new Proxy.Mono.ClientSDK.PrxRC.Point(x, y));
                            break;
                        case MouseButton.Right:
                            RCSession.Outbound.OnRButtonDblClk((MouseKeyState)flags, new Proxy.Mono.ClientSDK.PrxRC.Point(x, y));
                            break;
                        case MouseButton.Middle:
                            RCSession.Outbound.OnMButtonDblClk((MouseKeyState)flags, new Proxy.Mono.ClientSDK.PrxRC.Point(x, y));
                            break;
                    }
                    break;
                case MouseEventType.Wheel:
                    RCSession.Outbound.OnMouseWheel((MouseKeyState)flags, new Proxy.Mono.ClientSDK.PrxRC.Point(x, y), delta);
                    break;
            }
        }

        /// <summary>
        /// Gets the length of a recording proxy session.
        /// </summary>
        /// <param name="clientId">The object requesting playback information, so that we use the correct RC object.</param>
        /// <returns>Length of the session in seconds</returns>
        public uint GetRecordingSessionLength(int clientId)
        {
            // Returns 0 when disconnected or for an unknown client. Unlike the playback controls
            // below, it still answers while rendering is disabled. The session value is read after
            // the lock is released.
            lock (ScreenUpdatesSync)
            {
                if (!OperationalState)
                {
                    return 0;
                }

                if (!ClientStateMap.ContainsKey(clientId))
                {
                    return 0;
                }
            }

            return RCSession.RecordingSessionLength;
        }

        /// <summary>
        /// Pauses playback of a recording proxy session.
        /// </summary>
        /// <param name="clientId">The object requesting the playback change, so that we use the correct RC object.</param>
        public void Pause(int clientId)
        {
            // Pause, Resume, ChangePlaybackSpeed and both Seek methods share this gate: dropped
            // while disconnected, while rendering is disabled, or for an unknown client, with the
            // session call made after the lock.
            lock (ScreenUpdatesSync)
            {
                if (!OperationalState || RenderingDisabled)
                {
                    return;
                }

                if (!ClientStateMap.ContainsKey(clientId))
                {
                    return;
                }
            }

            RCSession.Pause();
        }

        /// <summary>
        /// Resumes playback of a recording proxy session.
        /// </summary>
        /// <param name="clientId">The object requesting the playback change, so that we use the correct RC object.</param>
        public void Resume(int clientId)
        {
            lock (ScreenUpdatesSync)
            {
                if (!OperationalState || RenderingDisabled)
                {
                    return;
                }

                if (!ClientStateMap.ContainsKey(clientId))
                {
                    return;
                }
            }

            RCSession.Resume();
        }

        /// <summary>
        /// Changes the playback speed of a recording proxy session.
        /// </summary>
        /// <param name="clientId">The object requesting the playback change, so that we use the correct RC object.</param>
        /// <param name="newSpeed">The new playback speed.</param>
        public void ChangePlaybackSpeed(int clientId, double newSpeed)
        {
            lock (ScreenUpdatesSync)
            {
                if (!OperationalState || RenderingDisabled)
                {
                    return;
                }

                if (!ClientStateMap.ContainsKey(clientId))
                {
                    return;
                }
            }

            // newSpeed is forwarded to the session unchanged; no range check happens here.
            RCSession.ChangePlaybackSpeed(newSpeed);
        }

        /// <summary>
        /// Pauses playback and seeks to a position in a recording proxy session.
        /// </summary>
        /// <param name="clientId">The object requesting the playback change, so that we use the correct RC object.</param>
        /// <param name="newPosition">The position to seek to.</param>
        public void Seek(int clientId, double newPosition)
        {
            lock (ScreenUpdatesSync)
            {
                if (!OperationalState || RenderingDisabled)
                {
                    return;
                }

                if (!ClientStateMap.ContainsKey(clientId))
                {
                    return;
                }
            }

            // Pause is sent before Seek so playback stays paused at the new position.
            // SeekWithoutPause sends only the seek.
            RCSession.Pause();
            RCSession.Seek(newPosition);
        }

        /// <summary>
        /// Seeks to a position in a recording proxy session without pausing playback.
        /// </summary>
        /// <param name="clientId">The object requesting the playback change, so that we use the correct RC object.</param>
        /// <param name="newPosition">The position to seek to.</param>
        public void SeekWithoutPause(int clientId, double newPosition)
        {
            lock (ScreenUpdatesSync)
            {
                if (!OperationalState || RenderingDisabled)
                {
                    return;
                }

                if (!ClientStateMap.ContainsKey(clientId))
                {
                    return;
                }
            }

            // Only the seek is sent, so the current play or pause state is left as it was.
            RCSession.Seek(newPosition);
        }
        #endregion

        #region Session Event Handlers

        /// <summary>
        /// Moves Connecting or WaitForPermission to Connected. In any other state, such as
        /// Disconnecting after Close, the late success is ignored and neither the event nor the
        /// clipboard connect happens.
        /// </summary>
        private void SessionConnectSucceeded(object sender, RemoteControlApplication.ConnectedEventArgs e)
        {
            Log.WriteInfo("SessionConnectSucceeded HostKey: {0}", HostKey);
            bool raiseError = false;
            lock (StateSync)
            {
                if (State == ConnectionState.Connecting || State == ConnectionState.WaitForPermission)
                {
                    State = ConnectionState.Connected;
                }
                else
                {
                    raiseError = true;
                }
            }

            if (raiseError)
            {
                return;
            }

            ConnectSucceeded?.Invoke(this, EventArgs.Empty);

            // Start Clipboard Message Server - we do this once we are certain the host is online and ready to talk to us
            if (!IsPlayback)
            {
                // ConnectingClipboard stays true until the clipboard server reports success or
                // disconnect. While it is set, SessionInputControlChanged leaves the clipboard
                // alone.
                ConnectingClipboard = true;
                // The clipboard channel reuses the protocol, port, gateway, host key and
                // credentials saved by ConnectToHostViaGateway. The remaining arguments are passed
                // as given.
                ClipboardMsgServer.Connect(CurrentConnectionParams.Protocol, CurrentConnectionParams.Port, "cCL", CurrentConnectionParams.Gateway,
                             Proxy.Mono.Transport.PrxNetClient.Asf.ItemNameType.cANT, CurrentConnectionParams.HostKey, CurrentConnectionParams.Username,
                             CurrentConnectionParams.Password, Proxy.Mono.Transport.PrxNetClient.Asf.MediumType.mCLIP,
                             Proxy.Mono.Transport.PrxNetClient.Asf.MediumType.mCLIPSRV, 4);
            }
        }

        private void SessionConnectionProgress(object sender, RemoteControlApplication.ConnectionProgressEventArgs e)
        {
            Log.WriteInfo("SessionConnectionProgress Hostkey: {0}, Progress: {1}", HostKey, (int)e.Progress);
        }

        /// <summary>
        /// Any state becomes ConnectError. Cleanup runs before ConnectionError is raised, so
        /// handlers already find the session released and OperationalState false.
        /// </summary>
        private void SessionConnectionError(object sender, RemoteControlApplication.ErrorEventArgs e)
        {
            Log.WriteError("SessionConnectionError HostKey: {0}, Error: {1}", HostKey, e.Exception);
            bool doRemove = false;
            lock (StateSync)
            {
                State = ConnectionState.ConnectError;
                doRemove = true;
            }

            if (doRemove)
            {
                CleanSession();
            }

            // EventErrorArgs takes its ErrorCode and message from the exception's HResult, or
            // leaves them null when the exception is null.
            ConnectionError?.Invoke(this, new EventErrorArgs(e.Exception));
        }

        /// <summary>
        /// Same order as a connect error: set the state, run CleanSession, then raise Disconnected
        /// with the session's error code. A Close from an operational state leaves cleanup to this
        /// handler or to SessionConnectionError.
        /// </summary>
        private void SessionDisconnected(object sender, RemoteControlApplication.DisconnectedEventArgs e)
        {
            Log.WriteInfo("SessionDisconnected HostKey: {0}, Error: {1}", HostKey, e.ErrorCode);
            bool doRemove = false;
            lock (StateSync)
            {
                State = ConnectionState.Disconnected;
                doRemove = true;
            }

            if (doRemove)
            {
                CleanSession();
            }
            Disconnected?.Invoke(this, new EventErrorArgs(e.ErrorCode));
        }

        /// <summary>
        /// Only forwarded: the connection state is left unchanged and nothing is torn down.
        /// </summary>
        private void SessionGeneralFailureError(object sender, RemoteControlApplication.ErrorEventArgs e)
        {
            Log.WriteError("SessionGeneralFailureError HostKey: {0}, Error: {1}", HostKey, e.Exception);
            GeneralFailureError?.Invoke(this, new EventErrorArgs(e.Exception));
        }

        private void SessionHostVersionAvailable(object sender, RemoteControlApplication.HostVersionAvailableEventArgs e)
        {
            // Save if the host OS type is Windows or Mac, for later use.
            this.IsMac = e.Version.IsMac();
        }

        /// <summary>
        /// InputControlChanged is always raised. The clipboard is touched only when its channel is
        /// up and no longer connecting: it is enabled while input control is held and disabled
        /// otherwise, and ClipboardStateChanged reports the same value.
        /// </summary>
        private void SessionInputControlChanged(object sender, EventArgs e)
        {
            Log.WriteInfo("SessionInputControlChanged Hostkey: {0}, HasInputControl: {1}", HostKey, RCSession.HasInputControl);
            bool fireEvent = false;
            bool modifyClipboard = false;
            lock (ScreenUpdatesSync)
            {
                // For example, with the channel connected and control just lost, modifyClipboard
                // is true and fireEvent false, so the clipboard is disabled and false is reported.
                // While the channel is still connecting, nothing changes here;
                // ClipboardMsgServerConnectSucceeded applies the control state later.
                modifyClipboard = !ConnectingClipboard && HasClipboardConnection;
                fireEvent = !ConnectingClipboard && HasClipboardConnection && RCSession.HasInputControl;
            }
            InputControlChanged?.Invoke(this, RCSession.HasInputControl);
            if (modifyClipboard)
            {
                ClipboardMsgServer.EnableClipboard(fireEvent);
                ClipboardStateChanged?.Invoke(this, fireEvent);
            }
        }

        /// <summary>
        /// Reduces the flag set to a bool: any flag means effects are managed, and veNone means
        /// they are not.
        /// </summary>
        private void SessionManagedVisualEffectsChanged(object sender, RemoteControlApplication.ManagedVisualEffectsChangedEventArgs e)
        {
            Log.WriteInfo("SessionManagedVisualEffectsChanged Hostkey: {0}, Flags: {1}", HostKey, e.Flags);
            ManagedVisualEffectsChanged?.Invoke(this, e.Flags != VisualEffectsFlags.veNone);
        }

        private void SessionSuppressHostConsoleInputChanged(object sender, RemoteControlApplication.SuppressHostConsoleInputChangedEventArgs e)
        {
            Log.WriteInfo("SessionSuppressHostConsoleInputChanged Hostkey: {0}, Suppress: {1}", HostKey, e.Suppress);
            SuppressHostConsoleInputChanged?.Invoke(this, e.Suppress);
        }

        /// <summary>
        /// Only WaitForPermission has an effect. It moves Connecting to WaitForPermission, which
        /// still counts as operational, and SessionConnectSucceeded later moves it to Connected.
        /// The other fields are only logged.
        /// </summary>
        private void SessionHostMessage(object sender, RemoteControlApplication.HostMessageEventArgs e)
        {
            Log.WriteInfo("SessionHostMessage AllowOk: {0}, e.AllowDisconnect: {1}, e.WaitForConnection: {2}, e.WaitForPermission: {3}, e.Message: {4}", e.AllowOk, e.AllowDisconnect, e.WaitForConnection, e.WaitForPermission, e.Message);
            if (e.WaitForPermission)
            {
                lock (StateSync)
                {
                    if (State == ConnectionState.Connecting)
                    {
                        State = ConnectionState.WaitForPermission;
                    }
                }
            }
        }

        /// <summary>
        /// Repeated reports of the same state are dropped. On entering Playing, the session length
        /// is raised first and then the new state, so Paused, Playing, Playing produces one length
        /// event and one state event.
        /// </summary>
        private void SessionPlaybackStateChanged(object sender, RemoteControlApplication.PlaybackStateChangeEventArgs e)
        {
            PlaybackState PlaybackState = GetPlaybackState(e.PlaybackState);
            if (CurrentPlaybackState != PlaybackState)
            {
                if (CurrentPlaybackState != PlaybackState.Playing && PlaybackState == PlaybackState.Playing && PlaybackSessionLength != null)
                {
                    PlaybackSessionLength(this, RCSession.RecordingSessionLength);
                }

                CurrentPlaybackState = PlaybackState;
                PlaybackStateChanged?.Invoke(this, PlaybackState);
            }
        }

        private void SessionPlaybackProgress(object sender, RemoteControlApplication.PlaybackProgressEventArgs e)
        {

            // The position is forwarded unchanged, and no playback state is kept for it.
            PlaybackProgress?.Invoke(this, e.Position);
        }

        private void SessionSeekComplete(object sender, EventArgs e)
        {
            // The session's argument is replaced by EventArgs.Empty, and the event carries no
            // data.
            SeekComplete?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Clipboard Event Handlers

        /// <summary>
        /// Ends the connecting phase of the clipboard. The clipboard is enabled only if input
        /// control is already held, and ClipboardStateChanged is raised either way with that same
        /// value.
        /// </summary>
        private void ClipboardMsgServerConnectSucceeded(object sender, ConnectedEventArgs e)
        {
            bool fireEvent = false;
            lock (ScreenUpdatesSync)
            {
                ConnectingClipboard = false;
                HasClipboardConnection = true;
                fireEvent = RCSession.HasInputControl;
            }
            if (fireEvent)
            {
                ClipboardMsgServer.EnableClipboard(true);
            }
            ClipboardStateChanged?.Invoke(this, fireEvent);
        }

        /// <summary>
        /// The clipboard flags are reset under ScreenUpdatesSync, and then the connection state is
        /// read under StateSync; here the two locks are taken one after the other, not nested. The
        /// event is raised only while the main connection is operational, so a disconnect started
        /// by Close, once in Disconnecting, raises nothing.
        /// </summary>
        private void ClipboardMsgServerDisconnected(object sender, DisconnectedEventArgs e)
        {
            bool sendEvent = false;
            lock (ScreenUpdatesSync)
            {
                ConnectingClipboard = false;
                HasClipboardConnection = false;
            }
            lock (StateSync)
            {
                sendEvent = State == ConnectionState.Connecting || State == ConnectionState.WaitForPermission ||
                            State == ConnectionState.Connected;
            }
            if (sendEvent)
            {
                ClipboardStateChanged?.Invoke(this, false);
            }
        }
        #endregion

        #region PrxGraphicsDisplay Members
        /// <summary>
        /// Add or Update a cursor in the cursor cache with a Webified version of the shape
        /// pushed down from the host
        /// </summary>
        /// <param name="nID">Cursor ID to use in the cache</param>
        /// <param name="CursorShape">Shape data array</param>
        /// <param name="IsAlphaBlended">Shape is Alpha Blended into the image</param>
        /// <param name="CursorVersion">Host's version of the shape</param>
        public void DefineCursor(int nID, CURSORSHAPE16 CursorShape, bool IsAlphaBlended, int CursorVersion)
        {
            // The entry is built before the lock is taken, and a repeated id replaces the earlier
            // entry. No event is raised; the shape reaches viewers once SetCurrentCursor selects
            // it.
            CursorCacheEntry entry = new CursorCacheEntry(nID, CursorShape, IsAlphaBlended, CursorVersion);
            lock (ScreenUpdatesSync)
            {
                CursorCache[nID] = entry;
            }
        }

        /// <summary>
        /// Ignored when using WebRC - all graphical rendering
        /// is handled by the RendererSurface.
        /// </summary>
        public void Render()
        {
        }

        /// <summary>
        /// Disables the rendering screen updates, so the screen is temporarily in a bad state.
        /// Useful for locking file transfer on the Host
        /// </summary>
        public void DisableRender()
        {
            // While rendering is disabled, the surface and the client queues still receive every
            // update. Only notifications and viewer reads are suppressed.
            lock (ScreenUpdatesSync)
            {
                RenderingDisabled = true;
            }
        }
        /// <summary>
        /// Enables the rendering screen updates, once disabled.
        /// Useful for unlocking file transfer on the Host
        /// </summary>
        public void EnableRender()
        {
            // Replays what was suppressed. The cursor position and shape are re-announced if
            // known, and screen parameters are sent only if a change was held back. No
            // ImageUpdatesAvailable is raised, so queued images reach viewers on their next
            // GetEncodedUpdates.
            bool sendScreenParams = false;
            lock (ScreenUpdatesSync)
            {
                RenderingDisabled = false;
                if (RememberToSendScreenParams)
                {
                    sendScreenParams = true;
                    RememberToSendScreenParams = false;
                }
            }
            NotifyMoveCursorEvent();
            NotifyCursorShapeEvent();
            if (sendScreenParams)
            {
                NotifyScreenParametersChanged();
            }
        }

        /// <summary>
        /// Converts from BytesPerPixel (as used in parts of the SSP Protocol) into a BitmapFormat, as used by the Platform Specific rendering code.
        /// </summary>
        /// <param name="BytesPerPixel">2 = 16bit RGB, 3 = 24bit RGB, 4 = 32bit RGB - inferred from how many bytes per pixel are considered 'alpha'</param>
        /// <returns>One of BitmapFormatEnum.RGB16Bit (16bit), BitmapFormatEnum.RGB24Bit (24bit), BitmapFormatEnum.RGB32Bit (32bit)</returns>
        public BitmapFormatEnum GetBitmapFormat(int BytesPerPixel)
        {
            // Only 2, 3 and 4 bytes per pixel are accepted. Any other value throws
            // ArgumentOutOfRangeException.
            switch (BytesPerPixel)
            {
                case 2:
                    return BitmapFormatEnum.RGB16Bit;
                case 3:
                    return BitmapFormatEnum.RGB24Bit;
                case 4:
                    return BitmapFormatEnum.RGB32Bit;
                default:
                    throw new ArgumentOutOfRangeException("BytesPerPixel will should be one of: 2 - 16bit, 3 - 24bit, 4 - 32bit");
            }
        }

        /// <summary>
        /// Moves the cursor to position X, Y.
        /// </summary>
        /// <param name="X">X Coord</param>
        /// <param name="Y">Y Coord</param>
        public void MoveCursor(int X, int Y, bool FlagSameAsMaster)
        {
            // Stores desktop coordinates; GetCursorPosition converts them per viewer. The
            // notification is suppressed while rendering is disabled and re-sent by EnableRender.
            lock (ScreenUpdatesSync)
            {
                CurrentCursorPos = new CursorPos(X, Y, FlagSameAsMaster);
            }
            NotifyMoveCursorEvent();
        }

        /// <summary>
        /// Defines the current cursor the be shown on the screen
        /// </summary>
        /// <param name="ShapeID">The cursor shape ID</param>
        public void SetCurrentCursor(int ShapeID)
        {
            // Any id is accepted, even one not yet in CursorCache. GetCursorShape returns null for
            // it until DefineCursor supplies the shape.
            lock (ScreenUpdatesSync)
            {
                CurrentCursorShape = ShapeID;
            }
            NotifyCursorShapeEvent();
        }

        /// <summary>
        /// Sets the screen bounds, where primary monitors will be in the top-left.
        /// </summary>
        /// <param name="ScreenBoundsRectangle">Width = Total width of all screens side by side, height = height of the tallest screen, top will have a value of 0</param>
        /// <param name="ClipRegionRectangles">List of rectangles sizes and positions</param>
        public void SetDesktopClipRegion(RECT ScreenBoundsRectangle, List<RECT> ClipRegionRectangles)
        {
            // Applies a new desktop layout, together with any graphics mode that SetGraphicsMode
            // recorded since the last layout. The surface is resized only here, so a mode change
            // takes effect at the same time as the region that describes it.
            lock (ScreenUpdatesSync)
            {
                if (Monitors == null)
                {
                    Monitors = new List<Rectangle>();
                }
                else
                {
                    Monitors.Clear();
                }
                ScreenRectangle = new Rectangle(ScreenBoundsRectangle.Left, ScreenBoundsRectangle.Top,
                    ScreenBoundsRectangle.Width, ScreenBoundsRectangle.Height);
                // A new Region is built on every call, and GetScreenParams hands out clones of it.
                // Snapshots already returned keep the old layout.
                ScreenRegion = new Region();
                foreach (RECT rect in ClipRegionRectangles)
                {
                    Rectangle monitor = new Rectangle(rect.Left, rect.Top, rect.Width, rect.Height);
                    ScreenRegion.Union(monitor);
                    Monitors.Add(monitor);
                }

                if (Monitors.Count > 0)
                {
                    // Sorting by Left makes monitor numbers run left to right, which SetView and
                    // the re-pointing below rely on. Monitors reported at x=1920 and x=0 become
                    // monitor 1 at x=0 and monitor 2 at x=1920.
                    Monitors = Monitors.OrderBy(m => m.Left).ToList();
                }

                // The pending mode is consumed once. The surface is resized, and every client is
                // told of the new mode and forced to a full refresh, because its earlier images no
                // longer match the surface.
                if (SetGraphicsModeWasCalled)
                {
                    SetGraphicsModeWasCalled = false;
                    ScreenSize = new Size(SetGraphicsModeParams.Width, SetGraphicsModeParams.Height);
                    RendererSurface.SetGraphicsMode(SetGraphicsModeParams.Width, SetGraphicsModeParams.Height,
                        SetGraphicsModeParams.BytesPerPixel);
                    foreach (KeyValuePair<int, ClientState> pair in ClientStateMap)
                    {
                        pair.Value.SetGraphicsMode();
                        pair.Value.DoRefresh();
                    }
                }

                // Clients viewing a single monitor are re-pointed at the new rectangles. With one
                // monitor they fall back to the whole desktop, a number past the end is clamped to
                // the last monitor, and otherwise the same number gets its new rectangle. A client
                // on monitor 3 moves to monitor 2 when only two remain.
                foreach (KeyValuePair<int, ClientState> pair in ClientStateMap)
                {
                    if (!pair.Value.ShowEntireDesktop)
                    {
                        if (Monitors.Count == 1)
                        {
                            pair.Value.SetView(0, Rectangle.Empty);
                        }
                        else if (pair.Value.CurrentViewMonitor > Monitors.Count)
                        {
                            pair.Value.SetView(Monitors.Count, Monitors[Monitors.Count - 1]);
                        }
                        else
                        {
                            pair.Value.SetView(pair.Value.CurrentViewMonitor,
                                Monitors[pair.Value.CurrentViewMonitor - 1]);
                        }
                    }
                }
            }
            // Raised after the lock is released, or held back until EnableRender while rendering
            // is disabled.
            NotifyScreenParametersChanged();
        }

        /// <summary>
        /// Sets the rectangle portion of the master displays screen to the raw image data passed from the host
        /// </summary>
        /// <param name="RawImageData">Raw image data.</param>
        /// <param name="Rect">Region to update</param>
        /// <param name="BitmapFormat">The Bitmap format.</param>
        public void SetDisplayBitmap(byte[] RawImageData, RECT Rect, BitmapFormatEnum BitmapFormat)
        {
            // 16-bit data is widened to 24-bit before drawing, so the surface only receives 24- or
            // 32-bit pixels. An unsupported format throws before the lock is taken.
            System.Drawing.Imaging.PixelFormat pxformat;
            switch (BitmapFormat)
            {
                case BitmapFormatEnum.RGB16Bit:
                    RawImageData = BitmapUtils.Rgb565To24(RawImageData);
                    pxformat = System.Drawing.Imaging.PixelFormat.Format24bppRgb;
                    break;
                case BitmapFormatEnum.RGB24Bit:
                    pxformat = System.Drawing.Imaging.PixelFormat.Format24bppRgb;
                    break;
                case BitmapFormatEnum.RGB32Bit:
                    pxformat = System.Drawing.Imaging.PixelFormat.Format32bppRgb;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("Unsupported Bytes Per Pixel");
            }
            Rectangle img_rect = new Rectangle(Rect.Left, Rect.Top, Rect.Width, Rect.Height);
            lock (ScreenUpdatesSync)
            {
                // The surface draws the pixels and returns a bitmap. The bitmap is cached with its
                // rectangle, and that single CachedImage is queued for every client, so fully
                // visible images can be encoded without re-reading the surface.
                Bitmap drawnBmp = RendererSurface.DrawBitmap(img_rect, RawImageData, pxformat);
                CachedImage image = new CachedImage(img_rect, drawnBmp, null);
                foreach (KeyValuePair<int, ClientState> pair in ClientStateMap)
                {
                    pair.Value.AddImage(image);
                }
            }
            // Raised after the lock is released, and dropped while rendering is disabled.
            NotifyImageUpdatesAvailable();
        }

        /// <summary>
        /// Triggers a Fill Screen operation on the master display to display the raw JPEG image passed from the Host.
        /// This would be used to display a 'look away' status with a static image.
        /// </summary>
        /// <param name="JPEGImageData">Raw JPEG data to draw fullscreen.</param>
        /// <param name="x">X coordinate to draw from</param>
        /// <param name="y">Y coordinate to draw from</param>
        public void SetDisplayJPEG(byte[] JPEGImageData, int x, int y)
        {
            lock (ScreenUpdatesSync)
            {
                // The cached image takes its location from DrawJpeg's return value and keeps the
                // raw JPEG bytes in place of a bitmap. SetDisplayBitmap builds its CachedImage the
                // other way round.
                CachedImage image = new CachedImage(RendererSurface.DrawJpeg(new System.Drawing.Point(x, y), JPEGImageData), null, JPEGImageData);
                foreach (KeyValuePair<int, ClientState> pair in ClientStateMap)
                {
                    pair.Value.AddImage(image);
                }
            }
            NotifyImageUpdatesAvailable();
        }

        /// <summary>
        /// Updates the current caret postion (text input cursor)
        /// </summary>
        /// <param name="caretRect"></param>
        public void SetCaretPosition(RECT caretRect)
        {
        }

        /// <summary>
        /// Moves a Rectangle of pixel data from one location to another.
        /// </summary>
        /// <param name="from">POINT the X,Y location to move the rectangle from.</param>
        /// <param name="to">RECT the destination size and location of the rectangle.</param>
        public void MoveRect(POINT from, RECT to)
        {
            // The move is applied to the surface and queued for each client as a move operation.
            // No ImageUpdatesAvailable is raised here, so viewers see the move on their next
            // GetEncodedUpdates.
            lock (ScreenUpdatesSync)
            {
                System.Drawing.Point fromPoint = new System.Drawing.Point(from.X, from.Y);
                // The source rectangle takes its size from the destination, because only a point
                // is given for the source. Moving from (10,20) to (100,200,50,40) copies
                // (10,20,50,40).
                Rectangle fromRect = new Rectangle(from.X, from.Y, to.Width, to.Height);
                Rectangle toRect = new Rectangle(to.Left, to.Top, to.Width, to.Height);
                RendererSurface.MoveRect(fromRect, toRect);
                CachedMoveRect moveRect = new CachedMoveRect(fromPoint, toRect);
                foreach (KeyValuePair<int, ClientState> pair in ClientStateMap)
                {
                    pair.Value.AddMoveRect(moveRect);
                }
            }
        }

        /// <summary>
        /// Holds the last requested graphics mode until SetDesktopClipRegion applies it.
        /// </summary>
        private struct GraphicsModeParams
        {
            public int Width;
            public int Height;
            public int BytesPerPixel;
        }
        /// <summary>
        /// Sets the graphics mode properties.
        /// </summary>
        /// <param name="Width">Width of the display in pixles</param>
        /// <param name="Height">Height of the display in pixles</param>
        /// <param name="BytesPerPixel">2 = 16bit RGB, 3 = 24bit RGB, 4 = 32bit RGB - inferred from how many bytes per pixel are considered 'alpha'</param>
        public void SetGraphicsMode(int Width, int Height, int BytesPerPixel)
        {
            // Only records the mode: nothing is resized and no event is raised until the next
            // SetDesktopClipRegion. Sizes below 1 throw before anything is stored, and a second
            // call before the layout replaces the pending values.
            Log.WriteInfo("SetGraphicsMode {0}x{1}", Width, Height);
            if (Width < 1 || Height < 1)
            {
                throw new ArgumentOutOfRangeException("Screen dimensions cannot be less than 1.");
            }
            lock (ScreenUpdatesSync)
            {
                SetGraphicsModeWasCalled = true;
                SetGraphicsModeParams = new GraphicsModeParams()
                {
                    Width = Width,
                    Height = Height,
                    BytesPerPixel = BytesPerPixel
                };
                // Switching back to graphics mode clears the text-mode flag at once, even though
                // the surface is resized only later.
                InTextMode = false;
            }
        }

        /// <summary>
        /// Sets the DOS Text Mode geometry
        /// </summary>
        /// <param name="Rows">The number of text rows</param>
        /// <param name="Columns">The number of text columns</param>
        public void SetTextMode(int Rows, int Columns)
        {
            // Text mode takes effect at once, unlike graphics mode, and discards any pending
            // graphics mode. The screen becomes a single monitor sized to fit the character grid.
            Log.WriteInfo("SetTextMode {0}x{1}", Columns, Rows);
            lock (ScreenUpdatesSync)
            {
                SetGraphicsModeWasCalled = false;
                InTextMode = true;
                TextModeSize = new Size(Columns, Rows);
                // 16 × 2 / 3 ≈ 10.67 points.
                float fsize = 16f * 2f / 3f;
                TextFont = new Font("Consolas", fsize, FontStyle.Bold);
                // Fills TextCharSize and TextChargap, which the screen size below and
                // SetTextScreenData both depend on.
                CalculateFontExtents(TextFont);
                // Width is columns times character width, rounded up, plus TextPadding on both
                // sides; height is rows times character height. With 8x16 characters and an 80x25
                // grid that gives ceil(640)+8 = 648 by 400.
                ScreenSize = new Size((int)Math.Ceiling(TextCharSize.Width * TextModeSize.Width) + (TextPadding * 2), (int)Math.Ceiling(TextCharSize.Height * TextModeSize.Height));
                // The text surface always uses 4 bytes per pixel.
                RendererSurface.SetTextMode(ScreenSize.Width, ScreenSize.Height, 4);
                ScreenRectangle = new Rectangle(new System.Drawing.Point(0, 0), ScreenSize);
                ScreenRegion = new Region(ScreenRectangle);
                if (Monitors == null)
                {
                    Monitors = new List<Rectangle>();
                }
                else
                {
                    Monitors.Clear();
                }

                Monitors.Add(ScreenRectangle);

                // Every client is switched to text mode and forced to a full refresh, because the
                // surface was just resized.
                foreach (KeyValuePair<int, ClientState> pair in ClientStateMap)
                {
                    pair.Value.SetTextMode();
                    pair.Value.DoRefresh();
                }
            }
            // Raised after the lock is released, or held back while rendering is disabled.
            NotifyScreenParametersChanged();
        }

        /// <summary>
        /// Updates the array of text on the screen
        /// </summary>
        /// <param name="ScreenData">Current contents of the screen.</param>
        public void SetTextScreenData(CHARATTR[] ScreenData)
        {
            // A 16-entry palette indexed by a 4-bit attribute nibble.
            Color[] colorMap = new Color[]
            {
                Color.FromArgb(0, 0, 0),       // 0 - black
                Color.FromArgb(0, 0, 170),     // 1 - blue
                Color.FromArgb(0, 170, 0),     // 2 - green
                Color.FromArgb(0, 170, 170),   // 3 - cyan
                Color.FromArgb(170, 0, 0),     // 4 - red
                Color.FromArgb(170, 0, 170),   // 5 - magenta
                Color.FromArgb(170, 170, 0),   // 6 - brown
                Color.FromArgb(170, 170, 170), // 7 - white
                Color.FromArgb(170, 170, 170), // 8 - background of bright fonts
                Color.FromArgb(0, 0, 255),     // 9 - bright blue
                Color.FromArgb(0, 255, 0),     // 10 - bright green
                Color.FromArgb(0, 255, 255),   // 11 - bright cyan
                Color.FromArgb(255, 0, 0),     // 12 - bright red
                Color.FromArgb(255, 0, 255),   // 13 - bright magenta
                Color.FromArgb(255, 255, 0),   // 14 - bright yellow
                Color.FromArgb(255, 255, 255), // 15 - bright white
            };

            lock (ScreenUpdatesSync)
            {
                // The whole screen is first cleared to black, so the padding strips outside the
                // cell grid stay black.
                RendererSurface.FillRectangle(new SolidBrush(Color.Black), 0, 0, ScreenSize.Width, ScreenSize.Height);

                for (int row = 0; row < TextModeSize.Height; row++)
                {
                    for (int col = 0; col < TextModeSize.Width; col++)
                    {
                        // ScreenData is row-major and must hold at least rows × columns cells.
                        // With 80 columns, row 2, column 5 is index 165.
                        CHARATTR cell = ScreenData[row * TextModeSize.Width + col];
                        // Cells advance by the character width plus the measured gap, shifted
                        // right by TextPadding. Rows stack directly, with no gap between them.
                        PointF pos = new PointF((col * (TextCharSize.Width + TextChargap)) + TextPadding, row * TextCharSize.Height);
                        // The high nibble of attr selects the background and the low nibble the
                        // foreground, so attr 0x1F gives a blue background (1) with bright white
                        // text (15).
                        using (SolidBrush bkBrush = new SolidBrush(colorMap[(cell.attr >> 4) & 0x0f]))
                        {
                            RendererSurface.FillRectangle(bkBrush, pos.X, pos.Y, TextCharSize.Width, TextCharSize.Height);
                        }
                        using (SolidBrush fgBrush = new SolidBrush(colorMap[(cell.attr & 0x0f)]))
                        {
                            // The character byte is decoded as ASCII together with a trailing zero
                            // byte. Bytes above 127 decode to '?' under the ASCII encoding.
                            RendererSurface.DrawString(Encoding.ASCII.GetString(new byte[] { cell.ch, 0x00 }), TextFont, fgBrush, pos, StringFormat.GenericTypographic);
                        }
                    }
                }

                // The whole screen is marked as changed for every client, so the next
                // GetEncodedUpdates re-encodes it from the surface.
                foreach (KeyValuePair<int, ClientState> pair in ClientStateMap)
                {
                    pair.Value.AddRectangle(ScreenRectangle);
                }
            }
            NotifyImageUpdatesAvailable();
        }

        #endregion

        /// <summary>
        /// Connecting and WaitForPermission count as operational along with Connected, so viewers
        /// can register and poll before the connect completes. Callers take this lock while holding
        /// ScreenUpdatesSync, so the lock order is ScreenUpdatesSync and then StateSync.
        /// </summary>
        public bool OperationalState
        {
            get
            {
                lock (StateSync)
                {
                    return (State == ConnectionState.Connecting || State == ConnectionState.WaitForPermission || State == ConnectionState.Connected);
                }
            }
        }

        /// <summary>
        /// Unknown session values map to Stopped.
        /// </summary>
        private PlaybackState GetPlaybackState(PlaybackStateEnum playbackState)
        {
            switch (playbackState)
            {
                case PlaybackStateEnum.NoConnection:
                    return PlaybackState.NoConnection;
                case PlaybackStateEnum.Stopped:
                    return PlaybackState.Stopped;
                case PlaybackStateEnum.Playing:
                    return PlaybackState.Playing;
                case PlaybackStateEnum.Paused:
                    return PlaybackState.Paused;
                case PlaybackStateEnum.Seeking:
                    return PlaybackState.Seeking;
                default:
                    return PlaybackState.Stopped;
            }
        }

        /// <summary>
        /// While rendering is disabled, the change is remembered rather than dropped. EnableRender
        /// sends the latest parameters once, however many changes happened in between.
        /// </summary>
        private void NotifyScreenParametersChanged()
        {
            ScreenParams screenParams = null;
            lock (ScreenUpdatesSync)
            {
                if (RenderingDisabled)
                {
                    RememberToSendScreenParams = true;
                    return;
                }
                screenParams = new ScreenParams(ScreenSize, ScreenRegion, ScreenRectangle, Monitors);
            }
            ScreenParametersChanged?.Invoke(this, screenParams);
        }

        /// <summary>
        /// Unlike screen parameters, image notifications suppressed while rendering is disabled are
        /// dropped, not remembered.
        /// </summary>
        private void NotifyImageUpdatesAvailable()
        {
            lock (ScreenUpdatesSync)
            {
                if (RenderingDisabled)
                {
                    return;
                }
            }
            ImageUpdatesAvailable?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised only when a position exists and rendering is enabled; EnableRender calls this
        /// again to re-announce it.
        /// </summary>
        private void NotifyMoveCursorEvent()
        {
            lock (ScreenUpdatesSync)
            {
                if (RenderingDisabled || CurrentCursorPos == null)
                {
                    return;
                }
            }

            MoveCursorEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The shape id is copied under the lock so the event carries the value seen at that
        /// moment.
        /// </summary>
        private void NotifyCursorShapeEvent()
        {
            int shapeId = 0;
            lock (ScreenUpdatesSync)
            {
                if (RenderingDisabled || CurrentCursorShape == null)
                {
                    return;
                }

                shapeId = CurrentCursorShape.Value;
            }
            CursorShapeEvent?.Invoke(this, shapeId);
        }

        /// <summary>
        /// The per-character width is taken as the difference between "AAA" and "A" divided by two,
        /// which cancels the fixed side space. If "A" measures 10 and "AAA" 26, the width is 8 and
        /// the gap on each side is (10−8)/2 = 1.
        /// </summary>
        private void CalculateFontExtents(Font font)
        {
            // A 100x100 scratch bitmap only provides a Graphics object to measure with, and both
            // are disposed afterwards.
            using (var bmp = new Bitmap(100, 100))
            {
                using (var g = Graphics.FromImage(bmp))
                {
                    // Measured by GDI+ itself: Mono's gdi32 (libgdiplus) has no text extents.
                    SizeF sizaA = g.MeasureString("A", font, PointF.Empty, StringFormat.GenericTypographic);
                    SizeF sizAAA = g.MeasureString("AAA", font, PointF.Empty, StringFormat.GenericTypographic);

                    TextCharSize = new SizeF((sizAAA.Width - sizaA.Width) / 2.0f, sizaA.Height);
                    TextChargap = (sizaA.Width - TextCharSize.Width) / 2;
                }
            }
        }

        #region DrawingOperations

        /// <summary>
        /// Pixels of horizontal padding on each side of the text grid. The text-mode screen width
        /// adds it twice.
        /// </summary>
        static int TextPadding = 4;

        #endregion

        #region Properties
        /// <summary>
        /// Set only by ConnectToHostViaGateway. It holds the password for the clipboard connect
        /// made later in SessionConnectSucceeded.
        /// </summary>
        private ConnectionParams CurrentConnectionParams { get; set; }
        public bool IsPlayback { get; private set; }
        /// <summary>
        /// The last state passed to PlaybackStateChanged, used to drop repeated reports.
        /// </summary>
        public PlaybackState CurrentPlaybackState
        {
            get;
            private set;
        }
        public Guid? AppSpecificProcessId { get; private set; }
        public string ProgramName { get; private set; }
        public string DisplayName { get; private set; }
        public string EnduserClientAddr { get; private set; }
        public string HostKey { get; private set; }
        public string SessionKey { get; private set; }
        public bool ViewOnly { get; private set; }
        /// <summary>
        /// After construction, State is written only under StateSync, while the public getter reads
        /// it without the lock.
        /// </summary>
        public ConnectionState State { get; private set; }
        public bool IsMac { get; private set; }
        /// <summary>
        /// Both clipboard flags are guarded by ScreenUpdatesSync, not by StateSync.
        /// </summary>
        private bool HasClipboardConnection { get; set; }
        private bool ConnectingClipboard { get; set; }
        private RemoteControlApplication RCSession { set; get; }
        private ClipboardMessageServer ClipboardMsgServer { set; get; }
        private ClipboardServicesForWindows ClipboardService { set; get; }
        //Screen State
        private Size ScreenSize { get; set;}
        /// <summary>
        /// Null until the first SetDesktopClipRegion or SetTextMode; GetScreenParams tests it to
        /// return Empty.
        /// </summary>
        private Region ScreenRegion { get; set;}
        private Rectangle ScreenRectangle { get; set;}
        /// <summary>
        /// In graphics mode, sorted left to right by SetDesktopClipRegion. In text mode it holds
        /// one entry equal to the screen.
        /// </summary>
        private List<Rectangle> Monitors { get; set;}
        //Text Mode State
        private Size TextModeSize { get; set; }
        private Font TextFont { get; set; }
        private SizeF TextCharSize { get; set; }
        private float TextChargap { get; set; }
        //Cursor State
        private CursorPos? CurrentCursorPos { get; set;}
        private int? CurrentCursorShape { get; set;}
        private Dictionary<int, CursorCacheEntry> CursorCache { get; set; }
        private bool InTextMode { get; set; }
        /// <summary>
        /// Guarded by ScreenUpdatesSync. While true, viewer reads return null and notifications are
        /// suppressed.
        /// </summary>
        private bool RenderingDisabled { get; set; }
        private bool RememberToSendScreenParams { get; set; }
        private Matrix IdentityMatrix { get; set; }
        /// <summary>
        /// Created lazily on first use and tied to this instance.
        /// </summary>
        private InstanceLogger Log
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
        /// Set by SetGraphicsMode, consumed and cleared by SetDesktopClipRegion, and cleared by
        /// SetTextMode.
        /// </summary>
        private bool SetGraphicsModeWasCalled;
        private GraphicsModeParams SetGraphicsModeParams;
        private AggregatedWebRendererSurface RendererSurface;
        /// <summary>
        /// Starts at 0 and is incremented only under ScreenUpdatesSync.
        /// </summary>
        private int NextClientStateId;
        private InstanceLogger instanceLogger;
        #endregion

        #region Thread Synchronization Objects
        /// <summary>
        /// When both locks are needed, ScreenUpdatesSync is taken first and StateSync inside it,
        /// through OperationalState. No code here takes ScreenUpdatesSync while holding StateSync.
        /// </summary>
        private object StateSync = new object();
        private object ScreenUpdatesSync = new object();
        #endregion

        #region Client State
        /// <summary>
        /// Every access to the map is under ScreenUpdatesSync, including the iterations in the
        /// drawing callbacks.
        /// </summary>
        private Dictionary<int, ClientState> ClientStateMap = new Dictionary<int, ClientState>();
        #endregion

        #region Event Types

        public class EventErrorArgs
        {
            /// <summary>
            /// Built from an exception, ErrorCode and ErrorMessage come from its HResult and stay
            /// null when the exception is null. Built from an HRESULT, InnerException stays null.
            /// </summary>
            public EventErrorArgs(Exception ex)
            {
                InnerException = ex;
                if (InnerException != null) {
                    ErrorCode = InnerException.HResult;
                    ErrorMessage = HRESULT.GetProxyErrorString(InnerException.HResult);
                }
            }
            public EventErrorArgs(int HResult)
            {
                ErrorCode = HResult;
                ErrorMessage = HRESULT.GetProxyErrorString(HResult);
            }
            public int? ErrorCode { get; protected set; }
            public Exception InnerException {get; protected set; }
            public string ErrorMessage { get; protected set; }
        }

        /// <summary>
        /// Encapsulates the screen size, region and rectangle.
        /// </summary>
        
        public class ScreenParams
        {
            /// <summary>
            /// Empty Screen Params Object
            /// </summary>
            public static readonly ScreenParams Empty = new ScreenParams();

            /// <summary>
            /// Used only for Empty: the size is explicitly empty, and the region and monitor list
            /// stay null.
            /// </summary>
            private ScreenParams()
            {
                this.ScreenSize = Size.Empty;
            }

            public ScreenParams(Size screenSize, Region screenRegion, Rectangle screenRectangle, List<Rectangle> monitors)
            {
                this.ScreenSize = screenSize;
                // The region is cloned so the snapshot is not affected by later layout changes.
                // The monitor list is stored as given.
                this.ScreenRegion = screenRegion.Clone();
                this.ScreenRectangle = screenRectangle;
                this.Monitors = monitors;
            }
            /// <summary>
            /// Two empty instances are equal. Otherwise equality compares the screen rectangle and
            /// the monitor list in order, not the region or the size.
            /// </summary>
            public override bool Equals(object obj)
            {
                ScreenParams other = obj as ScreenParams;
                if(other == null)
                {
                    return false;
                }

                return ((other.ScreenSize == Size.Empty && this.ScreenSize == Size.Empty) ||
                (other.ScreenRectangle == this.ScreenRectangle && other.Monitors.SequenceEqual(Monitors)));
            }
            public override int GetHashCode()
            {
                // Only the rectangle goes into the hash.
                return this.ScreenRectangle.GetHashCode();
            }
            public Size ScreenSize { get; private set; }
            public Region ScreenRegion { get; private set; }
            public Rectangle ScreenRectangle { get; private set; }
            public List<Rectangle> Monitors { get; private set; }
        }

        /// <summary>
        /// Encapsulates the updates returned from GetEncodedUpdates.
        /// </summary>
        public class EncodedUpdates
        {
            /// <summary>
            /// Encapsulates the updates returned from GetEncodedUpdates.
            /// </summary>
            /// <param name="updates">The encoded updates.</param>
            /// <param name="keyFrame">Whether a full screen refresh was done, instead of just updates.</param>
            /// <param name="currentMonitor">The current viewing monitor when filling vs entire desktop.</param>
            public EncodedUpdates(List<byte[]> updates, bool keyFrame, int currentMonitor, Rectangle currentRectangle)
            {
                // CurrentMonitor 0 together with ScreenRectangle means the whole desktop was
                // encoded. Otherwise the values name the viewed monitor and its rectangle.
                this.Updates = updates;
                this.KeyFrame = keyFrame;
                this.CurrentMonitor = currentMonitor;
                this.CurrentRectangle = currentRectangle;
            }
            public List<byte[]> Updates { get; protected set; }
            public bool KeyFrame { get; protected set; }
            public int CurrentMonitor { get; protected set; }
            public Rectangle CurrentRectangle { get; protected set; }
        }

        public enum ConnectionState
        {
            /// <summary>
            /// The state moves from NotConnected to Connecting, optionally to WaitForPermission,
            /// and then to Connected. It leaves through Disconnecting on Close, or through
            /// Disconnected or ConnectError from session events, and no path returns to
            /// NotConnected.
            /// </summary>
            NotConnected,
            Connecting,
            WaitForPermission,
            Connected,
            ConnectError,
            Disconnecting,
            Disconnected
        }

        private struct ConnectionParams
        {
            /// <summary>
            /// Captured once per live connection so the clipboard channel can later connect with
            /// the same values.
            /// </summary>
            public ConnectionParams(string protocol, string gateway, int port, string hostKey, string username, string password, bool allowUntrustedCertificate)
            {
                this.Protocol = protocol;
                this.Gateway = gateway;
                this.Port = port;
                this.HostKey = hostKey;
                this.Username = username;
                this.Password = password;
                this.AllowUntrustedCertificate = allowUntrustedCertificate;
            }

            public string Protocol { get; private set; }
            public string Gateway { get; private set; }
            public int Port { get; private set; }
            public string HostKey { get; private set; }
            public string Username { get; private set; }
            public string Password { get; private set; }
            public bool AllowUntrustedCertificate { get; private set; }
        }
        /// <summary>
        /// MouseButton for use in calls to OnMouseEvent
        /// </summary>
        public enum MouseButton
        {
            /// <summary>
            /// Describes what buttons are pressed
            /// </summary>
            None = 0,
            /// <summary>
            /// Describes what buttons are pressed
            /// </summary>
            Left = 1,
            /// <summary>
            /// Describes what buttons are pressed
            /// </summary>
            Right = 2,
            /// <summary>
            /// Describes what buttons are pressed
            /// </summary>
            Middle = 3
        }

        /// <summary>
        /// MouseEventType for use in calls to OnMouseEvent
        /// </summary>
        public enum MouseEventType
        {
            /// <summary>
            /// Mouse Motion event.
            /// </summary>
            Move = 0,
            /// <summary>
            /// Mouse button down event.
            /// </summary>
            Down = 1,
            /// <summary>
            /// Mouse button up event.
            /// </summary>
            Up = 2,
            /// <summary>
            /// Mouse button double click event.
            /// </summary>
            DblClick = 3,
            /// <summary>
            /// Mouse wheel event.
            /// </summary>
            Wheel = 4
        }

        /// <summary>
        /// KeyboardEventType for use in calls to OnKeyboardEvent
        /// </summary>
        public enum KeyboardEventType
        {
            /// <summary>
            /// Key Pressed Down Event
            /// </summary>
            Down=0,
            /// <summary>
            /// Key Pressed Up Event
            /// </summary>
            Up
        }

        /// <summary>
        /// Passed along with the HostMessage Event.
        /// </summary>
        public class HostMessageEventArgs : EventArgs
        {
            /// <summary>
            /// Passed along with the HostMessage Event.
            /// </summary>
            /// <param name="AllowDisconnect"></param>
            /// <param name="WaitForConnection"></param>
            /// <param name="WaitForPermission"></param>
            public HostMessageEventArgs(bool AllowDisconnect, bool WaitForConnection,
                bool WaitForPermission)
            {
                this.AllowDisconnect = AllowDisconnect;
                this.WaitForConnection = WaitForConnection;
                this.WaitForPermission = WaitForPermission;
            }
            public bool AllowDisconnect { get; protected set; }
            public bool WaitForConnection { get; protected set; }
            public bool WaitForPermission { get; protected set; }
        }

        #endregion
    }
}
