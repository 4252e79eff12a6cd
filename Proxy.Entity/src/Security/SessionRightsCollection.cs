/*
 * Named list of SessionRights that adds no members to List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Security
{
    public class SessionRightsCollection : List<SessionRights>
    {
    }
}
