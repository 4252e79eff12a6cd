/*
 * Same enum value as the host item, but keyed by SettingGroup and without the second field.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class HostServicesEnabledSettingItem : SettingItem<SettingGroup, ProxySDKv10.HostServicesEnabledEnum>
    {
    }
}
