/*
 * A named list type for GatewayUserModeProfile entries; nothing beyond List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Web
{
    public class GatewayUserModeProfileCollection : List<GatewayUserModeProfile>
    {
    }
}
