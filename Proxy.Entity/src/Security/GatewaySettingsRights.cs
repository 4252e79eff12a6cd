/*
 * SecurityRights subclass that fixes the security type to sectypeGatewaySettings and forwards the
 * mask and account details unchanged. It passes no inheritance or parent values.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Security
{
    public class GatewaySettingsRights : SecurityRights
    {
        public GatewaySettingsRights(int accessMask, int identityId, string accountName, string accountId, string accountAuthority, ProxyAccountType accountType)
            : base(ProxySDKv10.ProxySecurityType.sectypeGatewaySettings, accessMask, identityId, accountName, accountId, accountAuthority, accountType)
        {
        }
    }
}
