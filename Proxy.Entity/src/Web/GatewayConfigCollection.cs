/*
 * Named list of GatewayConfig that adds no members to List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Web
{
    public class GatewayConfigCollection : List<GatewayConfig>
    {
    }
}
