// Stand-in for the enumerations of the gateway's ProxySDKv10 COM type library that the gateway SDK
// (047) and its security library (048) use: only the members they name. Values follow the
// same-named enumerations of Proxy.Common (034) and the host settings (012).
using System;

namespace ProxySDKv10
{
    public enum GatewayReportType
    {
        gatewayreportSysInfo = 1,
    }

    [Flags]
    public enum GatewayReportProperty
    {
        gatewayreportpropStatus = 1,
        gatewayreportpropAdded = 1 << 30,
        gatewayreportpropDeleted = 1 << 31,
    }

    public enum HostReportType
    {
        hostreportSysInfo = 1,
        hostreportInstall = 2,
    }

    [Flags]
    public enum HostReportProperty
    {
        hostreportStatus = 1,
        hostreportAdded = 1 << 30,
        hostreportDeleted = 1 << 31,
    }

    [Flags]
    public enum GroupProperty
    {
        groupprop_changed = 1,
        groupprop_added = 1 << 30,
        groupprop_deleted = 1 << 31,
    }

    [Flags]
    public enum GroupType : uint
    {
        groupTypeNormal = 0,
        groupTypeSticky = 1 << 16,
    }

    public enum HostManagementPolicy
    {
        ManageNone = 0,
        ManageWorkstations,
        ManageUsers,
        ManageBoth,
    }

    public enum HostGroupingPolicy
    {
        hostgrouppolicyManagement = 0,
        hostgrouppolicyRuleGroupsOnly,
        hostgrouppolicyAdditiveOnly,
        hostgrouppolicyManageIfMatched,
    }

    public enum HostGroupingRuleType
    {
        hostgroupruleOrganizationalUnit = 0,
        hostgroupruleIPv4Address,
        hostgroupruleExtensionTag,
        hostgroupruleSecurityGroups,
    }

    public enum GatewayConfigSecurityModel
    {
        securitymodelNew = 0,
        securitymodelSharedSecret = 1,
        securitymodelWindowsAuth = 2,
        securitymodelWindowsAuthOnly = 3,
    }

    public enum HostPermission
    {
        permitNone = 0,
        permitGrant = 1,
        permitRequest = 2,
    }

    [Flags]
    public enum HostServicesEnabledEnum
    {
        none = 0,
    }

    public enum HostAccess
    {
        accessPermit = 0,
        accessLocked = 1,
        accessTime = 2,
    }

    public enum HostState
    {
        stateNotRunning,
        stateRunningDisabled,
        stateRunningNotConnected,
        stateRunningConnected,
    }

    [Flags]
    public enum HostNotificationFlags
    {
        notifyNothing = 0,
        notifyOnConnectDisconnect = 1,
        notifyOnFileTransferOperations = 2,
        notifyShowActiveUsersAtConnect = 0x010000,
    }

    [Flags]
    public enum HostConsoleWatermarkFlags
    {
        watermarkNone = 0,
        watermarkMonitors = 2,
        watermarkConnectionInfo = 4,
    }

    /// <summary>Which change notifications a host connection sends.</summary>
    public enum HostNotification
    {
        hostnotifyReports = 1,
    }

    /// <summary>The counts a licence summary answers for (checkCapability).</summary>
    public enum LimitedCapability
    {
        limited_LICENSE_MODEL = 1,
        limited_MAX_MANAGED_HOSTS_PRO,
        limited_MAX_MANAGED_HOSTS_ADV,
        limited_MAX_MANAGED_HOSTS_PRO_TSSESSION,
        limited_MAX_MANAGED_HOSTS_PRO_REMOTE_CONTROL,
        limited_MAX_MANAGED_HOSTS_PRO_VIRTUAL_DESKTOP,
        limited_MAX_CONCURRENT_ADMINS_PRO,
        limited_MAX_CONCURRENT_MASTERS_PRO,
        limited_MAX_CONCURRENT_USERS_PRO,
        limited_USED_MANAGED_HOSTS,
        limited_USED_MANAGED_HOSTS_TSSESSION,
        limited_USED_MANAGED_HOSTS_REMOTE_CONTROL,
        limited_USED_MANAGED_HOSTS_REMOTE_CONTROL_PINNED,
        limited_USED_MANAGED_HOSTS_VIRTUAL_DESKTOP,
        limited_USED_CONCURRENT_ADMINS,
        limited_USED_CONCURRENT_MASTERS,
        limited_USED_CONCURRENT_USERS,
        limited_USED_CONCURRENT_LIMITEDADMINS,
    }
}
