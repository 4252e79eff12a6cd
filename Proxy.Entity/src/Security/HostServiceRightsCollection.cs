/*
 * Named list of HostServiceRights that adds no members to List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Security
{
    public class HostServiceRightsCollection : List<HostServiceRights>
    {
    }
}
