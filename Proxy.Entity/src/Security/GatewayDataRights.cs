/*
 * SecurityRights subclass that fixes the security type to sectypeGatewayDataServices and passes
 * every other argument straight to the base. It forwards no inheritance or parent values.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Security
{
    public class GatewayDataRights : SecurityRights
    {
        public GatewayDataRights(int accessMask, int identityId, string accountName, string accountId, string accountAuthority, ProxyAccountType accountType)
            : base(ProxySDKv10.ProxySecurityType.sectypeGatewayDataServices, accessMask, identityId, accountName, accountId, accountAuthority, accountType)
        {
        }
    }
}
