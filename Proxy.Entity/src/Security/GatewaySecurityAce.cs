/*
 * One access-control entry for a gateway account. It holds the account identity and authority and
 * three separate int masks for data services, operations and settings.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Security
{
    public class GatewaySecurityAce
    {
        public int IdentityId { get; set; }

        public string AccountName { get; set; }

        public string AccountId { get; set; }

        public string AccountAuthority { get; set; }

        public ProxyAccountType AccountType { get; set; }

        public int DataServicesAccessMask { get; set; }

        public int OperationsAccessMask { get; set; }

        public int SettingsAccessMask { get; set; }
    }
}
