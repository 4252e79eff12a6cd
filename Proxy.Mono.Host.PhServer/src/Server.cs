/*
 * Runs the host server as a lazily created singleton linking settings, status, status reporting,
 * the message-server listener and connected client applications. Init must run before Start: it
 * prepares settings, status and RPC, records platform and mode, and sets up the clipboard. Start
 * publishes network-name macros, registers the sRC2 and rev-cRC2 applications, hooks settings,
 * status and network events and opens TCP listeners; Stop undoes this and stops every application.
 * At most one rev-cRC2 connection is accepted at a time. thisLock_ guards the flags, the
 * application table and the reverse-connection wait handles.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Proxy.Mono.Common.Host;
using Proxy.Mono.Common.PrxClipboard;
using Proxy.Mono.Host.PhSettings;
using Proxy.Mono.Transport.MsgServer;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Transport.Security;
using Proxy.Mono.Utility.PrxCom;
using Proxy.Mono.Utility.PrxConfig;
using Proxy.Mono.Utility.SymeVio;
using Proxy.Mono.Utility.PrxPlatformInfo;

using ApplicationException = System.ApplicationException;

namespace Proxy.Mono.Host.PhServer
{
	/// <summary>
	/// Carries the Guid of the application that raised ApplicationDisconnected.
	/// </summary>
	public class AppIdEventArgs : EventArgs
	{
		public AppIdEventArgs(Guid id)
		{
			Id = id;
		}

		public Guid Id { get; private set;}
	}

	public class Server
	{
		/// <summary>
		/// Log category mask passed with this class's own log messages.
		/// </summary>
		private const ulong kHostServer = 0x100000;

		private static Server instance;

		private HostServerPlatform ServerPlatform_;

		private HostServerMode ServerMode_;

		/// <summary>
		/// Set by RegisterCryptoProvider; a later call replaces the earlier factory.
		/// </summary>
		public static ICryptoV6Factory cryptofactory_;

		public delegate IHostApplication HostApplicationFactory(ClientApplication newClientApp);

		/// <summary>
		/// Static map from application name to the factory that builds its host application; filled
		/// by RegisterApplication and read by CreateHostAppFromClientApp.
		/// </summary>
		private static Dictionary<string, HostApplicationFactory> HostApplicationFactories_ = new Dictionary<string, HostApplicationFactory>();

		/// <summary>
		/// Maps a reverse-connection reference to the handle a waiter blocks on; unregistering
		/// leaves the key with a null value.
		/// </summary>
		private Dictionary<string, EventWaitHandle> m_waiting;

		private bool HODMode_;
		private bool running_;
		private bool stopping_;
		private bool suspend_;
		/// <summary>
		/// True while a rev-cRC2 application is being set up, so a second one arriving at the same
		/// time is refused.
		/// </summary>
		private bool acceptingApp;
		private Settings settings;
		private Status status;
		private HostMessageServerListener listener;
		private StatRpt statrpt;
		private InstanceLogger instanceLogger;

		public event EventHandler<EventArgs> ExitInstance;

		private DbDirectory dbdirectory = new DbDirectory();
		private RpcDirectory rpcdirectory = new RpcDirectory();

		private PrxCriticalSection thisLock_ = new PrxCriticalSection();

		private int port_ = -1;

		/// <summary>
		/// Running host applications keyed by their Id; entries are added on acceptance and removed
		/// on disconnect, termination or Stop.
		/// </summary>
		private Dictionary<Guid, IHostApplication> applications_ = new Dictionary<Guid, IHostApplication>();

		private Server()
		{
			settings = Settings.Instance;
			status = Status.Instance;
			statrpt = StatRpt.Instance;

			m_waiting = new Dictionary<string, EventWaitHandle>();
		}

		private void OnStatusChanged(int ID)
		{
			HostMessageServerManager.Instance.onStatusChanged();
		}

		/// <summary>
		/// Creates the Server on first read and returns that same object afterwards.
		/// </summary>
		public static Server Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new Server();
				}

				return instance;
			}
		}

		/// <summary>
		/// Raises ExitInstance with empty arguments; with no subscribers nothing happens.
		/// </summary>
		public void NotifyExitInstance()
		{
			if (ExitInstance != null)
			{
				ExitInstance(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Refuses to run once Start has succeeded, logging an error instead. Settings and status
		/// share dbdirectory, the RPC server gets rpcdirectory, and platform is set before mode.
		/// running_ is not set here, so Init can repeat before Start.
		/// </summary>
		public void Init(Proxy.Mono.Common.PrxClipboard.ClipboardServices hostimpl)
		{
			using (new SimpleLock(ref thisLock_))
			{
				if (running_)
				{
					this.Log.WriteError(kHostServer, "Init already running!");
					return;
				}

				settings.Init(dbdirectory);
				status.Init(dbdirectory);
				HostRpcServer.Init(rpcdirectory);

				InitializePlatform(HostModuleState.Instance.ServerPlatform);
				InitializeMode(HostModuleState.Instance.ServerMode);
				ClipboardServer.Instance.Init(hostimpl);
			}
		}

		/// <summary>
		/// The field is stored first because settings.InitializePlatform is passed the
		/// ServerPlatform property, which reads that field.
		/// </summary>
		private void InitializePlatform(HostServerPlatform platform)
		{
			ServerPlatform_ = platform;
			settings.InitializePlatform(ServerPlatform);
		}

		// Initialize server mode variables
		//
		private void InitializeMode(HostServerMode mode)
		{
			// Stored before the checks and settings.InitializeMode, which both read it back
			// through the ServerMode property.
			ServerMode_ = mode;

			// Both load-test modes set a transience and create a recording GUID; any other mode
			// leaves transience as it was.
			if (ServerMode == HostServerMode.LoadTestSimulationNonTransient)
			{
				status.Transience = HostTransience.hostLoadTestSimulationRecordingID;
				status.InitTransientHostRecordingGUID();
			}
			else if (ServerMode == HostServerMode.LoadTestSimulation)
			{
				status.Transience = HostTransience.hostLoadTestSimulation;
				status.InitTransientHostRecordingGUID();
			}
			
			settings.InitializeMode(ServerMode);
		}

		public DbDirectory DbDirectory
		{
			get {
				return dbdirectory;
			}
			private set {
			}
		}

		public RpcDirectory RpcDirectory
		{
			get {
				return rpcdirectory;
			}
			private set {
			}
		}

		public HostServerPlatform ServerPlatform
		{
			get {
				return ServerPlatform_;
			}
			private set {
			}
		}

		public HostServerMode ServerMode
		{
			get {
				return ServerMode_;
			}
			private set {
			}
		}

		/// <summary>
		/// Does nothing but log an error if already running. running_ only becomes true once every
		/// step inside the lock has returned; the clipboard server is started after the lock is
		/// released.
		/// </summary>
		public void Start()
		{
			using (new SimpleLock(ref thisLock_))
			{
				if (running_)
				{
					this.Log.WriteError(kHostServer, "Start already running!");
					return;
				}

				this.Log.WriteInfo(kHostServer, "Start Mode={0}", ServerMode);

				ServerMgr.Instance.SetNetworkNameMacroSubstitution("NAME", Proxy.Mono.Utility.PrxPlatformInfo.Global.Handler.MachineName);
				ServerMgr.Instance.SetNetworkNameMacroSubstitution("PLATFORM", Proxy.Mono.Utility.PrxPlatformInfo.Global.Handler.PlatformName);
				// VER and INTVER receive the same version string.
				ServerMgr.Instance.SetNetworkNameMacroSubstitution("VER", Proxy.Mono.Utility.PrxConfig.Global.Version.ToString());
				ServerMgr.Instance.SetNetworkNameMacroSubstitution("INTVER", Proxy.Mono.Utility.PrxConfig.Global.Version.ToString());
				ServerMgr.Instance.SetNetworkNameMacroSubstitution("USER", Proxy.Mono.Utility.PrxPlatformInfo.Global.Handler.CurrentUsername);
				ServerMgr.Instance.SetNetworkNameMacroSubstitution("USERNAME", Proxy.Mono.Utility.PrxPlatformInfo.Global.Handler.CurrentUsername);
				ServerMgr.Instance.SetNetworkNameMacroSubstitution("SESSION", Status.Instance.SessionID.ToString());

				ServerMgr.Instance.Error += NetClient_Error;
				ServerMgr.Instance.ReverseConnectionError += NetClient_ReverseConnectionError;

				// Both application names are registered and then watched, and new arrivals of
				// either go to NetClient_NewApplication.
				ServerMgr.Instance.AddApplication("sRC2");
				ServerMgr.Instance.AddApplication("rev-cRC2");

				ServerMgr.Instance.WatchForNewApplications("sRC2", NetClient_NewApplication);
				ServerMgr.Instance.WatchForNewApplications("rev-cRC2", NetClient_NewApplication);

				settings.SettingsChangedOccasionally += OnSettingsChanged;
				status.StatusChanged += OnStatusChanged;

				// Listening happens only when a TCP protocol entry exists and is enabled. Any
				// exception while creating or opening the listener is logged and not rethrown, so
				// Start carries on and listener keeps whatever state it reached.
				ProtocolDescriptor tcpProtocol = settings.Protocols.ByName("TCP");
				if (tcpProtocol != null && tcpProtocol.IsEnabled)
				{
					try
					{
					listener = new HostMessageServerListener();
					listener.AcceptConnection += OnMsgServerListenerAcceptConnection;
					listener.Error += OnMsgServerListenerError;
					listener.ProtocolVersionForV2Headers = 7; // HOD 1.12.20 (6/2012).
					// Two listens share one port, told apart by the application names sHD and
					// rev-cHA.
					listener.Listen(TransportProtocols.TCP, tcpProtocol.Port, "sHD");
					listener.Listen(TransportProtocols.TCP, tcpProtocol.Port, "rev-cHA");
					}
					catch ( Exception ex )
					{
					    Proxy.Debug.Log.WriteException(ex);
					}
				} // If TCP /IP used

				statrpt.StatusReportStartup();

				// Monitor network availability
				System.Net.NetworkInformation.NetworkChange.NetworkAvailabilityChanged += new System.Net.NetworkInformation.NetworkAvailabilityChangedEventHandler(NetworkAvailabilityChanged);
				// Any change in network availability or address triggers a minimal status report.
				System.Net.NetworkInformation.NetworkChange.NetworkAddressChanged += new System.Net.NetworkInformation.NetworkAddressChangedEventHandler(NetworkAddressChanged);

				running_ = true;
			}


			ClipboardServer.Instance.Start();
		}

		/// <summary>
		/// running_ is cleared under the lock first, so a second Stop returns early. Status-report
		/// shutdown and clipboard stop run outside the lock, and the remaining teardown runs under
		/// it again.
		/// </summary>
		public void Stop()
		{
			using (new SimpleLock(ref thisLock_))
			{
				if (!running_)
				{
					return;
				}
				running_ = false;
			}

			statrpt.StatusReportShutdown();
			ClipboardServer.Instance.Stop();

			using (new SimpleLock(ref thisLock_))
			{
				// Dispose of network availability monitor
				System.Net.NetworkInformation.NetworkChange.NetworkAvailabilityChanged -= new System.Net.NetworkInformation.NetworkAvailabilityChangedEventHandler(NetworkAvailabilityChanged);
				System.Net.NetworkInformation.NetworkChange.NetworkAddressChanged -= new System.Net.NetworkInformation.NetworkAddressChangedEventHandler(NetworkAddressChanged);

				// Each application is unhooked before being told of the shutdown and stopped, so
				// HandleApplicationDisconnected does not run for it; the table is cleared
				// afterwards.
				foreach (KeyValuePair<Guid, IHostApplication> pair in applications_)
				{
					pair.Value.ApplicationDisconnected -= HandleApplicationDisconnected;
					pair.Value.SendError(unchecked((int)ErrorCodes.HostShuttingDown));
					pair.Value.Stop();
				}
				applications_.Clear();

				if (listener != null)
				{
					listener.Stop();
					listener.AcceptConnection -= OnMsgServerListenerAcceptConnection;
					listener.Error -= OnMsgServerListenerError;
					listener = null;
				}

				if (settings != null)
				{
					settings.SettingsChangedOccasionally -= OnSettingsChanged;
				}

				if (status != null)
				{
					status.StatusChanged -= OnStatusChanged;
				}

				ServerMgr.Instance.Error -= NetClient_Error;
				ServerMgr.Instance.ReverseConnectionError -= NetClient_ReverseConnectionError;

				running_ = false;
			}
		}

		public void NetworkAvailabilityChanged(System.Object sender, System.Net.NetworkInformation.NetworkAvailabilityEventArgs e)
		{
			statrpt.UpdateStatusReportAtInterrupt(StatusReportType.STATUS_REPORT_MINIMAL);
		}

		public void NetworkAddressChanged(System.Object sender, EventArgs e)
		{
			statrpt.UpdateStatusReportAtInterrupt(StatusReportType.STATUS_REPORT_MINIMAL);
		}


		/// <summary>
		/// Returns early if already suspended. After this, any rev-cRC2 connection is ended with
		/// HostSuspended and a state report is sent.
		/// </summary>
		public void SystemSuspend()
		{
			using (new SimpleLock(ref thisLock_))
			{
				if (suspend_)
				{
					return;
				}

				suspend_ = true;
			}

			// Status changed goes false. Server is not able to get new application.
			status.State = HostState.stateRunningDisabled;

			// TerminateConnection sets stateRunningNotConnected when it ends an application, so
			// the disabled state is written again after it.
			TerminateConnection(unchecked((int)ErrorCodes.HostSuspended));
			status.State = HostState.stateRunningDisabled;

			statrpt.UpdateStatusReportInternal(StatusReportType.STATUS_REPORT_STATE);
		}

		/// <summary>
		/// Only acts when suspended: clears the flag, marks the host not connected and sends a
		/// configuration report.
		/// </summary>
		public void SystemResume()
		{
			using (new SimpleLock(ref thisLock_))
			{
				if (!suspend_)
				{
					return;
				}

				suspend_ = false;
			}

			status.State = HostState.stateRunningNotConnected;

			statrpt.UpdateStatusReportConfiguration();
		}


		private void OnMsgServerListenerError(Exception exception)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Admin connections are reported, hooked for connect and disconnect, and registered with
		/// the message-server manager. If the connection carries a reference, the waiter registered
		/// under it is signalled.
		/// </summary>
		private void OnMsgServerListenerAcceptConnection(MessageServer server)
		{
			HostMessageServer hms = (HostMessageServer)server;

			statrpt.StatusReportProcessOpenAdminConnection(hms, false, 0, true);

			hms.ConnectSucceeded += HandleMsgServerConnected;
			hms.Disconnected += HandleMsgServerDisconnected;

			HostMessageServerManager.Instance.RegisterMessageServer(hms);

			// Being an admin (trusted) connection it has a reverse connection specifier.  Let that connection
			// know we've received it.
			if (server.CurrentConnection.Reference != null)
			{
				SignalReverseConnection(server.CurrentConnection.Reference);
			}
		}

		private void HandleMsgServerConnected(object sender, ConnectedEventArgs e)
		{
			HostMessageServer hms = (HostMessageServer)sender;

			statrpt.ProcessNewMessageServerConnection(hms);
		}

		/// <summary>
		/// Reverses the hooks and the registration made in OnMsgServerListenerAcceptConnection.
		/// </summary>
		private void HandleMsgServerDisconnected(object sender, DisconnectedEventArgs e)
		{
			HostMessageServer hms = (HostMessageServer)sender;

			hms.ConnectSucceeded -= HandleMsgServerConnected;
			hms.Disconnected -= HandleMsgServerDisconnected;

			HostMessageServerManager.Instance.UnregisterMessageServer(hms);
		}

		private void NetClient_Error(Exception exception)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Reverse-connection failures go to status reporting along with the id.
		/// </summary>
		private void NetClient_ReverseConnectionError(string id, Exception e)
		{
			statrpt.ProcessMessageServerConnectionError(id, e);
		}

		/// <summary>
		/// Only rev-cRC2 arrivals pass the single-connection check; sRC2 arrivals skip it. A
		/// rev-cRC2 arrival is refused while another is being accepted or the host is already
		/// connected. Status fields are filled for every accepted arrival, then a host application
		/// is built, tracked, hooked and started.
		/// </summary>
		private void NetClient_NewApplication(string id, ClientApplication newClientApp)
		{
			this.Log.WriteInfo(kHostServer, "NetClient_NewApplication: Accepting new application: {0}.", newClientApp.CurrentConnection.Application);

			bool acceptingAppSuccess = false;
			bool tooManyApps = false;

			if (newClientApp.CurrentConnection.Application == "rev-cRC2")
			{
				using (new SimpleLock(ref thisLock_))
				{
					if (acceptingApp || Status.Instance.State == HostState.stateRunningConnected)
					{
						tooManyApps = true;
					}
					else
					{
						acceptingAppSuccess = true;
						acceptingApp = true;
					}
				}
			}

			// A refused client receives TooManyConnections, and any waiter on its reference is
			// released so it does not keep blocking.
			if (tooManyApps)
			{
				this.Log.WriteError(kHostServer, "NetClient_NewApplication: Another application is in acceptance state or already running. Closing this one.");
				newClientApp.SendError(unchecked((int) ErrorCodes.TooManyConnections));
				SignalReverseConnection(newClientApp.CurrentConnection.Reference);
				return;
			}

			Status.Instance.ConnectAddress = newClientApp.CurrentConnection.Peer.Address;
			Status.Instance.ApplicationID = newClientApp.CurrentConnection.Application;
			Status.Instance.ConnectProtocol = newClientApp.CurrentConnection.Protocol;
			Status.Instance.ConnectName = newClientApp.CurrentConnection.Peer.DisplayName;
			Status.Instance.AuthenticatedName = newClientApp.CurrentConnection.Peer.UserName;
			Status.Instance.AuthPackageName = newClientApp.CurrentConnection.Peer.AuthPackageName;
			Status.Instance.ClientWorkstationID = StatRpt.EnsureWorkstationIDPrefix(newClientApp.CurrentConnection.Peer.WorkstationID);
			Status.Instance.ClientProcessID = newClientApp.CurrentConnection.Peer.ProcessID;

			try
			{
				// An unregistered application name throws after the status fields are already
				// written; the finally block still clears acceptingApp.
				IHostApplication hostApplication = CreateHostAppFromClientApp(newClientApp);
				if (hostApplication == null)
				{
					this.Log.WriteWarning(kHostServer, "NetClient_NewApplication: Application: {0} is not registered.", newClientApp.CurrentConnection.Application);
					throw new PrxNetClientException("Application is not supported.");
				}
	
				using (new SimpleLock(ref thisLock_))
				{
					applications_.Add(hostApplication.Id, hostApplication);
				}

				// Hooks are attached before Start so that events raised once the application runs
				// reach this class.
				hostApplication.ApplicationDisconnected += HandleApplicationDisconnected;

                                hostApplication.ClientApplicationInstance.ViewerEnteredJoint += OnViewerEnteredJoint;
                                hostApplication.ClientApplicationInstance.ViewerLeftJoint += OnViewerLeftJoint;
                                hostApplication.ClientApplicationInstance.FyiMedControlId += OnFyiMedControlId;

				hostApplication.Start();

				// For rev-cRC2, the waiter is released and the host marked connected only after
				// the application has started.
				if (newClientApp.CurrentConnection.Application == "rev-cRC2")
				{
					SignalReverseConnection(newClientApp.CurrentConnection.Reference);

					Status.Instance.State = HostState.stateRunningConnected;
				}
			}
			finally
			{
				// Only the call that set acceptingApp clears it, so a refused or sRC2 arrival
				// cannot reset another's flag.
				if (acceptingAppSuccess)
				{
					using (new SimpleLock(ref thisLock_))
					{
						acceptingApp = false;
					}
				}
			}
		}

		/// <summary>
		/// Unhooks the application, drops it from the table if still present, and for rev-cRC2
		/// returns the state to disabled when suspended or to not connected otherwise.
		/// </summary>
		private void HandleApplicationDisconnected(object sender, AppIdEventArgs e)
		{
			IHostApplication hostApplication = (IHostApplication)sender;
			hostApplication.ApplicationDisconnected -= HandleApplicationDisconnected;

			hostApplication.ClientApplicationInstance.ViewerEnteredJoint -= OnViewerEnteredJoint;
            hostApplication.ClientApplicationInstance.ViewerLeftJoint -= OnViewerLeftJoint;
            hostApplication.ClientApplicationInstance.FyiMedControlId -= OnFyiMedControlId;

			using (new SimpleLock(ref thisLock_))
			{
				if (applications_.ContainsKey(hostApplication.Id))
					applications_.Remove(hostApplication.Id);
			}

			if (hostApplication.Application == "rev-cRC2")
			{
				Status.Instance.State = suspend_ ? HostState.stateRunningDisabled : HostState.stateRunningNotConnected;
				ActiveUsers.Instance.ClientApplicationDisconnected();
			}
		}

		/// <summary>
		/// Ends at most one rev-cRC2 application. It is taken out of the table under the lock, and
		/// the loop stops right after Remove because a Dictionary cannot keep being enumerated once
		/// modified. The error is sent outside the lock; if no such application exists nothing
		/// happens.
		/// </summary>
		public void TerminateConnection(int hr)
		{
			IHostApplication hostApplication = null;

			using (new SimpleLock(ref thisLock_))
			{
				foreach (KeyValuePair<Guid, IHostApplication> pair in applications_)
				{
					if (pair.Value.Application == "rev-cRC2")
					{
						hostApplication = pair.Value;
						applications_.Remove(pair.Key);
						break;
					}
				}
			}

			if (hostApplication != null)
			{
				hostApplication.SendError(hr);
				Status.Instance.State = HostState.stateRunningNotConnected;
			}
		}

		/// <summary>
		/// Any dispatched change results in a configuration status report.
		/// </summary>
		private void DispatchSettingsChange(int ID)
		{
			statrpt.UpdateStatusReportConfiguration();
		}

		/// <summary>
		/// Changes the station name also rebuild the network-name template. IDs from
		/// EDS_BIND_HTTPS_PROTOCOL through EDS_BIND_HTTPS_CACERT, ends included, produce no
		/// configuration report; every other ID does. Streaming-variable changes add a minimal
		/// report, and every ID is forwarded to the message-server manager.
		/// </summary>
		private void OnSettingsChanged(int ID)
		{
			SettingsID settingsId = (SettingsID)ID;

			// A station name change rebuilds the network name template from StationName.
			if (settingsId == SettingsID.DID_CMN_IHS_STATIONNAME)
			{
				ServerMgr.Instance.SetNetworkNameTemplate(settings.StationName);
			}

			if (settingsId
			    < SettingsID.EDS_BIND_HTTPS_PROTOCOL
			    ||
			    settingsId
			    > SettingsID.EDS_BIND_HTTPS_CACERT)
			{
				this.Log.WriteDebug(kHostServer, "OnChanged(dispid={0}) calling NotifySettingsChange", settingsId);
				DispatchSettingsChange(ID);
			}
            
            if (settingsId == SettingsID.EDS_STREAMING_VARIABLES)
			{
				// Update status reporting services if streaming variables change
				statrpt.UpdateStatusReportAtInterrupt(StatusReportType.STATUS_REPORT_MINIMAL);
			}

			HostMessageServerManager.Instance.onSettingsChanged(ID);
		}

		/// <summary>
		/// Falls back to the name "unknown" when the sender is not a ClientApplication.
		/// </summary>
		private void OnViewerEnteredJoint(object sender, WireProtocolViewerEnteredJointArgs e)
		{
			string viewerName = "unknown";
			ClientApplication clientApp = sender as ClientApplication;
			if (clientApp != null)
			{
				viewerName = clientApp.CurrentConnection.Peer.DisplayName;
			}

			ActiveUsers.Instance.ViewerEnteredJoint(e, viewerName);
		}

		private void OnViewerLeftJoint(object sender, WireProtocolViewerLeftJointArgs e)
		{
			string viewerName = "unknown";
			ClientApplication clientApp = sender as ClientApplication;
			if (clientApp != null)
			{
				viewerName = clientApp.CurrentConnection.Peer.DisplayName;
			}

			ActiveUsers.Instance.ViewerLeftJoint(e, viewerName);
		}

		private void OnFyiMedControlId(object sender, WireProtocolFyiControlIdEventArgs e)
		{
				ActiveUsers.Instance.FyiMedControlId(e);
		}



		// Factory method for a new connection
		public static int RegisterApplication(string a, HostApplicationFactory f)
		{
			if (HostApplicationFactories_.ContainsKey(a))
				HostApplicationFactories_.Remove(a);

			HostApplicationFactories_.Add(a, f);

			return (0);
		}

		public static int RegisterCryptoProvider(ICryptoV6Factory
				factory)
				{
				cryptofactory_ = factory;
				return ( 0 );
				}


		/// <summary>
		/// Returns null when no factory is registered for the name or the registered one is null;
		/// the factory itself may also return null.
		/// </summary>
		private IHostApplication CreateHostAppFromClientApp(ClientApplication newClientApp)
		{
			IHostApplication hostApplication = null;
			if (HostApplicationFactories_.ContainsKey(newClientApp.CurrentConnection.Application))
			{
				var createFunc = HostApplicationFactories_[newClientApp.CurrentConnection.Application];
				if (createFunc != null)
					hostApplication = createFunc(newClientApp);
			}
			return hostApplication;
		}

		/// <summary>
		/// A second registration for the same reference replaces the earlier handle.
		/// </summary>
		public void RegisterReverseConnectionWaiting(string reference, EventWaitHandle handle)
		{
			using (new SimpleLock(ref thisLock_))
			{
				m_waiting[reference] = handle;
			}
		}

		/// <summary>
		/// The entry stays with a null value, which SignalReverseConnection then skips.
		/// </summary>
		public void UnregisterReverseConnectionWaiting(string reference, EventWaitHandle handle)
		{
			using (new SimpleLock(ref thisLock_))
			{
				if (m_waiting.ContainsKey(reference))
				{
					m_waiting[reference] = null;
				}
			}
		}

		/// <summary>
		/// Sets the handle registered for reference, if there is one and it is not null; otherwise
		/// nothing happens.
		/// </summary>
		public void SignalReverseConnection(string reference)
		{
			using (new SimpleLock(ref thisLock_))
			{
				if (m_waiting.ContainsKey(reference) && m_waiting[reference] != null)
				{
					m_waiting[reference].Set();
				}
			}
		}

		// This function is called externally when another module knows that something
		// has change on the Gateway registry that Host would like to know about update
		// immediately
		public void ResendHostStatusToGateways()
		{
			this.Log.WriteInfo(kHostServer, "Host Server received call to ResendHostStatusToGateways");
			statrpt.UpdateStatusReportAtInterrupt(StatusReportType.STATUS_REPORT_URGENT);
		}

		/// <summary>
		/// Built on first use, wrapping the shared PhServer logger together with this instance.
		/// </summary>
		InstanceLogger Log
               {
                       get
                       {
                               if (instanceLogger == null)
                                       instanceLogger = new InstanceLogger(Proxy.Debug.Log, this);

                               return instanceLogger;
                       }
               }

	}
}
