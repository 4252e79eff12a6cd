/*
 * Named list of TSUsersRights that adds no members to List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Security
{
    public class TSUsersRightsCollection : List<TSUsersRights>
    {
    }
}
