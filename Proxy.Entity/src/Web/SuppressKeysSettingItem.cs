/*
 * A HostSettingGroup setting item whose value is ProxySDKv10.SuppressKeys.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class SuppressKeysSettingItem : SettingItem<HostSettingGroup, ProxySDKv10.SuppressKeys>
    {
    }
}
