/*
 * Fixes SettingItem to a SettingGroup key and an OnDemandAppsModeEnum value.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class OnDemandAppsUrlSettingItem : SettingItem<SettingGroup, ProxySDKv10.OnDemandAppsModeEnum>
    {
    }
}
