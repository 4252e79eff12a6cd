// Stand-in for the host-side interfaces of the gateway's ProxySDKv10 COM type library (a host
// reached through a gateway): its settings, status and diagnostics, as the gateway SDK (047) and
// its security library (048) call them. Only the members they call; plain interfaces.
using System.Collections;

namespace ProxySDKv10
{
    /// <summary>
    /// Declares the host side as plain C# interfaces: IProxyHostSettings reads and writes one
    /// host's settings (many as ints, alongside enums) and hands out its profiles, protocols,
    /// gateway configurations, license summary, extension tags and security objects;
    /// IProxyHostSettings2 adds the console watermark; IProxyHostStatus reports run state and
    /// connection details read-only; IProxyDiagnostics is only enumerable, and IProxyDiagnostic
    /// holds a key, timestamp and value.
    /// </summary>
    public interface IProxyHostSettings
    {
        /// <summary>Nonzero when the host supports the setting.</summary>
        int this[SupportedSettings eSetting] { get; }

        /// <summary>The indexed property isSettingLocked: nonzero when a policy locks the setting.</summary>
        int get_isSettingLocked(LockedSettings eSetting);

        string workstationID { get; }
        string stationName { get; set; }
        string password { set; }
        string adminPassword { set; }
        int isPasswordSet { get; }
        int isAdminPasswordSet { get; }
        RequireAdminPassword adminPasswordRequired { get; set; }
        int allowRemoteAdmin { get; set; }
        int useWindowsSecurity { get; set; }
        WindowAppearance idleAppearance { get; set; }
        WindowAppearance connectedAppearance { get; set; }
        int beepOnConnect { get; set; }
        int beepEvery { get; set; }
        HostNotificationFlags hostNotifications { get; set; }
        int showBugPanel { get; set; }
        SuppressKeys keySuppression { get; set; }
        int lockWorkstationOnDisconnect { get; set; }
        int lockWorkstationOnDefault { get; set; }
        int sensitiveToLockScreen { get; set; }
        int reboot { get; set; }
        int logoutOnDisconnect { get; set; }
        HostAccess access { get; set; }
        object accessTimes { get; set; }
        HostPermission permission { get; set; }
        int grantTime { get; set; }
        int requestTime { get; set; }
        int accessControlPanel { get; set; }
        HostServicesEnabledEnum hostServicesEnabled { get; set; }
        int hostServicesAllowed { get; }
        ManageVisualEffectsMode manageVisualEffects { get; set; }
        VisualEffectsFlags visualEffects { get; set; }
        int useEncryption { get; set; }
        string supportedCiphers { get; }
        string preferredCiphers { get; set; }
        int connectByGateway { get; set; }
        int configByGateway { get; set; }
        int preferUserMode { get; set; }
        int allowKernelMode { get; set; }
        int attachAtStartup { get; set; }
        int kernelmodeWaitTimeoutMS { get; set; }
        int kernelmodeRingBufferSizeKB { get; set; }
        int citrixDesktopOnly { get; set; }
        IProxyUserModeProfile currentUserModeProfile { get; set; }
        IProxyUserModeProfiles getUserModeProfiles();
        IProxyProtocolDescriptors getProtocols();
        IProxyGatewayConfigs getGatewayConfigs();
        IProxyGatewayConfig addGatewayConfig(string bstrProtocol, string bstrStationSpecifier, GatewayConfigControlMode eControlMode, int nOrdinal, int lFlags);
        IProxyLicenseSummary licenseSummary { get; }
        IProxyNamedValuesEdit extensiontags { get; }
        IProxySecurity settingsSecurity { get; }
        IProxySecurity serviceSecurity { get; }
        IProxySecurity adminSecurity { get; }
        IProxySecurity tsUsers { get; }
    }

    public interface IProxyHostSettings2 : IProxyHostSettings
    {
        HostConsoleWatermarkFlags hostConsoleWatermark { get; set; }
    }

    public interface IProxyHostStatus
    {
        HostState runState { get; }
        string version { get; }
        IProxyVersion hostVersion { get; }
        int transience { get; }
        int sessionID { get; }
        string connectAddress { get; }
        string connectName { get; }
        uint hostCaps { get; }
    }

    public interface IProxyDiagnostics : IEnumerable
    {
    }

    public interface IProxyDiagnostic
    {
        string key { get; }
        object timestamp { get; }
        string value { get; }
    }
}
