/*
 * Gathers one host's settings for the console: the constructor fixes the locale, the permission
 * and the two time formats, and the caller fills every other property afterwards. Most values are
 * wrapped in a setting item keyed by HostSettingGroup; a few are bare values. Until assigned, each
 * item property is null, so readers must check for null before use.
 */
using System;

namespace Proxy.Entity.Web
{
    /// <summary>
    /// A host's settings as the console shows them, with what the caller may read and change (HostPermission).
    /// </summary>
    public class HostSetting
    {
        /// <summary>
        /// All four arguments are stored unchanged; a null permission is accepted here and only
        /// shows up when a reader dereferences HostPermission.
        /// </summary>
        public HostSetting(string locale, ProxyHostPermission hostPermission, string dateTimeFormat, string timeFormat)
        {
            BrowserLocale = locale;
            HostPermission = hostPermission;
            DateTimeFormat = dateTimeFormat;
            TimeFormat = timeFormat;
        }

        public string BrowserLocale { get; set; }

        public HostBoolSettingItem AccessControlPanel { get; set; }

        /// <summary>
        /// Raw bytes with no wrapper item, so it carries no group, name or locale of its own.
        /// </summary>
        public byte[] AccessTimesBytes { get; set; }

        public HostSecureStringSettingItem AdminPassword { get; set; }

        public HostBoolSettingItem AllowKernelMode { get; set; }

        public HostBoolSettingItem AllowRemoteAdmin { get; set; }

        public HostBoolSettingItem AttachAtStartup { get; set; }

        public HostBoolSettingItem BeepEvery { get; set; }

        public HostIntSettingItem BeepInterval { get; set; }

        public HostBoolSettingItem BeepOnConnect { get; set; }

        public HostBoolSettingItem CitrixDesktopOnly { get; set; }

        /// <summary>
        /// A bare int rather than a setting item; it sits beside CitrixDesktopOnly, but nothing
        /// here links the two.
        /// </summary>
        public int CitrixLicenseCount { get; set; }

        public HostBoolSettingItem ConfigByGatewayOnly { get; set; }

        public HostBoolSettingItem ConnectByGatewayOnly { get; set; }

        public WindowAppearanceSettingItem ConnectedAppearance { get; set; }

        public HostStringSettingItem ConnectedName { get; set; }

        public HostProfileSettingItem CurrentUserModeProfile { get; set; }

        public string DateTimeFormat { get; set; }

        public ExtensionTagsItem ExtensionTags { get; set; }

        /// <summary>
        /// Bare values like this one, IsTSSettingSupported, IsTSTemplateMode, TSSessionId and
        /// Transience have no item wrapper, so they start as false or zero rather than null.
        /// </summary>
        public bool FileTransferCapabilityEnabled { get; set; }

        public GatewayConfigsItem GatewayConfigs { get; set; }

        public HostIntSettingItem GrantTime { get; set; }

        public HostAccessSettingItem HostAccess { get; set; }

        public PermissionSettingItem HostConnectionPermission { get; set; }

        public HostDiagnoticsItem HostDiagnoticsItem { get; set; }

        public HostLicenseItem HostLicenses { get; set; }

        public HostNotificationsSettingItem HostNotifications { get; set; }

        /// <summary>
        /// Settable after construction too, so the value passed to the constructor can be replaced;
        /// nothing keeps it in step with HostConnectionPermission.
        /// </summary>
        public ProxyHostPermission HostPermission { get; set; }

        public HostServicesEnabledItem HostServicesEnabled { get; set; }

        public HostStringSettingItem HostVersion { get; set; }

        public HostProtocolSettingItem IPXProtocol { get; set; }

        public WindowAppearanceSettingItem IdleAppearance { get; set; }

        public HostBoolSettingItem IsAdminPasswordSet { get; set; }

        public HostBoolSettingItem IsPasswordSet { get; set; }

        public bool IsTSSettingSupported { get; set; }

        public bool IsTSTemplateMode { get; set; }

        public HostIntSettingItem KernelmodeRingBufferSizeKB { get; set; }

        public HostIntSettingItem KernelmodeWaitTimeoutMS { get; set; }

        public SuppressKeysSettingItem KeySuppression { get; set; }

        public HostBoolSettingItem LockWorkstationOnDefault { get; set; }

        public HostBoolSettingItem LockWorkstationOnDisconnect { get; set; }

        public HostBoolSettingItem LogoutOnDisconnect { get; set; }

        public ManageVisualEffectsSettingItem ManageVisualEffects { get; set; }

        public HostBoolSettingItem PreferUserMode { get; set; }

        public HostBoolSettingItem RebootComputerOnDisconnect { get; set; }

        public HostIntSettingItem RequestTime { get; set; }

        public RequireAdminPaswordSettingItem RequireAdminPasword { get; set; }

        public HostBoolSettingItem SensitiveToLockScreen { get; set; }

        public HostBoolSettingItem ShowBugPanel { get; set; }

        public HostSecureStringSettingItem SimplePassword { get; set; }

        public HostStringSettingItem StationName { get; set; }

        public HostProtocolSettingItem TCPProtocol { get; set; }

        public int TSSessionId { get; set; }

        public string TimeFormat { get; set; }

        public int Transience { get; set; }

        public HostProtocolSettingItem UDPProtocol { get; set; }

        public EncryptionSettingItem UseEncryption { get; set; }

        public HostBoolSettingItem UseWindowsSecurity { get; set; }

        /// <summary>
        /// A list of profiles, while CurrentUserModeProfile holds one profile in its own item; this
        /// class does not check that the current one appears in the list.
        /// </summary>
        public HostUserModeProfileCollection UserModeProfiles { get; set; }

        public VisualEffectsFlagsSettingItem VisualEffects { get; set; }

        public HostBoolSettingItem WatermarkConnections { get; set; }

        public HostBoolSettingItem WatermarkMonitors { get; set; }

        public HostStringSettingItem WorkstationID { get; set; }
    }
}
