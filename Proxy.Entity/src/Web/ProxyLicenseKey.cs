/*
 * Holds one license key string with its hash, description and remove permission, each a settable
 * string.
 */
using System;

namespace Proxy.Entity.Web
{
    public class ProxyLicenseKey
    {
        public string ProxyKey { get; set; }

        public string ProxyKeyHash { get; set; }

        public string Description { get; set; }

        public string RemovePermission { get; set; }
    }
}
