/*
 * Named list of HostControlConnection that adds no members to List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Active
{
    public class HostControlConnectionCollection : List<HostControlConnection>
    {
    }
}
