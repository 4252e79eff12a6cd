/*
 * A plain list of ProxyNamedValue items, adding nothing to List.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Web
{
    public class ProxyNamedValueCollection : List<ProxyNamedValue>
    {
    }
}
