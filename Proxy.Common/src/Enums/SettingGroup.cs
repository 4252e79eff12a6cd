/*
 * Setting groups from General through AccessExternal count 0 to 13 in order, and the last four get
 * explicit values 14 to 17. The aliases below reuse those values, so Behavior and PublicSettings
 * both equal General (0) and EMail equals SMTP (17).
 */
namespace Proxy.Common.Enums
{
    public enum SettingGroup
    {
        General = 0,
        Auditing,
        Protocols,
        Encryption,
        Schedule,
        Recording,
        Network,
        Grouping,
        Information,
        AutoRecording,
        WebConsole,
        HostonDemand,
        AccessInternal,
        AccessExternal,
        /// <summary>
        /// These four are declared from 17 down to 14; their values come from the explicit numbers,
        /// not their position.
        /// </summary>
        SMTP = 17,
        DataRetention = 16,
        PIMSettings = 15,
        OnDemadAppsUrl = 14,
        // The names the gateway SDK (047) and its security library (048) use.
        Behavior = General,
        PublicSettings = General,
        GatewayInfo = Information,
        AuditLog = Auditing,
        Protocol = Protocols,
        GatewayProtocols = Protocols,
        GatewaySchedule = Schedule,
        LocalNetworkAddresses = Network,
        HostGrouping = Grouping,
        HostGroupingRules = Grouping,
        DataCollectionPolicies = Recording,
        DataCollectionDatabase = DataRetention,
        RecordingRetention = DataRetention,
        DataCollectionRecordHodTab = AutoRecording,
        EMail = SMTP,
        GatewayAccessibility = AccessInternal,
        ConnectionInternal = AccessInternal,
        GatewayAccessibilityExternal = AccessExternal,
        ConnectionExternal = AccessExternal,
        OnDemandApps = OnDemadAppsUrl,
        OnDemand = HostonDemand,
        EmulatorConfiguration = HostonDemand,
    }
}
