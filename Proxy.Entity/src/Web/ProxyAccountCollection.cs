/*
 * A named list type for ProxyAccount entries; nothing beyond List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Web
{
    public class ProxyAccountCollection : List<ProxyAccount>
    {
    }
}
