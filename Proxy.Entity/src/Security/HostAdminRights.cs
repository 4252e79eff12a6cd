/*
 * SecurityRights subclass bound to sectypeHostAdmin. It always passes null as the account
 * authority, and it also forwards an AceType from System.Security.AccessControl and an entry id
 * string. Propagation type has no default here.
 */
using System;
using System.Security.AccessControl;
using Proxy.Common.Enums;

namespace Proxy.Entity.Security
{
    public class HostAdminRights : SecurityRights
    {
        public HostAdminRights(int accessMask, int identityId, string accountName, string accountId, ProxyAccountType accountType, bool inherited,
            Guid parentId, string parentName, PropagationType propagationType, AceType aceType, string entryId)
            : base(ProxySDKv10.ProxySecurityType.sectypeHostAdmin, accessMask, identityId, accountName, accountId, null, accountType, inherited, parentId, parentName, propagationType, aceType, entryId)
        {
        }
    }
}
