/*
 * Gathers one gateway's settings for display. Most entries are typed setting items, many int items
 * come with plain int Max and Min bounds, and a few entries are bare strings, ints or bools. Only
 * the constructor's two values are set on creation; everything else is assigned afterwards by
 * whoever builds the object.
 */
using System;

namespace Proxy.Entity.Web
{
    /// <summary>
    /// A gateway's settings as the console shows them; a group the caller may not read stays null.
    /// </summary>
    public class ProxySetting
    {
        /// <summary>
        /// Sets only the browser locale and brand name; every other property starts as null, 0 or
        /// false until assigned, so an unset bound reads the same as a real 0.
        /// </summary>
        public ProxySetting(string locale, string brandName)
        {
            BrowserLocale = locale;
            BrandName = brandName;
        }

        public string BrowserLocale { get; set; }

        public string BrandName { get; set; }

        /// <summary>
        /// The four audit connection entries are plain strings, not setting items, so unlike the
        /// typed entries they carry no name or group of their own.
        /// </summary>
        public string AuditConnectionState { get; set; }

        public string AuditDataProvider { get; set; }

        public string AuditDataSource { get; set; }

        public string AuditDatabase { get; set; }

        public AuditFileRolloverSettingItem AuditFileRollover { get; set; }

        public BoolSettingItem AuditLogToEventLog { get; set; }

        public BoolSettingItem AuditLogToTextFile { get; set; }

        /// <summary>
        /// AuditMaxFileAge is paired with AuditMaxFileAgeMax and AuditMaxFileAgeMin; nothing in
        /// this class checks the item's value against them, so any range check belongs to the code
        /// that fills or reads the object.
        /// </summary>
        public IntSettingItem AuditMaxFileAge { get; set; }

        public int AuditMaxFileAgeMax { get; set; }

        public int AuditMaxFileAgeMin { get; set; }

        public BoolSettingItem AuditOnlyLogFailures { get; set; }

        public StringSettingItem AuditOutputFileName { get; set; }

        public IntSettingItem AuditTransformInterval { get; set; }

        public int AuditTransformIntervalMax { get; set; }

        public int AuditTransformIntervalMin { get; set; }

        /// <summary>
        /// The same unchecked Max and Min pairing follows every IntSettingItem in this class except
        /// HodPermissionToConnectTimeout, which has no bounds of its own.
        /// </summary>
        public IntSettingItem AutoInputTimeoutSeconds { get; set; }

        public int AutoInputTimeoutSecondsMax { get; set; }

        public int AutoInputTimeoutSecondsMin { get; set; }

        public IntSettingItem AutoLogoutAdditionalSeconds { get; set; }

        public int AutoLogoutAdditionalSecondsMax { get; set; }

        public int AutoLogoutAdditionalSecondsMin { get; set; }

        public IntSettingItem AutoLogoutReconnectSeconds { get; set; }

        public int AutoLogoutReconnectSecondsMax { get; set; }

        public int AutoLogoutReconnectSecondsMin { get; set; }

        public IntSettingItem AutoLogoutWarningSeconds { get; set; }

        public int AutoLogoutWarningSecondsMax { get; set; }

        public int AutoLogoutWarningSecondsMin { get; set; }

        public BoolSettingItem AutoRecordingEnabled { get; set; }

        /// <summary>
        /// AutoRecordingGroups and AutoRecordingUsers are list types of their own, separate from
        /// the AutoRecordingEnabled flag; nothing here ties the flag to the lists.
        /// </summary>
        public AutoRecordingGroupsList AutoRecordingGroups { get; set; }

        public AutoRecordingUsersList AutoRecordingUsers { get; set; }

        /// <summary>
        /// CertificateData is typed GatewayStats and HasCertificate is a separate bool; nothing
        /// here derives one from the other, so setting one leaves the other as it was.
        /// </summary>
        public GatewayStats CertificateData { get; set; }

        public IntSettingItem CheckpointBytes { get; set; }

        public int CheckpointBytesMax { get; set; }

        public int CheckpointBytesMin { get; set; }

        public IntSettingItem CheckpointSeconds { get; set; }

        public int CheckpointSecondsMax { get; set; }

        public int CheckpointSecondsMin { get; set; }

        public BoolSettingItem CleanEmptyADGroups { get; set; }

        /// <summary>
        /// ConfigFilePathMaxLength and GatewayNameMaxLength are bare limits held as ints; no string
        /// property in this class is checked or cut against them.
        /// </summary>
        public int ConfigFilePathMaxLength { get; set; }

        /// <summary>
        /// CurrentUserModeProfile and HodCurrentUserModeProfile are two separate ProfileSettingItem
        /// entries; assigning one does not change the other.
        /// </summary>
        public ProfileSettingItem CurrentUserModeProfile { get; set; }

        public StringSettingItem DefaultManagedGroupId { get; set; }

        public StringSettingItem DefaultManagedGroupName { get; set; }

        public StringSettingItem GatewayName { get; set; }

        public int GatewayNameMaxLength { get; set; }

        public StringSettingItem GatewayProtocolExternal { get; set; }

        public StringSettingItem GatewayProtocolInternal { get; set; }

        public GatewaySchedule GatewaySchedule { get; set; }

        public StringSettingItem GatewaySpecifierExternal { get; set; }

        public StringSettingItem GatewaySpecifierInternal { get; set; }

        public StringSettingItem GatewayVersion { get; set; }

        /// <summary>
        /// HTTPSYS, SSL, TCP and UDP each have their own ProtocolSettingItem, set independently of
        /// one another.
        /// </summary>
        public ProtocolSettingItem HTTPSYSProtocol { get; set; }

        public bool HasCertificate { get; set; }

        public StringSettingItem HodAdditionalGateways { get; set; }

        public ProfileSettingItem HodCurrentUserModeProfile { get; set; }

        public ProfileSettingItem HodCustomProfile { get; set; }

        public HodExtensionTagSettingItem HodExtensionTag { get; set; }

        public HostServicesEnabledSettingItem HodHostServicesEnabled { get; set; }

        public HODFileDeliveryModeSettingItem HodJsonDeliveryMode { get; set; }

        public BoolSettingItem HodLockWorkstationOnDefault { get; set; }

        public HostPermissionSettingItem HodPermissionToConnect { get; set; }

        public IntSettingItem HodPermissionToConnectTimeout { get; set; }

        public StringSettingItem HodStationName { get; set; }

        /// <summary>
        /// HodUserModeProfiles and UserModeProfiles share the GatewayUserModeProfileCollection type
        /// but are separate references, so filling one leaves the other null unless it is assigned
        /// too.
        /// </summary>
        public GatewayUserModeProfileCollection HodUserModeProfiles { get; set; }

        public HostGroupingRuleItem HostGroupingRules { get; set; }

        public HostManagementSettingItem HostManagement { get; set; }

        public StringSettingItem LocalNetworkAddressExceptions { get; set; }

        public StringSettingItem LocalNetworkAddresses { get; set; }

        public BoolSettingItem ManageUsers { get; set; }

        public IntSettingItem MaxHostAge { get; set; }

        public int MaxHostAgeMax { get; set; }

        public int MaxHostAgeMin { get; set; }

        public IntSettingItem MaxHostStatusAge { get; set; }

        public int MaxHostStatusAgeMax { get; set; }

        public int MaxHostStatusAgeMin { get; set; }

        public IntSettingItem MaxRecordedSessionAge { get; set; }

        public int MaxRecordedSessionAgeMax { get; set; }

        public int MaxRecordedSessionAgeMin { get; set; }

        public IntSettingItem MaxRecordedSessionDuration { get; set; }

        public int MaxRecordedSessionDurationMax { get; set; }

        public int MaxRecordedSessionDurationMin { get; set; }

        public IntSettingItem MaxRecordedSessionSize { get; set; }

        public int MaxRecordedSessionSizeMax { get; set; }

        public int MaxRecordedSessionSizeMin { get; set; }

        public IntSettingItem MinCheckpointBytes { get; set; }

        public int MinCheckpointBytesMax { get; set; }

        public int MinCheckpointBytesMin { get; set; }

        public StringSettingItem OnDemandAppsCustomURL { get; set; }

        public OnDemandAppsUrlSettingItem OnDemandAppsUrlMode { get; set; }

        public BoolSettingItem OverrideHostScrCapSettings { get; set; }

        public BoolSettingItem PreferUserModeScrCap { get; set; }

        public BoolSettingItem PreventDeleteRecordings { get; set; }

        public StringSettingItem RecordingFileDirectory { get; set; }

        public BoolSettingItem ReportUserAuthority { get; set; }

        public StringSettingItem SMTPFrom { get; set; }

        public StringSettingItem SMTPHost { get; set; }

        /// <summary>
        /// The only SecureStringSettingItem here; like the other SMTP entries it holds a string,
        /// but its type's named constructor takes no value.
        /// </summary>
        public SecureStringSettingItem SMTPUserPassword { get; set; }

        public StringSettingItem SMTPUsername { get; set; }

        public ProtocolSettingItem SSLProtocol { get; set; }

        public ProtocolSettingItem TCPProtocol { get; set; }

        public StringSettingItem TrustedDeviceList { get; set; }

        public ProtocolSettingItem UDPProtocol { get; set; }

        public GatewayUserModeProfileCollection UserModeProfiles { get; set; }

        public IntSettingItem WebConsoleDefaultTableSize { get; set; }

        public int WebConsoleDefaultTableSizeMax { get; set; }

        public int WebConsoleDefaultTableSizeMin { get; set; }

        public BoolSettingItem WebConsoleDisplayCustomStyle { get; set; }

        public StringSettingItem WebConsoleGatewayMessage { get; set; }

        public BoolSettingItem WebConsoleHideInactiveTab { get; set; }
    }
}
