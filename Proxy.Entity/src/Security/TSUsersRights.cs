/*
 * SecurityRights subclass bound to sectypeHostTSUsers. It always passes null as the account
 * authority and forwards an AceType and entry id string, with no default for the propagation type.
 */
using System;
using System.Security.AccessControl;
using Proxy.Common.Enums;

namespace Proxy.Entity.Security
{
    public class TSUsersRights : SecurityRights
    {
        public TSUsersRights(int accessMask, int identityId, string accountName, string accountId, ProxyAccountType accountType, bool inherited,
            Guid parentId, string parentName, PropagationType propagationType, AceType aceType, string entryId)
            : base(ProxySDKv10.ProxySecurityType.sectypeHostTSUsers, accessMask, identityId, accountName, accountId, null, accountType, inherited, parentId, parentName, propagationType, aceType, entryId)
        {
        }
    }
}
