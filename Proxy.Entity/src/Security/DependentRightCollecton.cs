/*
 * Named list of DependentRight that adds no members to List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Security
{
    public class DependentRightCollecton : List<DependentRight>
    {
    }
}
