/*
 * A named list type for GatewayStatsItem entries; it adds nothing to List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Web
{
    public class GatewayStatsItemCollection : List<GatewayStatsItem>
    {
    }
}
