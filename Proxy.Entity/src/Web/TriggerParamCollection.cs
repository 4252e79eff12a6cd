/*
 * A plain list of TriggerParam items, adding nothing to List.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Web
{
    public class TriggerParamCollection : List<TriggerParam>
    {
    }
}
