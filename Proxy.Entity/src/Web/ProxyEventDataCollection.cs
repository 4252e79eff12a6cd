/*
 * A named list type for ProxyEventData entries; nothing beyond List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Web
{
    public class ProxyEventDataCollection : List<ProxyEventData>
    {
    }
}
