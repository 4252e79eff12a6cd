/*
 * A plain list of TriggerRule items, adding nothing to List.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Web
{
    public class TriggerRuleCollection : List<TriggerRule>
    {
    }
}
