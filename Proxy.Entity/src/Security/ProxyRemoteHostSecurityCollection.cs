/*
 * Named list of ProxyRemoteHostSecurity that adds no members to List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Security
{
    public class ProxyRemoteHostSecurityCollection : List<ProxyRemoteHostSecurity>
    {
    }
}
