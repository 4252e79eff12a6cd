/*
 * A plain list of UserGroup items, adding nothing to List.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Web
{
    public class UserGroupCollection : List<UserGroup>
    {
    }
}
