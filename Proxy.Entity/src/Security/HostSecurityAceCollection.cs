/*
 * Named list of HostSecurityAce that adds no members to List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Security
{
    public class HostSecurityAceCollection : List<HostSecurityAce>
    {
    }
}
