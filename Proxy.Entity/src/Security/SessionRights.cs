/*
 * SecurityRights subclass bound to sectypeGroupSessionAccess. Like GroupRights and HostRights, it
 * forwards inheritance, parent and propagation values, with propagation defaulting to
 * PropagationType.None.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Security
{
    public class SessionRights : SecurityRights
    {
        public SessionRights(int accessMask, int identityId, string accountName, string accountId, string accountAuthority, ProxyAccountType accountType,
            bool inherited, Guid parentId, string parentName, PropagationType propagationType = PropagationType.None)
            : base(ProxySDKv10.ProxySecurityType.sectypeGroupSessionAccess, accessMask, identityId, accountName, accountId, accountAuthority, accountType, inherited, parentId, parentName, propagationType)
        {
        }
    }
}
