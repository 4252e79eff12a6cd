using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Security
{
    /// <summary>
    /// A host's own rights: they use the bits and rights lists of a group's host (or session) rights.
    /// </summary>
    public class WksHostRights : SecurityRights
    {
        public WksHostRights(int accessMask, int identityId, string accountName, string accountId, string accountAuthority, ProxyAccountType accountType,
            bool inherited, Guid parentId, string parentName, PropagationType propagationType = PropagationType.None)
            : base(ProxySDKv10.ProxySecurityType.sectypeGroupHostAccess, accessMask, identityId, accountName, accountId, accountAuthority, accountType, inherited, parentId, parentName, propagationType)
        {
        }
    }
}
