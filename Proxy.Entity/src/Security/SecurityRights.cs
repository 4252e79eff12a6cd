using System;
using System.Linq;
using System.Security.AccessControl;
using Proxy.Common.Enums;

namespace Proxy.Entity.Security
{
    /// <summary>
    /// One account's access to a gateway, group, host or host area, and its parsed rights lists.
    /// </summary>
    public abstract class SecurityRights
    {
        protected SecurityRights(ProxySDKv10.ProxySecurityType securityType, int accessMask, int identityId, string accountName, string accountId,
            string accountAuthority, ProxyAccountType accountType, bool inherited = false, Guid parentId = default(Guid), string parentName = null,
            PropagationType propagationType = PropagationType.None, AceType aceType = AceType.AccessAllowed, string entryId = null)
        {
            // The rights lists are keyed as the gateway and host managers read them: the security
            // type's name for the specific rights, and that name + "General" for the general ones.
            SpecificRightsKey = securityType.ToString();
            GeneralRightsKey = SpecificRightsKey + "General";
            AccessMask = accessMask;
            IdentityId = identityId;
            AccountName = accountName;
            AccountId = accountId;
            AccountAuthority = accountAuthority;
            AccountType = accountType;
            IsInherited = inherited;
            ParentId = parentId;
            ParentName = parentName;
            PropagationType = propagationType;
            AceType = aceType;
            EntryId = entryId;
        }

        public int AccessMask { get; set; }

        /// <summary>
        /// The mask to store: the bits of every selected right in the parsed lists (general rights,
        /// their dependent rights and specific rights), or AccessMask when no list was parsed.
        /// </summary>
        public int ComputedAccessMask
        {
            get
            {
                if (GeneralRights == null && SpecificRights == null)
                {
                    return AccessMask;
                }

                int mask = 0;
                foreach (AccessRight right in (GeneralRights ?? new AccessRightCollecton()).Concat(SpecificRights ?? new AccessRightCollecton()))
                {
                    mask |= right.IsSelected ? right.BitMask : 0;
                    foreach (DependentRight dependent in right.DependentRights ?? new DependentRightCollecton())
                    {
                        mask |= dependent.IsSelected ? dependent.BitMask : 0;
                    }
                }

                return mask;
            }
        }

        public int IdentityId { get; set; }

        public string AccountName { get; set; }

        public string AccountId { get; set; }

        public string AccountAuthority { get; set; }

        public ProxyAccountType AccountType { get; set; }

        public DataState CurrentState { get; set; }

        public bool IsInherited { get; set; }

        public Guid ParentId { get; set; }

        public string ParentName { get; set; }

        public PropagationType PropagationType { get; set; }

        public AceType AceType { get; set; }

        public string EntryId { get; set; }

        public string SpecificRightsKey { get; private set; }

        public string GeneralRightsKey { get; private set; }

        public AccessRightCollecton SpecificRights { get; set; }

        public AccessRightCollecton GeneralRights { get; set; }

        public string PermissionString { get; set; }
    }
}
