/*
 * One host grouping rule as the console edits it: a key, a rule type, its content and group, plus
 * a DataState and the request's locale, all held with no logic.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class HostGroupingRule
    {
        public string Key { get; set; }

        public ProxySDKv10.HostGroupingRuleType RuleType { get; set; }

        public string Content { get; set; }

        public string Group { get; set; }

        public DataState DataState { get; set; }

        public string BrowserLocale { get; set; }
    }
}
