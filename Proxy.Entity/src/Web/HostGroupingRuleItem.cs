/*
 * A setting whose value is the list of grouping rules, with a global group and policy held beside
 * the list rather than inside any rule.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class HostGroupingRuleItem : SettingItem<SettingGroup, HostGroupingRuleCollection>
    {
        public string GlobalHostGroupingGroup { get; set; }

        public ProxySDKv10.HostGroupingPolicy GlobalHostGroupingPolicy { get; set; }
    }
}
