/*
 * SecurityRights subclass that fixes the security type to sectypeGatewayOperations and forwards
 * the mask and account details unchanged. Like the other gateway rights, it passes no inheritance
 * or parent values.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Security
{
    public class GatewayOperationRights : SecurityRights
    {
        public GatewayOperationRights(int accessMask, int identityId, string accountName, string accountId, string accountAuthority, ProxyAccountType accountType)
            : base(ProxySDKv10.ProxySecurityType.sectypeGatewayOperations, accessMask, identityId, accountName, accountId, accountAuthority, accountType)
        {
        }
    }
}
