/*
 * Named list of DomainInfo that adds no members to List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Security
{
    public class DomainInfoCollection : List<DomainInfo>
    {
    }
}
