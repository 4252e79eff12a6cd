/*
 * Named list of HostSettingsRights that adds no members to List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Security
{
    public class HostSettingsRightsCollection : List<HostSettingsRights>
    {
    }
}
