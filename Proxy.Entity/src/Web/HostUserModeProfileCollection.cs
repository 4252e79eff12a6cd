/*
 * A named list type for HostUserModeProfile entries; nothing beyond List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Web
{
    public class HostUserModeProfileCollection : List<HostUserModeProfile>
    {
    }
}
