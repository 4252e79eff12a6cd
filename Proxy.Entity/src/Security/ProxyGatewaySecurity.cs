/*
 * Groups one account's gateway rights: the typed data, settings and operations rights objects,
 * each with its own display string. The display strings are stored separately and are not computed
 * from the rights objects here, so the caller must keep them matching.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Security
{
    public class ProxyGatewaySecurity
    {
        public int IdentityId { get; set; }

        public string AccountName { get; set; }

        public string AccountId { get; set; }

        public string AccountAuthority { get; set; }

        public ProxyAccountType AccountType { get; set; }

        public GatewayDataRights DataRights { get; set; }

        public GatewaySettingsRights SettingsRights { get; set; }

        public GatewayOperationRights OperationRights { get; set; }

        public string DataRightsDisplay { get; set; }

        public string SettingRightsDisplay { get; set; }

        public string OperationRightsDisplay { get; set; }
    }
}
