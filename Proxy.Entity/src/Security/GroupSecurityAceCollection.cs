/*
 * Named list of GroupSecurityAce that adds no members to List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Security
{
    public class GroupSecurityAceCollection : List<GroupSecurityAce>
    {
    }
}
