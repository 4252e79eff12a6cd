/*
 * A plain list of ProxySysInfo items, adding nothing to List.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Web
{
    public class ProxySysInfoCollection : List<ProxySysInfo>
    {
    }
}
