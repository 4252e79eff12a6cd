/*
 * Named list of HostRights that adds no members to List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Security
{
    public class HostRightsCollection : List<HostRights>
    {
    }
}
