/*
 * A named list type for HostGroupingRule entries; nothing beyond List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Web
{
    public class HostGroupingRuleCollection : List<HostGroupingRule>
    {
    }
}
