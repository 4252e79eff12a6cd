/*
 * Per-account summary for a gateway: identity and account details plus three int maximum-access
 * values, one each for data, settings and operations.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Security
{
    public class GatewayAccessPermission
    {
        public int IdentityId { get; set; }

        public string AccountName { get; set; }

        public string AccountId { get; set; }

        public ProxyAccountType AccountType { get; set; }

        public int DataMaxAccess { get; set; }

        public int SettingMaxAccess { get; set; }

        public int OperationMaxAccess { get; set; }
    }
}
