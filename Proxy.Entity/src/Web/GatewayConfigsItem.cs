/*
 * Setting item in a HostSettingGroup whose value is a GatewayConfigCollection; it adds no members.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class GatewayConfigsItem : SettingItem<HostSettingGroup, GatewayConfigCollection>
    {
    }
}
