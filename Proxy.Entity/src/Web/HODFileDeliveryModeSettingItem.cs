/*
 * Fixes SettingItem to a SettingGroup key and a JsonDeliveryMode value, adding no members.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class HODFileDeliveryModeSettingItem : SettingItem<SettingGroup, ProxySDKv10.JsonDeliveryMode>
    {
    }
}
