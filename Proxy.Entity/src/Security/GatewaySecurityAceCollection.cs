/*
 * Named list of GatewaySecurityAce that adds no members to List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Security
{
    public class GatewaySecurityAceCollection : List<GatewaySecurityAce>
    {
    }
}
