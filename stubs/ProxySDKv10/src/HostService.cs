// Stand-in for the host service behind ProxyHA (a host reached through a gateway; the host program is
// not rebuilt): each host key has one set of host settings kept in memory for the process, with their
// defaults, gateway configurations, capture profiles and security entries; the signed-in account
// holds every right. Reaching a host records it in the gateway's farm database (PrxWorkstation), as
// the gateway records the hosts that report to it. Events come on a pool thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace ProxySDKv10
{
    public partial class ProxyHAClass : ProxyHA
    {
        private static readonly ConcurrentDictionary<string, HostSettings> s_Hosts = new ConcurrentDictionary<string, HostSettings>(StringComparer.OrdinalIgnoreCase);

        private HostSettings m_Settings, m_TemplateSettings;
        private HostStatus m_Status = new HostStatus();

        public event _ProxyHAEvents_onConnectSucceededEventHandler onConnectSucceeded;
        public event _ProxyHAEvents_onConnectFailedEventHandler onConnectFailed;
        public event _ProxyHAEvents_onConnectProgressEventHandler onConnectProgress;
        public event _ProxyHAEvents_onDisconnectEventHandler onDisconnect;
        public event _ProxyHAEvents_onTestGatewayConnectionReportEventHandler onTestGatewayConnectionReport;
        public event _ProxyHAEvents_onHostStatusReportProgressEventHandler onHostStatusReportProgress;
        public event _ProxyHAEvents_onSettingsChangedEventHandler onSettingsChanged;
        public event _ProxyHAEvents_onHostReportChangedEventHandler onHostReportChanged;

        public IProxyHostSettings settings { get { return m_Settings; } }
        public IProxyHostSettings settingsForTerminalServices { get { return m_TemplateSettings; } }
        public IProxyHostStatus status { get { return m_Status; } }

        /// <summary>The host key is the host's id (a GUID); the credentials are not checked here.</summary>
        public void connectToHostViaGateway(string bstrProtocol, string bstrGatewayStationSpecifier, string bstrHostKey, string bstrCredentials, IProxyCertError pCertError)
        {
            Events.Raise(() =>
            {
                onConnectProgress?.Invoke(0);
                Guid id;
                try
                {
                    if (!Guid.TryParse(bstrHostKey, out id))
                    {
                        throw new COMException("The host key is not valid.", unchecked((int)0x80070057));
                    }
                    FarmDb.Query("SELECT UpdateHost(@p0, 1::smallint, @p1, 0, @p1) WHERE NOT EXISTS (SELECT 1 FROM PrxWorkstation WHERE WorkstationId = @p0)", id, DateTime.UtcNow);
                }
                catch (Exception ex)
                {
                    onConnectFailed?.Invoke(ex.HResult);
                    return;
                }
                m_Settings = s_Hosts.GetOrAdd(bstrHostKey, key => new HostSettings(id));
                m_TemplateSettings = s_Hosts.GetOrAdd(bstrHostKey + "/TS", key => new HostSettings(id));
                m_Status = new HostStatus { runState = HostState.stateRunningConnected, connectAddress = bstrGatewayStationSpecifier, connectName = bstrProtocol };
                onConnectSucceeded?.Invoke();
            });
        }

        public void disconnect()
        {
            m_Status = new HostStatus();
            Events.Raise(() => onDisconnect?.Invoke(0));
        }

        /// <summary>No other viewer is connected here.</summary>
        public void terminateConnection() { }

        public void enableChangeNotifications(HostNotification eVal, int eFlags, string bstrKey, int bEnable) { }

        /// <summary>The system-information collector isn't here (ERROR_FILE_NOT_FOUND).</summary>
        public void beginSysInfoReport()
        {
            throw new COMException("The system information collector was not found.", unchecked((int)0x80070002));
        }

        public IProxyHAHostReports getHostReports(HostReportType eType) { return new Items(new object[0]); }

        /// <summary>Opens a TCP connection to the gateway ("address:port") and reports the outcome.</summary>
        public void testGatewayConnection(string bstrProtocol, string bstrGatewayStationSpecifier)
        {
            Events.Raise(() =>
            {
                int hr = 0;
                try
                {
                    var address = new Uri("tcp://" + bstrGatewayStationSpecifier);
                    using (var client = new TcpClient())
                    {
                        client.Connect(address.Host, address.Port);
                    }
                }
                catch (Exception ex)
                {
                    hr = ex.HResult;
                }
                onTestGatewayConnectionReport?.Invoke(bstrProtocol, bstrGatewayStationSpecifier, hr, null);
            });
        }

        /// <summary>The host reports to no gateway here.</summary>
        public void resendHostStatusToGateways() { }

        public IProxyDiagnostics getHostDiagnostics() { return new Items(new object[0]); }

        private class HostStatus : IProxyHostStatus
        {
            public HostState runState { get; set; } = HostState.stateRunningNotConnected;
            public string version { get { return hostVersion.version; } }
            public IProxyVersion hostVersion { get; } = new Version();
            public int transience { get { return 0; } }
            public int sessionID { get { return 0; } }
            public string connectAddress { get; set; } = string.Empty;
            public string connectName { get; set; } = string.Empty;
            public uint hostCaps { get { return 0; } }
        }

        private class GatewayConfig : IProxyGatewayConfig
        {
            public List<GatewayConfig> List;

            public string gatewayKey { get; set; } = Guid.NewGuid().ToString("B").ToUpperInvariant();
            public string gatewayDisplayName { get; set; }
            public string gatewayStationSpecifier { get; set; }
            public string gatewayNetworkAddress { get; set; }
            public string gatewayProtocol { get; set; }
            public GatewayConfigControlMode gatewayControlMode { get; set; }
            public string gatewayGUID { get; set; } = string.Empty;
            public string gatewayAuthenticatedIdentity { get; set; } = string.Empty;
            public string gatewaySharedSecret { get; set; } = string.Empty;
            public object gatewayLastUpdate { get; set; }
            public object gatewayLastConnect { get; set; }
            public int gatewayLastStatus { get; set; }
            public GatewayConfigSecurityModel gatewaySecurityModel { get; set; }
            public int gatewayIsConnectionActive { get; set; }
            public int gatewayIsDuplicate { get; set; }
            public int gatewayOrdinal { get; set; }
            public IProxyCertError gatewayCertError { get; set; }
            public int gatewayIsControlConnection { get; set; }

            public void deleteGatewayConfig() { lock (List) { List.Remove(this); } }
        }

        private class HostSettings : SettingsBag, IProxyHostSettings2
        {
            private readonly List<GatewayConfig> m_Configs = new List<GatewayConfig>();
            private readonly UserModeProfile m_Custom = new UserModeProfile();

            public HostSettings(Guid id)
            {
                workstationID = id.ToString("B").ToUpperInvariant();
            }

            /// <summary>Every setting is supported but the old hosts' limits (supportNo...).</summary>
            public int this[SupportedSettings eSetting]
            {
                get { return eSetting >= SupportedSettings.supportFirstOldThing && eSetting <= SupportedSettings.supportLastOldThing ? 0 : 1; }
            }

            /// <summary>No policy locks a setting here.</summary>
            public int get_isSettingLocked(LockedSettings eSetting) { return 0; }

            public string workstationID { get; }
            public IProxyLicenseSummary licenseSummary { get; } = new LicenseSummary();
            public IProxyNamedValuesEdit extensiontags { get; } = new ProxyNamedValues();
            public IProxySecurity settingsSecurity { get; } = new SecurityObject(ProxySecurityType.sectypeHostSettings);
            public IProxySecurity serviceSecurity { get; } = new SecurityObject(ProxySecurityType.sectypeHostService);
            public IProxySecurity adminSecurity { get; } = new SecurityObject(ProxySecurityType.sectypeHostAdmin);
            public IProxySecurity tsUsers { get; } = new SecurityObject(ProxySecurityType.sectypeHostTSUsers);

            public string stationName { get { return Get(Environment.MachineName); } set { Set(value); } }
            public string password { set { Set(value); } }
            public string adminPassword { set { Set(value); } }
            public int isPasswordSet { get { return string.IsNullOrEmpty(Get<string>(null, nameof(password))) ? 0 : 1; } }
            public int isAdminPasswordSet { get { return string.IsNullOrEmpty(Get<string>(null, nameof(adminPassword))) ? 0 : 1; } }
            public RequireAdminPassword adminPasswordRequired { get { return Get(RequireAdminPassword.requireSameAsConnect); } set { Set(value); } }
            public int allowRemoteAdmin { get { return Get(1); } set { Set(value); } }
            public int useWindowsSecurity { get { return Get(0); } set { Set(value); } }
            public WindowAppearance idleAppearance { get { return Get(WindowAppearance.windowIcon); } set { Set(value); } }
            public WindowAppearance connectedAppearance { get { return Get(WindowAppearance.windowIcon); } set { Set(value); } }
            public int beepOnConnect { get { return Get(0); } set { Set(value); } }
            public int beepEvery { get { return Get(0); } set { Set(value); } }
            public HostNotificationFlags hostNotifications { get { return Get(HostNotificationFlags.notifyOnConnectDisconnect); } set { Set(value); } }
            public int showBugPanel { get { return Get(0); } set { Set(value); } }
            public SuppressKeys keySuppression { get { return Get(SuppressKeys.suppressPermit); } set { Set(value); } }
            public int lockWorkstationOnDisconnect { get { return Get(0); } set { Set(value); } }
            public int lockWorkstationOnDefault { get { return Get(0); } set { Set(value); } }
            public int sensitiveToLockScreen { get { return Get(0); } set { Set(value); } }
            public int reboot { get { return Get(0); } set { Set(value); } }
            public int logoutOnDisconnect { get { return Get(0); } set { Set(value); } }
            public HostAccess access { get { return Get(HostAccess.accessPermit); } set { Set(value); } }
            public object accessTimes { get { return Get<object>(new byte[0]); } set { Set(value); } }
            public HostPermission permission { get { return Get(HostPermission.permitNone); } set { Set(value); } }
            public int grantTime { get { return Get(30); } set { Set(value); } }
            public int requestTime { get { return Get(30); } set { Set(value); } }
            public int accessControlPanel { get { return Get(1); } set { Set(value); } }
            public HostServicesEnabledEnum hostServicesEnabled { get { return Get(HostServicesEnabledEnum.none); } set { Set(value); } }
            public int hostServicesAllowed { get { return (int)hostServicesEnabled; } }
            public ManageVisualEffectsMode manageVisualEffects { get { return Get(ManageVisualEffectsMode.managePermit); } set { Set(value); } }
            public VisualEffectsFlags visualEffects { get { return Get(VisualEffectsFlags.veNone); } set { Set(value); } }
            public int useEncryption { get { return Get(1); } set { Set(value); } }
            public string supportedCiphers { get { return "AES-256"; } }
            public string preferredCiphers { get { return Get("AES-256"); } set { Set(value); } }
            public int connectByGateway { get { return Get(0); } set { Set(value); } }
            public int configByGateway { get { return Get(0); } set { Set(value); } }
            public int preferUserMode { get { return Get(1); } set { Set(value); } }
            public int allowKernelMode { get { return Get(0); } set { Set(value); } }
            public int attachAtStartup { get { return Get(0); } set { Set(value); } }
            public int kernelmodeWaitTimeoutMS { get { return Get(1000); } set { Set(value); } }
            public int kernelmodeRingBufferSizeKB { get { return Get(4096); } set { Set(value); } }
            public int citrixDesktopOnly { get { return Get(0); } set { Set(value); } }
            public IProxyUserModeProfile currentUserModeProfile { get { return Get<IProxyUserModeProfile>(m_Custom); } set { Set(value); } }
            public HostConsoleWatermarkFlags hostConsoleWatermark { get { return Get(HostConsoleWatermarkFlags.watermarkNone); } set { Set(value); } }

            public IProxyUserModeProfiles getUserModeProfiles() { return new Items(new object[] { m_Custom }, p => ((UserModeProfile)p).profileKey); }

            /// <summary>The host's listeners aren't run here.</summary>
            public IProxyProtocolDescriptors getProtocols() { return new Items(new object[0]); }

            public IProxyGatewayConfigs getGatewayConfigs()
            {
                lock (m_Configs)
                {
                    return new Items(m_Configs, c => ((GatewayConfig)c).gatewayKey);
                }
            }

            public IProxyGatewayConfig addGatewayConfig(string bstrProtocol, string bstrStationSpecifier, GatewayConfigControlMode eControlMode, int nOrdinal, int lFlags)
            {
                var config = new GatewayConfig
                {
                    List = m_Configs, gatewayProtocol = bstrProtocol, gatewayStationSpecifier = bstrStationSpecifier, gatewayDisplayName = bstrStationSpecifier,
                    gatewayNetworkAddress = bstrStationSpecifier, gatewayControlMode = eControlMode, gatewayOrdinal = nOrdinal,
                };
                lock (m_Configs)
                {
                    m_Configs.Add(config);
                }
                return config;
            }
        }
    }
}
