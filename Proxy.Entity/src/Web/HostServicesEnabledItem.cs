/*
 * A services setting that holds, beside its value, a second HostServiesAllowed field of the same
 * enum type.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class HostServicesEnabledItem : SettingItem<HostSettingGroup, ProxySDKv10.HostServicesEnabledEnum>
    {
        public ProxySDKv10.HostServicesEnabledEnum HostServiesAllowed { get; set; }
    }
}
