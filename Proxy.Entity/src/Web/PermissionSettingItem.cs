/*
 * Holds the same HostPermission value type as HostPermissionSettingItem, but keyed by
 * HostSettingGroup instead of SettingGroup.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class PermissionSettingItem : SettingItem<HostSettingGroup, ProxySDKv10.HostPermission>
    {
    }
}
