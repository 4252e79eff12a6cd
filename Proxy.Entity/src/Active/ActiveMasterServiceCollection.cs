/*
 * Derives from List<ActiveMasterService> and adds no members, so it behaves exactly as that list.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Active
{
    public class ActiveMasterServiceCollection : List<ActiveMasterService>
    {
    }
}
