/*
 * Named list of WksHostRights that adds no members to List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Security
{
    public class WksHostRightsCollection : List<WksHostRights>
    {
    }
}
