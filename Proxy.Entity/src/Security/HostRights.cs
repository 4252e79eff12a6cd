/*
 * SecurityRights subclass bound to sectypeGroupHostAccess. It takes the same arguments as
 * GroupRights, including parent and inheritance values, and propagation defaults to
 * PropagationType.None.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Security
{
    public class HostRights : SecurityRights
    {
        public HostRights(int accessMask, int identityId, string accountName, string accountId, string accountAuthority, ProxyAccountType accountType,
            bool inherited, Guid parentId, string parentName, PropagationType propagationType = PropagationType.None)
            : base(ProxySDKv10.ProxySecurityType.sectypeGroupHostAccess, accessMask, identityId, accountName, accountId, accountAuthority, accountType, inherited, parentId, parentName, propagationType)
        {
        }
    }
}
