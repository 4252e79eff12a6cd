// Stand-in for the gateway's ProxySDKv10 COM type library: declarations the gateway SDK (047) and its
// security library (048) carried, moved here so one copy serves every part.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ProxySDKv10
{
    /// <summary>
    /// Embedded COM interface for the SDK version object. Only getters are declared, so callers
    /// cannot set these values through this type. The Guid and DispIds must stay as they are for
    /// late-bound and equivalent-type binding to resolve.
    /// </summary>
    [ComImport]
    [Guid("F632334F-2910-11E2-A0AC-005056C00008")]
    public interface IProxyVersion
    {
        [DispId(1)]
        int major
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            get;
        }

        [DispId(2)]
        int minor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(2)]
            get;
        }

        /// <summary>
        /// DispId 3 is not declared here, so buildNo takes 4. Renumbering it to close the gap would
        /// make the call reach a different member.
        /// </summary>
        [DispId(4)]
        int buildNo
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(4)]
            get;
        }

        [DispId(5)]
        string version
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(5)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

    }

    /// <summary>
    /// The gateway's COM interface as the SDK type library declares it, so the Guid, member order and DispIds must match that library exactly
    /// or calls bind to the wrong slot.
    /// </summary>
    [ComImport]
    [DefaultMember("Item")]
    [Guid("F6323456-2910-11E2-A0AC-005056C00008")]
    public interface IProxyUserModeProfiles : System.Collections.IEnumerable
    {
        //
        // Summary:
        //     Returns an enumerator that iterates through a collection.
        //
        // Returns:
        //     An System.Collections.IEnumerator object that can be used to iterate through
        //     the collection.
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        System.Collections.IEnumerator GetEnumerator();

        //
        // Summary:
        //     Gets the profile at the given index
        //
        // Parameters:
        //   varIndex:
        //     The index of the profile.
        [DispId(0)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IProxyUserModeProfile Item([In][MarshalAs(UnmanagedType.Struct)] object varIndex);

    }

    /// <summary>
    /// One screen-capture profile for user mode. Every property has both getter and setter, and
    /// each pair must share one DispId, because dispatch picks the accessor by call kind and not by
    /// a separate id.
    /// </summary>
    [ComImport]
    [Guid("F6323454-2910-11E2-A0AC-005056C00008")]
    public interface IProxyUserModeProfile
    {
        /// <summary>
        /// profileKey uses DispId 99 rather than the next free small number; it is matched by that
        /// id alone, so it has to stay 99.
        /// </summary>
        [DispId(99)]
        string profileKey
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(99)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(99)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(1)]
        string description
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(2)]
        UserModeImageType imageType
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(2)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(2)]
            [param: In]
            set;
        }

        [DispId(3)]
        int imageQuality
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(3)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(3)]
            [param: In]
            set;
        }

        [DispId(4)]
        int fgPollingFrequency
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(4)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(4)]
            [param: In]
            set;
        }

        [DispId(5)]
        int bgPollingFrequency
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(5)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(5)]
            [param: In]
            set;
        }

        [DispId(6)]
        int captureFrequency
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(6)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(6)]
            [param: In]
            set;
        }

        [DispId(7)]
        int bandwidthLimit
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(7)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(7)]
            [param: In]
            set;
        }

    }

    /// <summary>
    /// The enum values are written straight across COM as int; each numeric value, not the member
    /// name, is what the other side reads.
    /// </summary>
    public enum JsonDeliveryMode : int
    {
        jsonDeliveryModeFile = 0,
        jsonDeliveryModeInline = 1,
    }

    /// <summary>
    /// Flag values for license change events. licensepropDeleted is bit 31, shown as int.MinValue
    /// because the underlying type is signed int, and licensepropAdded is bit 30. licensepropAll is
    /// 0, so it carries no bit and cannot be found with a bitwise test; compare for equality
    /// instead.
    /// </summary>
    public enum LicenseProperty : int
    {
        licensepropAll = 0,
        licensepropAdded = 1073741824,
        licensepropDeleted = -2147483648,
    }

    /// <summary>
    /// Ids of lockable host settings, running from lockFirst to lockLast. lockFirst and
    /// lockStationName share 1. 28 and 41 are not defined, so looping from lockFirst to lockLast
    /// also meets those two undefined values. lockLast is 59, one above the highest named setting,
    /// so it works as an exclusive upper bound.
    /// </summary>
    public enum LockedSettings : int
    {
        lockFirst = 1,
        lockStationName = 1,
        lockPassword = 2,
        lockBeepOnConnect = 3,
        lockBeepEvery = 4,
        lockIdleAppearance = 5,
        lockConnectedAppearance = 6,
        lockAccess = 7,
        lockAccessTimes = 8,
        lockPermission = 9,
        lockGrantTime = 10,
        lockRequestTime = 11,
        lockKeySuppression = 12,
        lockScreenBlanking = 13,
        lockReboot = 14,
        lockNormalizePerformance = 15,
        lockSettingsSecurity = 16,
        lockAllowRemoteAdmin = 17,
        lockConfigByGateway = 18,
        lockConnectByGateway = 19,
        lockAccessControlPanel = 20,
        lockLicenses = 21,
        lockLogoutOnDisconnect = 22,
        lockAdminPassword = 23,
        lockAdminPasswordRequired = 24,
        lockUseWindowsSecurity = 25,
        lockSecurityProxy = 26,
        lockEmergencyPassword = 27,
        lockUseEncryption = 29,
        lockConnectSound = 30,
        lockDisconnectSound = 31,
        lockPeriodicSound = 32,
        lockLockWorkstationOnDisconnect = 33,
        lockProtocols = 34,
        lockGatewayConfigs = 35,
        lockServiceSecurity = 36,
        lockAdminSecurity = 37,
        lockVisualEffects = 38,
        lockManageVisualEffects = 39,
        lockCurrentUserModeProfile = 40,
        lockPreferredCiphers = 42,
        lockPreferUserMode = 43,
        lockUserModeProfiles = 44,
        lockHostNotifications = 45,
        lockLockWorkstationOnDefault = 46,
        lockTSSettings = 47,
        lockTSUsers = 48,
        lockExtensionTags = 49,
        lockAllowKernelMode = 50,
        lockAttachAtStartup = 51,
        lockCitrixDesktopOnly = 52,
        lockKernelWaitTimeout = 53,
        lockKernelRingBufferSize = 54,
        lockHostServicesEnabled = 55,
        lockSensitiveToLockScreen = 56,
        lockShowBugPanel = 57,
        lockHostConsoleWatermark = 58,
        lockLast = 59,
    }

    public enum ManageVisualEffectsMode : int
    {
        manageAlways = 0,
        managePermit = 1,
        manageNever = 2,
    }

    public enum OnDemandAppsModeEnum : int
    {
        odaModeWebConsole = 0,
        odaModeOEM = 1,
        odaModeCustom = 2,
    }

    /// <summary>
    /// Values are separate bit positions, 65536 = 0x10000 and 131072 = 0x20000, leaving the low 16
    /// bits free. DESCRIPTION is 0, so it cannot be tested as a bit.
    /// </summary>
    public enum ProxyAccessRightType : int
    {
        PROXY_ACCESS_DESCRIPTION = 0,
        PROXY_ACCESS_SPECIFIC = 65536,
        PROXY_ACCESS_GENERAL = 131072,
    }

    /// <summary>
    /// acctypeInvalid is -1 and acctypeUnknown is 99; neither is next to the valid values 0 and 1,
    /// so range checks have to treat them on their own.
    /// </summary>
    public enum ProxyAccountType : int
    {
        acctypeInvalid = -1,
        acctypeUser = 0,
        acctypeGroup = 1,
        acctypeUnknown = 99,
    }

    public enum ProxySecurityType : int
    {
        sectypeGatewayDataServices = 1,
        sectypeGatewaySettings = 2,
        sectypeGatewayOperations = 3,
        sectypeGroupGroupAccess = 4,
        sectypeGroupHostAccess = 5,
        sectypeGroupSessionAccess = 6,
        sectypeWorkstationHostAccess = 7,
        sectypeWorkstationSessionAccess = 8,
        sectypeHostService = 9,
        sectypeHostAdmin = 10,
        sectypeHostSettings = 11,
        sectypeHostTSUsers = 12,
        sectypeGatewayAutoRecording = 13,
    }

    public enum RequireAdminPassword : int
    {
        requireSameAsConnect = 0,
        requireDifferent = 1,
    }

    /// <summary>
    /// Bit flags naming which gateway settings changed. Each member is a single bit except
    /// settingspropAll. Bits 2, 8, 16384 and 16777216 are not used. settingspropAll is
    /// int.MaxValue, 0x7FFFFFFF, which sets every bit from 0 to 30 including the unused ones, so
    /// testing (flags &amp; x) != 0 against All always matches.
    /// </summary>
    public enum SettingsProperty : int
    {
        settingspropGatewayName = 1,
        settingspropDatabaseServer = 4,
        settingspropHostPolicy = 16,
        settingspropReportUserAuthority = 32,
        settingspropRecordedSessionParams = 64,
        settingspropCheckpointParams = 128,
        settingspropCleanupParams = 256,
        settingspropGatewaySecurity = 512,
        settingspropSettingsSecurity = 1024,
        settingspropMaxHostStatusAge = 2048,
        settingspropAuditParams = 4096,
        settingspropEncryptServerConnection = 8192,
        settingspropSystemGroupsVisible = 32768,
        settingspropOperationSecurity = 65536,
        settingspropRecordingDirectory = 131072,
        settingspropGatewayCertificate = 262144,
        settingspropLocalNetworkAddresses = 524288,
        settingspropScreenCaptureParams = 1048576,
        settingspropMaxHostAge = 2097152,
        settingspropInactivityTimeout = 4194304,
        settingspropHostGroupingPolicy = 8388608,
        settingspropAutoRecording = 33554432,
        settingspropCleanEmptyADGroups = 67108864,
        settingspropGlobalHostGroupingGroup = 134217728,
        settingspropNetworkAccess = 268435456,
        settingspropWebConsole = 536870912,
        settingspropHostOnDemand = 1073741824,
        settingspropAll = 2147483647,
    }

    /// <summary>
    /// Gateway capability ids from gwsupportFirst to gwsupportLast. Unlike LockedSettings,
    /// gwsupportLast equals the last real member, 54, so it is an inclusive bound. 39 and 40 are
    /// not defined.
    /// </summary>
    public enum SupportedGWSettings : int
    {
        gwsupportFirst = 1,
        gwsupportRecording = 1,
        gwsupportAddressRestrictionsTCP = 2,
        gwsupportAddressRestrictionsIP = 3,
        gwsupportv510Notifications = 4,
        gwsupportOperationSecurity = 5,
        gwsupportCleanupSchedule = 6,
        gwsupportCheckCapabilityWorkstations = 7,
        gwsupportAuditLogRollover = 8,
        gwsupportAddressRestrictionsSSL = 9,
        gwsupportPreferredCiphers = 10,
        gwsupportCertificate = 11,
        gwsupportNetworkAddresses = 12,
        gwsupportFIPSMode = 13,
        gwsupportScreenCaptureSettings = 14,
        gwsupportMaxHostAge = 15,
        gwsupportTerminalServices = 16,
        gwsupportHextileEncoding = 17,
        gwsupportWakeOnLAN = 18,
        gwsupportQueueForStatus = 19,
        gwsupportExtensionTags = 20,
        gwsupportAuditDataSource = 21,
        gwsupportProcessID = 22,
        gwsupportListenerAddressBindings = 23,
        gwsupportActiveConcurrentUsers = 24,
        gwsupportHostOnDemand = 25,
        gwsupportInactivityTimeout = 26,
        gwsupport_v802_HostGroupingRules = 27,
        gwsupportEvaluateLocalNetworkAddress = 28,
        gwsupportTransientVDIHosts = 29,
        gwsupportLicenseModelv802 = 30,
        gwsupportStopHostInstance = 31,
        gwsupportUseLDAPS = 32,
        gwsupportHostGroupingRules = 33,
        gwsupportEffectiveSessionSecurity = 34,
        gwsupportNetworkAddressExceptions = 35,
        gwsupportTrustedDeviceList = 36,
        gwsupportRuleActiveDirectoryRoot = 37,
        gwsupportAutoRecording = 38,
        gwsupportSQLServer = 41,
        gwsupportHierarchicalGroups = 42,
        gwsupportExtendedSessionMetadata = 43,
        gwsupportRemoteSysInfoReport = 44,
        gwsupportNoConfigureEncryption = 45,
        gwsupportPreventDeleteRecordings = 46,
        gwsupportAuditNotifications = 47,
        gwsupportSMTPSettings = 48,
        gwsupportHTTPSYS = 49,
        gwsupportMoveHost = 50,
        gwsupportPaging = 51,
        gwsupportAllowExternalLogins = 52,
        gwsupportRuleActiveDirectorySecurityGroups = 53,
        gwsupportHodAdditionalGateways = 54,
        gwsupportLast = 54,
    }

    /// <summary>
    /// Host capability ids. supportFirstOldThing and supportLastOldThing mark a range, 45 to 58; 57
    /// has no name inside it. supportLast equals supportHostConsoleWatermark, 61, so it is an
    /// inclusive bound.
    /// </summary>
    public enum SupportedSettings : int
    {
        supportFirst = 1,
        supportPermitKeySuppression = 1,
        supportKeySuppressionOnStartup = 2,
        supportPermitScreenBlankingOnConnect = 3,
        supportPermitScreenBlankingOnStartup = 4,
        supportRebootOnDisconnect = 5,
        supportLogoutOnDisconnect = 6,
        supportGatewayCapabilities = 7,
        supportConfigByGateway = 8,
        supportUseWindowsSecurity = 9,
        supportSecurityProxy = 10,
        supportAllowRemoteAdmin = 11,
        supportNormalizePerformance = 12,
        supportUseEncryption = 13,
        supportLockWorkstationOnDisconnect = 14,
        supportManageVisualEffects = 15,
        supportProtocolTCP = 16,
        supportAltPorts = 17,
        supportAddressRestrictionsTCP = 18,
        supportAddressRestrictionsIP = 19,
        supportPreferredCiphers = 20,
        supportControlConnections = 21,
        supportUserModeProfiles = 22,
        supportHostNotifications = 23,
        supportLockWorkstationOnDefault = 24,
        supportKernelMode = 25,
        supportUserModeScreenCapture = 26,
        supportTSSettings = 27,
        supportHextileEncoding = 28,
        supportDropAllowAccessInControlPanel = 29,
        supportTerminalServices = 30,
        supportTSUsers = 31,
        supportDisableAeroGlass = 32,
        supportExtensionTags = 33,
        supportRunningAsRootInstance = 34,
        supportHostActiveUsers = 35,
        supportCitrixDesktopOnly = 36,
        supportKernelModeAdvSettings = 37,
        supportDropProtocolIPX = 38,
        supportRemoteSecurity_v9 = 39,
        supportWebsocketProtocols = 40,
        supportHostServicesEnabled = 41,
        supportSensitiveToLockScreen = 42,
        supportStatusReportingProtocol = 43,
        supportShowBugPanel = 44,
        supportFirstOldThing = 45,
        supportNoSimplePassword = 45,
        supportNoBeep = 46,
        supportNoAppearance = 47,
        supportNoAccess = 48,
        supportNoAccessTimes = 49,
        supportNoPermissionToConnect = 50,
        supportNoConfigureEncryption = 51,
        supportNoConnectionRestrictions = 52,
        supportNoLicense = 53,
        supportNoPeerToPeer = 54,
        supportNoUDP = 55,
        supportNoAdvancedCaptureSettings = 56,
        supportLastOldThing = 58,
        supportRemoteSysInfoReport = 59,
        supportInstallHostUpgrade = 60,
        supportHostConsoleWatermark = 61,
        supportLast = 61,
    }

    public enum SuppressKeys : int
    {
        suppressAlways = 0,
        suppressPermit = 1,
        suppressNever = 2,
    }

    /// <summary>
    /// usercatLast equals usercatLimitedAdmin, 4, so it is an inclusive bound. usercatUnknown is -1
    /// and lies outside the range that starts at usercatSystem, 0.
    /// </summary>
    public enum UserCategoryEnum : int
    {
        usercatUnknown = -1,
        usercatSystem = 0,
        usercatAdministrator = 1,
        usercatMaster = 2,
        usercatPersonal = 3,
        usercatLimitedAdmin = 4,
        usercatLast = 4,
    }

    /// <summary>
    /// Values start at 1; 0 is not defined, so a default(UserModeImageType) is not a valid image
    /// type.
    /// </summary>
    public enum UserModeImageType : int
    {
        imagetypeJPEG = 1,
        imagetypeHDPhoto = 2,
        imagetypeJPEG2000 = 3,
        imagetypeHextile = 4,
        imagetypeBMP = 5,
        imagetypeBMPXOR = 6,
    }

    /// <summary>
    /// Bit flags that can be combined. v50_veAllEffects, 127, is the seven bits from
    /// veActiveDesktop to veScreenSaver. veAllEffects, 255, adds veAeroGlass, 128. Testing against
    /// 127 therefore leaves out Aero glass.
    /// </summary>
    public enum VisualEffectsFlags : int
    {
        veNone = 0,
        veActiveDesktop = 1,
        veWallPaper = 2,
        veMouseEffects = 4,
        veFontSmoothing = 8,
        veWindowEffects = 16,
        veFullDrag = 32,
        veScreenSaver = 64,
        v50_veAllEffects = 127,
        veAeroGlass = 128,
        veAllEffects = 255,
    }

    /// <summary>
    /// Only 0 and 2 are defined; 1 has no name here.
    /// </summary>
    public enum WindowAppearance : int
    {
        windowHide = 0,
        windowIcon = 2,
    }

    /// <summary>
    /// Event delegates for the gateway object's source interface. The signatures must match the COM
    /// event methods, or the sink cannot be connected. The hr arguments are HRESULTs sent as int.
    /// </summary>
    public delegate void _ProxyGWEvents_onConnectFailedEventHandler(int hr);

    public delegate void _ProxyGWEvents_onConnectProgressEventHandler(int nProgress);

    public delegate void _ProxyGWEvents_onConnectSucceededEventHandler();

    public delegate void _ProxyGWEvents_onDisconnectEventHandler(int hrResult);

    /// <summary>
    /// eFlags is a set of bit flags showing which parts of the passed object changed; the object
    /// comes across as a COM interface pointer.
    /// </summary>
    public delegate void _ProxyGWEvents_onGatewayReportDataChangedEventHandler(GatewayReportProperty eFlags, [MarshalAs(UnmanagedType.Interface)] IProxyGWGatewayReport pReport);

    public delegate void _ProxyGWEvents_onGroupDataChangedEventHandler(GroupProperty eFlags, [MarshalAs(UnmanagedType.Interface)] IProxyGWGroup pGroup);

    public delegate void _ProxyGWEvents_onLicenseDataChangedEventHandler(LicenseProperty eFlags, [MarshalAs(UnmanagedType.Interface)] IProxyLicense pLicense);

    public delegate void _ProxyGWEvents_onRecordingDataChangedEventHandler(ActiveRecordingProperty eFlags, [MarshalAs(UnmanagedType.Interface)] IProxyGWActiveRecording pActiveRecording);

    /// <summary>
    /// eFlags uses the SettingsProperty bits, and may be settingspropAll.
    /// </summary>
    public delegate void _ProxyGWEvents_onSettingsDataChangedEventHandler(SettingsProperty eFlags, [MarshalAs(UnmanagedType.Interface)] IProxyGWSettings pSettings);

    /// <summary>
    /// Event delegates for the host object's source interface. They follow the same matching rule
    /// as the gateway delegates.
    /// </summary>
    public delegate void _ProxyHAEvents_onConnectFailedEventHandler(int hr);

    public delegate void _ProxyHAEvents_onConnectProgressEventHandler([In] int nProgress);

    public delegate void _ProxyHAEvents_onConnectSucceededEventHandler();

    public delegate void _ProxyHAEvents_onDisconnectEventHandler(int hrResult);

    public delegate void _ProxyHAEvents_onHostReportChangedEventHandler([In] HostReportProperty eFlags, [In][MarshalAs(UnmanagedType.Interface)] IProxyHAHostReport pHostReport);

    public delegate void _ProxyHAEvents_onHostStatusReportProgressEventHandler([In] int nActivity, [In][MarshalAs(UnmanagedType.BStr)] string bstrInformation);

    /// <summary>
    /// Unlike the gateway settings event, this passes a single DispId of the changed property
    /// instead of a flag set.
    /// </summary>
    public delegate void _ProxyHAEvents_onSettingsChangedEventHandler(int dispid);

    /// <summary>
    /// hr is marshalled as UnmanagedType.Error, so it is an HRESULT in an int. pCertError comes
    /// across as a COM interface.
    /// </summary>
    public delegate void _ProxyHAEvents_onTestGatewayConnectionReportEventHandler([In][MarshalAs(UnmanagedType.BStr)] string bstrProtocol, [In][MarshalAs(UnmanagedType.BStr)] string bstrGatewayStationSpecifier, [In][MarshalAs(UnmanagedType.Error)] int hr, [In][MarshalAs(UnmanagedType.Interface)] IProxyCertError pCertError);
}
