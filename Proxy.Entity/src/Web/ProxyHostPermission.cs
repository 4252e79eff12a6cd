/*
 * One flat set of flags with no logic: each bool defaults to false, so a new instance marks
 * nothing editable and no feature supported until the caller sets each flag. HostSetting keeps one
 * of these beside the settings it governs, and nothing ties a flag to the setting item it is named
 * for.
 */
using System;

namespace Proxy.Entity.Web
{
    /// <summary>
    /// What the signed-in account may do on a host and what the host supports.
    /// </summary>
    public class ProxyHostPermission
    {
        /// <summary>
        /// Flags ending in Editable are set one by one; setting one changes no other, so an
        /// Editable flag can be true while the matching Support flag is false.
        /// </summary>
        public bool AccessControlPanelEditable { get; set; }

        public bool AccessEditable { get; set; }

        public bool AccessTimesEditable { get; set; }

        public bool AdminPasswordEditable { get; set; }

        public bool AdminPasswordRequiredEditable { get; set; }

        public bool AdminSecurityEditable { get; set; }

        public bool AllowKernelModeEditable { get; set; }

        public bool AllowRemoteAdminEditable { get; set; }

        public bool AttachAtStartupEditable { get; set; }

        public bool BeepEveryEditable { get; set; }

        public bool BeepOnConnectEditable { get; set; }

        public bool CitrixDesktopOnlyEditable { get; set; }

        public bool ConfigByGatewayEditable { get; set; }

        public bool ConnectByGatewayEditable { get; set; }

        public bool ConnectedAppearanceEditable { get; set; }

        public bool EmergencyPasswordEditable { get; set; }

        public bool ExtensionTagsEditable { get; set; }

        public bool GatewayConfigsEditable { get; set; }

        public bool GrantTimeEditable { get; set; }

        public bool HostNotificationsEditable { get; set; }

        /// <summary>
        /// A separate flag that is not computed from the Hostadmin, Hostservice or Hostsettings
        /// read flags below it.
        /// </summary>
        public bool HostReadAnyPermissions { get; set; }

        public bool HostServicesEditable { get; set; }

        /// <summary>
        /// The Hostadmin, Hostservice and Hostsettings flags stand apart from the Editable flags; a
        /// true Hostsettings write flag does not turn any Editable flag on.
        /// </summary>
        public bool HostadminPauseResumeScreenCap { get; set; }

        public bool HostadminReadHostStatus { get; set; }

        public bool HostadminReadPermissions { get; set; }

        public bool HostadminTakeOwnership { get; set; }

        public bool HostadminTerminateConnection { get; set; }

        public bool HostadminWritePermissions { get; set; }

        public bool HostserviceReadPermissions { get; set; }

        public bool HostserviceTakeOwnership { get; set; }

        public bool HostserviceWritePermissions { get; set; }

        public bool HostsettingsRead { get; set; }

        public bool HostsettingsReadConfiguration { get; set; }

        public bool HostsettingsReadGatewayConfigs { get; set; }

        public bool HostsettingsReadLicenses { get; set; }

        public bool HostsettingsReadPermissions { get; set; }

        public bool HostsettingsReadWriteExtensionTags { get; set; }

        public bool HostsettingsTSRead { get; set; }

        public bool HostsettingsTakeOwnership { get; set; }

        public bool HostsettingsWrite { get; set; }

        public bool HostsettingsWriteAccess { get; set; }

        public bool HostsettingsWriteEx { get; set; }

        public bool HostsettingsWriteGatewayConfigs { get; set; }

        public bool HostsettingsWriteLicenses { get; set; }

        public bool HostsettingsWritePermissions { get; set; }

        public bool IdleAppearanceEditable { get; set; }

        public bool KernelRingBufferSizeEditable { get; set; }

        public bool KernelWaitTimeoutEditable { get; set; }

        public bool KeySuppressionEditable { get; set; }

        public bool LicensesEditable { get; set; }

        public bool LockWorkstationOnDefaultEditable { get; set; }

        public bool LockWorkstationOnDisconnectEditable { get; set; }

        public bool LogoutOnDisconnectEditable { get; set; }

        public bool ManageVisualEffectsEditable { get; set; }

        public bool NormalizePerformanceEditable { get; set; }

        public bool PasswordEditable { get; set; }

        /// <summary>
        /// Not tied to HostSetting.HostConnectionPermission; the flag and that item are set apart.
        /// </summary>
        public bool PermissionEditable { get; set; }

        public bool PreferUserModeEditable { get; set; }

        public bool PreferredCiphersEditable { get; set; }

        public bool ProtocolsEditable { get; set; }

        public bool RebootEditable { get; set; }

        public bool RequestTimeEditable { get; set; }

        public bool RunningLocalSettingsAsNormalUser { get; set; }

        public bool ScreenBlankingEditable { get; set; }

        public bool SecurityProxyEditable { get; set; }

        public bool SensitiveToLockScreenEditable { get; set; }

        public bool ServiceSecurityEditable { get; set; }

        public bool SetSecurityPermissions { get; set; }

        public bool SettingsSecurityEditable { get; set; }

        public bool ShowBugPanelEditable { get; set; }

        public bool StationNameEditable { get; set; }

        /// <summary>
        /// Support flags, from here to SupportWebSocketProtocols, are set independently and none
        /// implies another, so SupportKernelModeAdvSettings can be true while SupportKernelMode is
        /// false.
        /// </summary>
        public bool SupportAddressRestrictionsIP { get; set; }

        public bool SupportAddressRestrictionsTCP { get; set; }

        public bool SupportAllowRemoteAdmin { get; set; }

        public bool SupportAltPorts { get; set; }

        public bool SupportCitrixDesktopOnly { get; set; }

        public bool SupportConfigByGateway { get; set; }

        public bool SupportControlConnections { get; set; }

        public bool SupportDisableAeroGlass { get; set; }

        public bool SupportDropAllowAccessInControlPanel { get; set; }

        public bool SupportDropProtocolIPX { get; set; }

        public bool SupportExtensionTags { get; set; }

        public bool SupportGatewayCapabilities { get; set; }

        public bool SupportHextileEncoding { get; set; }

        public bool SupportHostActiveUsers { get; set; }

        public bool SupportHostNotifications { get; set; }

        public bool SupportHostServicesEnabled { get; set; }

        public bool SupportKernelMode { get; set; }

        public bool SupportKernelModeAdvSettings { get; set; }

        public bool SupportKernelModeVersionCheck { get; set; }

        public bool SupportLockWorkstationOnDefault { get; set; }

        public bool SupportLockWorkstationOnDisconnect { get; set; }

        public bool SupportLogoutOnDisconnect { get; set; }

        public bool SupportManageVisualEffects { get; set; }

        /// <summary>
        /// For flags named SupportNo..., the default is also false, so a fresh instance reports
        /// none of those either; each must be set deliberately like the others.
        /// </summary>
        public bool SupportNoAccess { get; set; }

        public bool SupportNoAccessTimes { get; set; }

        public bool SupportNoAdvancedCaptureSettings { get; set; }

        public bool SupportNoAppearance { get; set; }

        public bool SupportNoBeep { get; set; }

        public bool SupportNoConfigureEncryption { get; set; }

        public bool SupportNoConnectionRestrictions { get; set; }

        public bool SupportNoLicense { get; set; }

        public bool SupportNoPeerToPeer { get; set; }

        public bool SupportNoPermissionToConnect { get; set; }

        public bool SupportNoSimplePassword { get; set; }

        public bool SupportNoUDP { get; set; }

        public bool SupportNormalizePerformance { get; set; }

        public bool SupportPermitScreenBlankingOnConnect { get; set; }

        public bool SupportPermitScreenBlankingOnStartup { get; set; }

        public bool SupportPreferredCiphers { get; set; }

        public bool SupportProtocolTCP { get; set; }

        public bool SupportRebootOnDisconnect { get; set; }

        /// <summary>
        /// The underscore and suffix are part of the property name, so any code that refers to it
        /// by name, such as reflection or serialization, must use it as spelled.
        /// </summary>
        public bool SupportRemoteSecurity_v9 { get; set; }

        public bool SupportRemoteSysInfoReport { get; set; }

        public bool SupportRunningAsRootInstance { get; set; }

        public bool SupportSecurityProxy { get; set; }

        public bool SupportSensitiveToLockScreen { get; set; }

        public bool SupportShowBugPanel { get; set; }

        public bool SupportTSSettings { get; set; }

        public bool SupportTSUsers { get; set; }

        public bool SupportTerminalServices { get; set; }

        public bool SupportUseEncryption { get; set; }

        public bool SupportUseWindowsSecurity { get; set; }

        public bool SupportUserModeProfiles { get; set; }

        public bool SupportUserModeScreenCapture { get; set; }

        public bool SupportWatermarks { get; set; }

        public bool SupportWebSocketProtocols { get; set; }

        /// <summary>
        /// SuppressAlwaysSupported and SuppressEnabledSupported are two separate flags; both may be
        /// true at once, and this class checks no combination.
        /// </summary>
        public bool SuppressAlwaysSupported { get; set; }

        public bool SuppressEnabledSupported { get; set; }

        /// <summary>
        /// TSSettingsEditable, TSUsersEditable and TSUsersReadPermissions stand apart from
        /// SupportTSSettings and SupportTSUsers, which are set on their own.
        /// </summary>
        public bool TSSettingsEditable { get; set; }

        public bool TSUsersEditable { get; set; }

        public bool TSUsersReadPermissions { get; set; }

        public bool UseEncryptionEditable { get; set; }

        public bool UseWindowsSecurityEditable { get; set; }

        public bool UserModeProfilesEditable { get; set; }

        public bool VisualEffectsEditable { get; set; }

        public bool WatermarksEditable { get; set; }
    }
}
