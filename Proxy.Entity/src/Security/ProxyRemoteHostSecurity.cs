/*
 * One account's remote-host rights: account name, id and type plus one HostAdminRights,
 * HostSettingsRights and HostServiceRights each. Any of these rights objects may be left null.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Security
{
    public class ProxyRemoteHostSecurity
    {
        public string AccountName { get; set; }

        public string AccountId { get; set; }

        public ProxyAccountType AccountType { get; set; }

        public HostAdminRights HostAdminRights { get; set; }

        public HostSettingsRights HostSettingsRights { get; set; }

        public HostServiceRights HostServiceRights { get; set; }
    }
}
