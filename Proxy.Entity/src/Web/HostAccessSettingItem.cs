/*
 * Fixes SettingItem to a HostSettingGroup key and a HostAccess value, adding no members.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class HostAccessSettingItem : SettingItem<HostSettingGroup, ProxySDKv10.HostAccess>
    {
    }
}
