/*
 * Fixes SettingItem to a SettingGroup key and a HostManagementPolicy value, adding no members.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class HostManagementSettingItem : SettingItem<SettingGroup, ProxySDKv10.HostManagementPolicy>
    {
    }
}
