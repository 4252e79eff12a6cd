/*
 * Named list of GroupRights that adds no members to List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Security
{
    public class GroupRightsCollection : List<GroupRights>
    {
    }
}
