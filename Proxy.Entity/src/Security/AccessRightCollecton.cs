/*
 * Named list of AccessRight that adds no members to List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Security
{
    public class AccessRightCollecton : List<AccessRight>
    {
    }
}
