using System.Collections.Generic;

namespace Proxy.Entity.Security
{
    /// <summary>
    /// Named list of ProxyGroupSecurity that adds no members to List&lt;T&gt;.
    /// </summary>
    public class ProxyGroupSecurityCollection : List<ProxyGroupSecurity>
    {
    }
}
