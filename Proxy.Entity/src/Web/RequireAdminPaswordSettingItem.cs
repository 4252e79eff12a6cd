/*
 * A HostSettingGroup setting item whose value is ProxySDKv10.RequireAdminPassword.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class RequireAdminPaswordSettingItem : SettingItem<HostSettingGroup, ProxySDKv10.RequireAdminPassword>
    {
    }
}
