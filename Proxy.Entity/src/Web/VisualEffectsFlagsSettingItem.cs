/*
 * A VisualEffectsFlags host setting item with an added SupportAeroGlass flag.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class VisualEffectsFlagsSettingItem : SettingItem<HostSettingGroup, ProxySDKv10.VisualEffectsFlags>
    {
        public bool SupportAeroGlass { get; set; }
    }
}
