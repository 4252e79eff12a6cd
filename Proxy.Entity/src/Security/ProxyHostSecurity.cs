/*
 * One account's rights on a host identified by HostKey and StationName. It holds WksHostRights and
 * WksSessionRights objects with their display strings and max-access ints, plus parent and
 * inheritance details. Unlike ProxyGroupSecurity, it has no propagation type.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Security
{
    public class ProxyHostSecurity
    {
        public string HostKey { get; set; }

        public string StationName { get; set; }

        public string AccountName { get; set; }

        public string AccountId { get; set; }

        public string AccountAuthority { get; set; }

        public ProxyAccountType AccountType { get; set; }

        public Guid ParentId { get; set; }

        public string ParentName { get; set; }

        public bool IsInherited { get; set; }

        public WksHostRights HostRights { get; set; }

        public WksSessionRights SessionRights { get; set; }

        public string HostRightsDisplay { get; set; }

        public string SessionRightsDisplay { get; set; }

        public int HostMaxAccess { get; set; }

        public int SessionMaxAccess { get; set; }
    }
}
