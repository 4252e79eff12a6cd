/*
 * A plain list of ProxyLicenseKey items, adding nothing to List.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Web
{
    public class ProxyLicenseKeyCollection : List<ProxyLicenseKey>
    {
    }
}
