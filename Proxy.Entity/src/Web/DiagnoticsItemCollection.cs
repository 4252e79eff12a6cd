/*
 * Named list of DiagnoticsItem that adds no members to List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Web
{
    public class DiagnoticsItemCollection : List<DiagnoticsItem>
    {
    }
}
