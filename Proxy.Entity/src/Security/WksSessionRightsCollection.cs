/*
 * Named list of WksSessionRights that adds no members to List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Security
{
    public class WksSessionRightsCollection : List<WksSessionRights>
    {
    }
}
