/*
 * Named list of HostAdminRights that adds no members to List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Security
{
    public class HostAdminRightsCollection : List<HostAdminRights>
    {
    }
}
