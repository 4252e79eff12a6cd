/*
 * Named list of ProxyConfig that adds no members to List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Common
{
    public class ProxyConfigCollection : List<ProxyConfig>
    {
    }
}
