/*
 * A named list type for ProxyConnectionData entries; nothing beyond List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Web
{
    public class ProxyConnectionDataCollection : List<ProxyConnectionData>
    {
    }
}
