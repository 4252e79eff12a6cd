/*
 * Named list of ProxyGatewaySecurity that adds no members to List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Security
{
    public class ProxyGatewaySecurityCollection : List<ProxyGatewaySecurity>
    {
    }
}
