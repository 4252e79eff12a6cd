/*
 * Named list of GatewayAccount that adds no members to List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Web
{
    public class GatewayAccountCollection : List<GatewayAccount>
    {
    }
}
