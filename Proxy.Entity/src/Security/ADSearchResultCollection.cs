/*
 * Named list of ADSearchResult that adds no members to List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Security
{
    public class ADSearchResultCollection : List<ADSearchResult>
    {
    }
}
