/*
 * Wraps a single domain name set by the constructor; there is no parameterless constructor.
 */
using System;

namespace Proxy.Entity.Security
{
    public class DomainInfo
    {
        public DomainInfo(string domainName)
        {
            DomainName = domainName;
        }

        public string DomainName { get; set; }
    }
}
