/*
 * Fixes SettingItem to a SettingGroup key and a HostPermission value, adding no members.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class HostPermissionSettingItem : SettingItem<SettingGroup, ProxySDKv10.HostPermission>
    {
    }
}
