/*
 * A HostSettingGroup setting item whose value is ProxySDKv10.WindowAppearance.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class WindowAppearanceSettingItem : SettingItem<HostSettingGroup, ProxySDKv10.WindowAppearance>
    {
    }
}
