/*
 * Named list of ProxyHostSecurity that adds no members to List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Security
{
    public class ProxyHostSecurityCollection : List<ProxyHostSecurity>
    {
    }
}
