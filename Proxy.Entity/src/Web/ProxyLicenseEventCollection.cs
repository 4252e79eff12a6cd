/*
 * A plain list of ProxyLicenseEvent items, adding nothing to List.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Web
{
    public class ProxyLicenseEventCollection : List<ProxyLicenseEvent>
    {
    }
}
