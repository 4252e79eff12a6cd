/*
 * One access-control entry on a host: account identity, host id and name, parent and inheritance
 * details, and separate int masks for host and session access. Unlike GroupSecurityAce, it has no
 * propagation field.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Security
{
    public class HostSecurityAce
    {
        public int IdentityId { get; set; }

        public string AccountName { get; set; }

        public string AccountId { get; set; }

        public string AccountAuthority { get; set; }

        public ProxyAccountType AccountType { get; set; }

        public bool IsInherited { get; set; }

        public Guid ParentId { get; set; }

        public string ParentName { get; set; }

        public Guid HostId { get; set; }

        public string HostName { get; set; }

        public bool InheritPermissions { get; set; }

        public int HostAccessMask { get; set; }

        public int SessionAccessMask { get; set; }
    }
}
