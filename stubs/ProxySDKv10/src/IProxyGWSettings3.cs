// Stand-in for the gateway's ProxySDKv10 COM type library: declarations the gateway SDK (047) and its
// security library (048) carried, moved here so one copy serves every part.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ProxySDKv10
{
    /// <summary>
    /// Interface IProxyGWSettings3
    /// </summary>
    [ComImport]
    [Guid("F6323571-2910-11E2-A0AC-005056C00008")]
    public interface IProxyGWSettings3 : IProxyGWSettings2
    {
        /// <summary>
        /// Member order in this interface fixes the COM vtable slots that follow those inherited
        /// from IProxyGWSettings2. Inserting, removing or reordering any declaration shifts every
        /// later slot, so early-bound calls would reach the wrong native method even though the
        /// DispIds stay correct.
        /// </summary>
        [DispId(1)]
        string gatewayName
        {
          // InternalCall with no body means the runtime forwards each accessor to the COM object.
          // Any failing HRESULT reaches the caller as an exception rather than as a return value,
          // since no accessor is marked PreserveSig.
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] get;
          // The string is marshalled as a BSTR on each call, so a .NET null arrives as a null BSTR
          // rather than an empty one. The gateway may treat those two cases differently.
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set;
        }
        
        [DispId(2)]
        HostManagementPolicy HostManagementPolicy
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2)] [param: In] set;
        }
        
        [DispId(3)]
        string recordingDirectory
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(3)] [return: MarshalAs(UnmanagedType.BStr)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(3)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set;
        }
        
        [DispId(4)]
        int maxRecordedSessionSize
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(4)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(4)] [param: In] set;
        }
        
        [DispId(5)]
        int maxRecordedSessionDuration
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(5)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(5)] [param: In] set;
        }
        
        [DispId(6)]
        int maxRecordedSessionAge
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(6)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(6)] [param: In] set;
        }
        
        [DispId(7)]
        int checkpointBytes
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(7)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(7)] [param: In] set;
        }
        
        [DispId(8)]
        int checkpointSeconds
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(8)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(8)] [param: In] set;
        }
        
        [DispId(9)]
        int minCheckpointBytes
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(9)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(9)] [param: In] set;
        }
        
        /// <summary>
        /// DispIds skip 10, 13, 14, 21, 25 and others. Reusing a skipped number for a new member
        /// would make late-bound callers reach it by a number this interface does not otherwise
        /// define.
        /// </summary>
        [DispId(11)]
        IProxyGWSchedule cleanupSchedule
        {
          // Read-only: the schedule is changed through the returned object, not by assigning a new
          // one to this property.
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(11)] [return: MarshalAs(UnmanagedType.Interface)] get;
        }
        
        [DispId(12)]
        IProxyVersion gatewayVersion
        {
          // Read-only interface reference. Each read may yield a new runtime-callable wrapper, so
          // avoid comparing references between reads.
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(12)] [return: MarshalAs(UnmanagedType.Interface)] get;
        }
        
        /// <summary>
        /// Methods use DispIds from 100 upward while properties use the low range. The two ranges
        /// must not overlap, because IDispatch resolves a member by number alone.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(100)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IProxyGWPollSchedules getPollSchedules();
        
        /// <summary>
        /// Every schedule field, including months, days, hours and minutes, crosses as a string, so
        /// no numeric range is checked on the .NET side. Validation and its failures belong to the
        /// gateway, and the returned string is the only result handed back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(101)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string addPollSchedule([In] [MarshalAs(UnmanagedType.BStr)] string bstrProtocol, [In] [MarshalAs(UnmanagedType.BStr)] string bstrAddress, [In] [MarshalAs(UnmanagedType.BStr)] string bstrMonths, [In] [MarshalAs(UnmanagedType.BStr)] string bstrDaysOfMonth, [In] [MarshalAs(UnmanagedType.BStr)] string bstrDaysOfWeek, [In] [MarshalAs(UnmanagedType.BStr)] string bstrHours, [In] [MarshalAs(UnmanagedType.BStr)] string bstrMinutes);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(104)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IProxyProtocolDescriptors getProtocols();
        
        [DispId(15)]
        int maxHostAge
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(15)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(15)] [param: In] set;
        }
        
        [DispId(16)]
        int maxHostStatusAge
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(16)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(16)] [param: In] set;
        }
        
        /// <summary>
        /// This and the other int switches below are plain 32-bit values, not VARIANT_BOOL.
        /// Marshalling them as bool would change the wire format.
        /// </summary>
        [DispId(17)]
        int auditLogToEventLog
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(17)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(17)] [param: In] set;
        }
        
        [DispId(18)]
        int auditLogToTextFile
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(18)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(18)] [param: In] set;
        }
        
        [DispId(19)]
        int auditOnlyLogFailures
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(19)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(19)] [param: In] set;
        }
        
        [DispId(20)]
        string auditOutputFileName
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(20)] [return: MarshalAs(UnmanagedType.BStr)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(20)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set;
        }
        
        [DispId(22)]
        int auditMaxFileAge
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(22)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(22)] [param: In] set;
        }
        
        [DispId(23)]
        AuditRollover auditFileRollover
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(23)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(23)] [param: In] set;
        }
        
        [DispId(24)]
        int auditTransformInterval
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(24)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(24)] [param: In] set;
        }
        
        /// <summary>
        /// Read-only. License state cannot be altered through the settings interface.
        /// </summary>
        [DispId(26)]
        IProxyLicenseSummary licenseSummary
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(26)] [return: MarshalAs(UnmanagedType.Interface)] get;
        }
        
        [DispId(27)]
        int reportUserAuthority
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(27)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(27)] [param: In] set;
        }
        
        [DispId(29)]
        IProxyEncodedCert gatewayCertificate
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(29)] [return: MarshalAs(UnmanagedType.Interface)] get;
          // The certificate is exchanged as an interface pointer. Assigning one hands the gateway
          // a reference to the caller's COM object.
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(29)] [param: In] [param: MarshalAs(UnmanagedType.Interface)] set;
        }
        
        [DispId(33)]
        string localNetworkAddresses
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(33)] [return: MarshalAs(UnmanagedType.BStr)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(33)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set;
        }
        
        [DispId(34)]
        int overrideHostScrCapSettings
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(34)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(34)] [param: In] set;
        }
        
        [DispId(35)]
        int preferUserModeScrCap
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(35)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(35)] [param: In] set;
        }
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(106)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IProxyUserModeProfiles getUserModeProfiles();
        
        /// <summary>
        /// Setting this property passes an interface pointer. Pass an object taken from
        /// getUserModeProfiles, because it must be a COM object the gateway can use.
        /// </summary>
        [DispId(36)]
        IProxyUserModeProfile currentUserModeProfile
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(36)] [return: MarshalAs(UnmanagedType.Interface)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(36)] [param: In] [param: MarshalAs(UnmanagedType.Interface)] set;
        }
        
        /// <summary>
        /// Read-only counterpart to localNetworkAddresses. The writable property must not be
        /// assumed to equal this one.
        /// </summary>
        [DispId(37)]
        string allLocalNetworkAddresses
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(37)] [return: MarshalAs(UnmanagedType.BStr)] get;
        }
        
        [DispId(38)]
        int autoLogoutWarningSeconds
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(38)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(38)] [param: In] set;
        }
        
        [DispId(39)]
        int autoLogoutAdditionalSeconds
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(39)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(39)] [param: In] set;
        }
        
        [DispId(40)]
        int autoInputTimeoutSeconds
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(40)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(40)] [param: In] set;
        }
        
        /// <summary>
        /// DispId 42 sits ahead of 41 on purpose in the layout. Keep both its position and its
        /// number unchanged, because each feeds a different binding path.
        /// </summary>
        [DispId(42)]
        int autoLogoutReconnectSeconds
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(42)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(42)] [param: In] set;
        }
        
        /// <summary>
        /// This property is declared before DispId 42's neighbour in source but carries DispId 41.
        /// The source order sets the vtable and the DispId sets late-bound dispatch, so sorting the
        /// declarations by DispId would change the vtable layout.
        /// </summary>
        [DispId(41)]
        HostGroupingPolicy globalHostGroupingPolicy
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(41)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(41)] [param: In] set;
        }
        
        [DispId(43)]
        string globalHostGroupingGroup
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(43)] [return: MarshalAs(UnmanagedType.BStr)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(43)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set;
        }
        
        /// <summary>
        /// The returned rule object is a live COM reference. Keep it for as long as the rule must
        /// be edited, and treat an exception as meaning that no rule was added.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(107)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IProxyGWHostGroupingRule addHostGroupingRule([In] HostGroupingRuleType ruleType, [In] [MarshalAs(UnmanagedType.BStr)] string bstrContent, [In] [MarshalAs(UnmanagedType.BStr)] string bstrGroup);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(108)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IProxyGWHostGroupingRules getHostGroupingRules();
        
        [DispId(44)]
        string databaseDriver
        {
          // Driver and database name are read-only here, while databaseServer is writable. Only
          // the server part of the connection can be changed through this interface.
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(44)] [return: MarshalAs(UnmanagedType.BStr)] get;
        }
        
        [DispId(45)]
        string databaseServer
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(45)] [return: MarshalAs(UnmanagedType.BStr)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(45)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set;
        }
        
        [DispId(46)]
        string databaseName
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(46)] [return: MarshalAs(UnmanagedType.BStr)] get;
        }
        
        /// <summary>
        /// The open state comes back as an int, not a bool. Compare it against zero rather than
        /// against one.
        /// </summary>
        [DispId(47)]
        int databaseIsOpen
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(47)] get;
        }
        
        [DispId(48)]
        int cleanEmptyADGroups
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(48)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(48)] [param: In] set;
        }
        
        /// <summary>
        /// Read-only. The security object is reached only through this reference, so permissions on
        /// settings are changed through it.
        /// </summary>
        [DispId(51)]
        IProxySecurity_v9 settingsSecurity
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(51)] [return: MarshalAs(UnmanagedType.Interface)] get;
        }
        
        [DispId(53)]
        string localNetworkAddressExceptions
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(53)] [return: MarshalAs(UnmanagedType.BStr)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(53)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set;
        }
        
        [DispId(54)]
        string trustedDeviceList
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(54)] [return: MarshalAs(UnmanagedType.BStr)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(54)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set;
        }
        
        [DispId(61)]
        int autoRecordingEnabled
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(61)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(61)] [param: In] set;
        }
        
        [DispId(62)]
        string autoRecordingGroups
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(62)] [return: MarshalAs(UnmanagedType.BStr)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(62)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set;
        }
        
        /// <summary>
        /// The assigned value crosses as a COM interface, so the collection given must be a
        /// COM-visible ProxyUserAccounts object and not a plain managed one.
        /// </summary>
        [DispId(63)]
        ProxyUserAccounts autoRecordingUsers
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(63)] [return: MarshalAs(UnmanagedType.Interface)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(63)] [param: In] [param: MarshalAs(UnmanagedType.Interface)] set;
        }
        
        [DispId(64)]
        string gatewayProtocolInternal
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(64)] [return: MarshalAs(UnmanagedType.BStr)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(64)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set;
        }
        
        [DispId(65)]
        string gatewaySpecifierInternal
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(65)] [return: MarshalAs(UnmanagedType.BStr)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(65)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set;
        }
        
        [DispId(66)]
        string gatewayProtocolExternal
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(66)] [return: MarshalAs(UnmanagedType.BStr)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(66)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set;
        }
        
        [DispId(67)]
        string gatewaySpecifierExternal
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(67)] [return: MarshalAs(UnmanagedType.BStr)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(67)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set;
        }
        
        [DispId(72)]
        int webConsoleHideInactiveTab
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(72)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(72)] [param: In] set;
        }
        
        [DispId(73)]
        string webConsoleGatewayMessage
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(73)] [return: MarshalAs(UnmanagedType.BStr)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(73)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set;
        }
        
        [DispId(74)]
        int webConsoleDefaultTableSize
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(74)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(74)] [param: In] set;
        }
        
        [DispId(75)]
        int webConsoleDisplayCustomStyle
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(75)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(75)] [param: In] set;
        }
        
        [DispId(77)]
        string hodStationName
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(77)] [return: MarshalAs(UnmanagedType.BStr)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(77)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set;
        }
        
        [DispId(78)]
        HostPermission hodPermissionToConnect
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(78)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(78)] [param: In] set;
        }
        
        [DispId(79)]
        int hodPermissionToConnectTimeout
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(79)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(79)] [param: In] set;
        }
        
        [DispId(80)]
        int hodLockWorkstationOnDefault
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(80)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(80)] [param: In] set;
        }
        
        [DispId(81)]
        string hodExtensionTag
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(81)] [return: MarshalAs(UnmanagedType.BStr)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(81)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set;
        }
        
        [DispId(82)]
        JsonDeliveryMode hodJsonDeliveryMode
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(82)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(82)] [param: In] set;
        }
        
        [DispId(83)]
        HostServicesEnabledEnum hodHostServicesEnabled
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(83)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(83)] [param: In] set;
        }
        
        [DispId(84)]
        OnDemandAppsModeEnum onDemandAppsMode
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(84)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(84)] [param: In] set;
        }
        
        [DispId(85)]
        string onDemandAppsCustomURL
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(85)] [return: MarshalAs(UnmanagedType.BStr)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(85)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set;
        }
        
        [DispId(86)]
        string hodUserModeProfile
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(86)] [return: MarshalAs(UnmanagedType.BStr)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(86)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set;
        }
        
        [DispId(87)]
        string hodCustomProfile
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(87)] [return: MarshalAs(UnmanagedType.BStr)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(87)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set;
        }
        
        [DispId(88)]
        int preventDeleteRecordings
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(88)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(88)] [param: In] set;
        }
        
        [DispId(89)]
        string smtpHost
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(89)] [return: MarshalAs(UnmanagedType.BStr)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(89)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set;
        }
        
        [DispId(90)]
        string smtpFrom
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(90)] [return: MarshalAs(UnmanagedType.BStr)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(90)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set;
        }
        
        [DispId(91)]
        string smtpUsername
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(91)] [return: MarshalAs(UnmanagedType.BStr)] get;
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(91)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set;
        }
        
        /// <summary>
        /// Write-only property: there is no getter, so a stored password can never be read back
        /// through this interface. A caller that needs to preserve it must keep its own copy, and
        /// an unchanged value must not be re-sent unless overwriting it is intended.
        /// </summary>
        [DispId(92)]
        string smtpPassword
        {
          [MethodImpl(MethodImplOptions.InternalCall)] [DispId(92)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set;
        }
        
        /// <summary>
        /// The message is sent with the SMTP values currently held by the gateway. Set smtpHost,
        /// smtpFrom, smtpUsername and smtpPassword first, or the test reflects the old settings. A
        /// delivery failure surfaces as an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(113)]
        void TestSMTPSettings([In] [MarshalAs(UnmanagedType.BStr)] string bstrTo, [In] [MarshalAs(UnmanagedType.BStr)] string bstrSubject, [In] [MarshalAs(UnmanagedType.BStr)] string bstrBody);
        
        /// <summary>
        /// Takes no arguments and returns nothing. Call it after changing rules so that the gateway
        /// discards what it currently holds for them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(114)]
        void InvalidateTriggerRules();
    }
}
