/*
 * Fixes SettingItem to a HostSettingGroup key and a ManageVisualEffectsMode value.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class ManageVisualEffectsSettingItem : SettingItem<HostSettingGroup, ProxySDKv10.ManageVisualEffectsMode>
    {
    }
}
