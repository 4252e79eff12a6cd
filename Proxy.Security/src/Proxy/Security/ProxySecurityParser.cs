#region using directives

using Proxy.Common;
using Proxy.Common.Enums;
using Proxy.Common.Resources;
using Proxy.Entity.Security;
using System;
using System.Collections.Generic;

#endregion

namespace Proxy.Security
{
    /// <summary>
    /// Default class for the proxy security parser.
    /// The security parser defines the access rights, token security meanings between session user and the proxy system.
    /// The parser maintains a internal dictionary of the rights and their descriptions.
    /// </summary>
    public class ProxySecurityParser
    {
        #region Members

        /// <summary>
        /// Holds access masks and its description
        /// </summary>
        private Dictionary<string, Dictionary<int, string>> m_ProxyRightsList;

        /// <summary>
        /// The localization gateway.
        /// </summary>
        Localize m_localizer = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ProxySecurityParser" /> class.
        /// Default constructor for the class.  Which has all the rights, description in a dictioanry.
        /// </summary>
        /// <param name="rightsList">The saved backup rights list if at all needed for parsing.</param>
        public ProxySecurityParser(Dictionary<string, Dictionary<int, string>> rightsList)
        {
            this.m_ProxyRightsList = rightsList;
            // The localizer is taken once at construction, so every later GetPermissionText call
            // uses this same instance.
            this.m_localizer = LocalizeManager.Localize;
        }

        #region properties

        /// <summary>
        /// Gets an instance of the collection of proxy rights.
        /// </summary>
        public Dictionary<string, Dictionary<int, string>> ProxyRightsList
        {
            get
            {
                return this.m_ProxyRightsList;
            }
        }

        #endregion

        #endregion

        #region Gateway

        /// <summary>
        /// Parses the gateway data rights.
        /// </summary>
        /// <param name="accessMask">The data access mask.</param>
        /// <param name="identityId">The security identity.</param>
        /// <param name="accountName">Name of the account.</param>
        /// <param name="accountId">The account Id.</param>
        /// <param name="accountAuthority">The account authority.</param>
        /// <param name="userType">Type of the user.</param>
        /// <param name="parseAccessMask">Boleean indicating whether the access mask should be parsed. typical scenario is for users, as gateway user permissions are not 
        /// explicitly set but determined.
        /// </param>
        /// <param name="locale">The locale in which the descriptions are needed.</param>
        /// <returns>The Proxy Gateway data rights entity. The default value for all the rights are not selected.</returns>
        public GatewayDataRights ParseGatewayDataRights(int accessMask, int identityId,
            string accountName, string accountId, string accountAuthority, ProxyAccountType userType, bool parseAccessMask, string locale)
        {
            // Both branches build the same entity. Parsing only adds the right lists and the
            // Existing state; otherwise CurrentState keeps whatever default the constructor sets.
            GatewayDataRights gwRights = null;
            if (parseAccessMask)
            {
                gwRights = new GatewayDataRights(accessMask, identityId, accountName, accountId, accountAuthority, userType);
                // Specific rights are parsed first with a null specific key, so they carry no
                // dependents. General rights are parsed next with SpecificRightsKey, so each one
                // lists the specific rights it contains.
                gwRights.SpecificRights = this.ParseAccessRights(gwRights.SpecificRightsKey, accessMask, null, locale);
                gwRights.GeneralRights = this.ParseAccessRights(gwRights.GeneralRightsKey, accessMask, gwRights.SpecificRightsKey, locale);
                gwRights.CurrentState = DataState.Existing;
            }
            else
            {
                gwRights = new GatewayDataRights(accessMask, identityId, accountName, accountId, accountAuthority, userType);
            }
            return gwRights;
        }

        /// <summary>
        /// Parses the gateway settings rights.
        /// </summary>
        /// <param name="accessMask">The settings access mask.</param>
        /// <param name="identityId">The security identity.</param>
        /// <param name="accountName">Name of the account.</param>
        /// <param name="accountId">The account Id.</param>
        /// <param name="accountAuthority">The account authority.</param>
        /// <param name="userType">Type of the user.</param>
        /// <param name="parseAccessMask">Boleean indicating whether the access mask should be parsed. typical scenario is for users, as gateway user permissions are not 
        /// explicitly set but determined.
        /// </param>
        /// <param name="locale">The locale in which the descriptions are needed.</param>
        /// <returns>
        /// Teh Proxy gateway settings rights entity. The default value for all the rights are not selected.
        /// </returns>
        public GatewaySettingsRights ParseGatewaySettingsRights(int accessMask, int identityId,
            string accountName, string accountId, string accountAuthority, ProxyAccountType userType, bool parseAccessMask, string locale)
        {
            // Follows the same pattern as the data rights: without parsing, the lists stay unset
            // and the state is not marked Existing.
            GatewaySettingsRights gwRights = null;
            if (parseAccessMask)
            {
                gwRights = new GatewaySettingsRights(accessMask, identityId, accountName, accountId, accountAuthority, userType);
                // The null key keeps specific rights flat; only the general rights on the next
                // line get dependent lists.
                gwRights.SpecificRights = this.ParseAccessRights(gwRights.SpecificRightsKey, accessMask, null, locale);
                gwRights.GeneralRights = this.ParseAccessRights(gwRights.GeneralRightsKey, accessMask, gwRights.SpecificRightsKey, locale);
                gwRights.CurrentState = DataState.Existing;
            }
            else
            {
                gwRights = new GatewaySettingsRights(accessMask, identityId, accountName, accountId, accountAuthority, userType);
            }            
            return gwRights;
        }

        /// <summary>
        /// Parses the gateway operation rights.
        /// </summary>
        /// <param name="accessMask">The operation access mask.</param>
        /// <param name="identityId">The security identity.</param>
        /// <param name="accountName">Name of the account.</param>
        /// <param name="accountId">The account Id.</param>
        /// <param name="accountAuthority">The account authority.</param>
        /// <param name="userType">Type of the user.</param>
        /// <param name="parseAccessMask">Boleean indicating whether the access mask should be parsed. typical scenario is for users, as gateway user permissions are not 
        /// explicitly set but determined.
        /// </param>
        /// <param name="locale">The locale in which the descriptions are needed.</param>
        /// <returns>
        /// Teh Proxy gateway operation rights entity. The default value for all the rights are not selected.
        /// </returns>
        public GatewayOperationRights ParseGatewayOperationRights(int accessMask, int identityId,
            string accountName, string accountId, string accountAuthority, ProxyAccountType userType, bool parseAccessMask, string locale)
        {
            // Same shape as the data and settings parsers, applied to the operation mask.
            GatewayOperationRights gwRights = null;
            if (parseAccessMask)
            {
                gwRights = new GatewayOperationRights(accessMask, identityId, accountName, accountId, accountAuthority, userType);
                // The order is the same as the other gateway parsers: specific rights first with
                // no dependents, then general rights with dependents taken from the specific key.
                gwRights.SpecificRights = this.ParseAccessRights(gwRights.SpecificRightsKey, accessMask, null, locale);
                gwRights.GeneralRights = this.ParseAccessRights(gwRights.GeneralRightsKey, accessMask, gwRights.SpecificRightsKey, locale);
                gwRights.CurrentState = DataState.Existing;
            }
            else
            {
                gwRights = new GatewayOperationRights(accessMask, identityId, accountName, accountId, accountAuthority, userType);
            }
            return gwRights;
        }

        #endregion

        #region Group

        /// <summary>
        /// Parses the group rights.
        /// </summary>
        /// <param name="accessMask">The group access mask.</param>
        /// <param name="identityId">The security identity.</param>
        /// <param name="accountName">Name of the account.</param>
        /// <param name="accountId">The account Id.</param>
        /// <param name="accountAuthority">The account authority.</param>
        /// <returns>The Proxy group rights with all the selections to set as default.</returns>
        public GroupRights ParseGroupRights(int accessMask, int identityId,
            string accountName, string accountId, string accountAuthority)
        {
            // Builds a non-inherited entry with no parent: an empty Guid, a null parent name and
            // no propagation. The account type is always OtherUserAccount, and nothing is parsed
            // or selected.
            return new GroupRights(accessMask, identityId, accountName, accountId, accountAuthority,
                ProxyAccountType.OtherUserAccount, false, Guid.Empty, null, PropagationType.None);            
        }

        /// <summary>
        /// Parses the group rights.
        /// </summary>
        /// <param name="secAce">The group security ace.</param>
        /// <param name="parseAccessMask">Boleean indicateing whether the access mask should be parsed for checked options.</param>
        /// <param name="locale">The local string.</param>
        /// <returns>
        /// The Proxy group rights entity with the access masks parsed to checked options.
        /// </returns>
        public GroupRights ParseGroupRights(GroupSecurityAce secAce, bool parseAccessMask, string locale)
        {            
            // Only GroupAccessMask from the ace is used here; the host and session masks on the
            // same ace are read by their own parsers.
            GroupRights rights = new GroupRights(secAce.GroupAccessMask, secAce.IdentityId,
                secAce.AccountName, secAce.AccountId, secAce.AccountAuthority, secAce.AccountType, 
                secAce.IsInherited, secAce.ParentId, secAce.ParentName,
                secAce.PropagatinType);

            // When parsing is skipped, the lists and the permission text stay unset and
            // CurrentState is not marked Existing.
            if (parseAccessMask)
            {
                rights.SpecificRights = this.ParseAccessRights(rights.SpecificRightsKey,
                    secAce.GroupAccessMask, null, locale);
                rights.GeneralRights = this.ParseAccessRights(rights.GeneralRightsKey,
                    secAce.GroupAccessMask, rights.SpecificRightsKey, locale);
                // The permission text is looked up under the general key. An exact mask match
                // gives its name; anything else gets the fallbacks in GetPermissionText.
                rights.PermissionString = this.GetPermissionText(secAce.GroupAccessMask, rights.GeneralRightsKey, locale);
                rights.CurrentState = DataState.Existing;
            }
            
            return rights;
        }

        #endregion

        #region Host

        /// <summary>
        /// Parses the Host rights.
        /// </summary>
        /// <param name="accessMask">The Host access mask.</param>
        /// <param name="identityId">The security identity.</param>
        /// <param name="accountName">Name of the account.</param>
        /// <param name="accountId">The account Id.</param>
        /// <param name="accountAuthority">The account authority.</param>
        /// <returns>The Proxy Host rights with all the selections to set as default.</returns>
        public HostRights ParseHostRights(int accessMask, int identityId,
            string accountName, string accountId, string accountAuthority)
        {
            // Same defaults as the group version: not inherited, no parent, no propagation, and
            // always OtherUserAccount.
            return new HostRights(accessMask, identityId, accountName, accountId,
                accountAuthority, ProxyAccountType.OtherUserAccount, false, Guid.Empty, null, PropagationType.None);
        }

        /// <summary>
        /// Parses the Host rights.
        /// </summary>
        /// <param name="secAce">The group security ace.</param>
        /// <param name="parseAccessMask">Boleean indicateing whether the access mask should be parsed for checked options.</param>
        /// <param name="locale">The local string.</param>
        /// <returns>
        /// The Proxy Host rights entity with the access masks parsed to checked options.
        /// </returns>
        public HostRights ParseHostRights(GroupSecurityAce secAce, bool parseAccessMask, string locale)
        {
            // Unlike the group parser, no propagation type is passed, so it is whatever this
            // constructor overload sets.
            HostRights rights = new HostRights(secAce.HostAccessMask, secAce.IdentityId,
                secAce.AccountName, secAce.AccountId, secAce.AccountAuthority, secAce.AccountType, 
                secAce.IsInherited, secAce.ParentId, secAce.ParentName);
            if (parseAccessMask)
            {
                rights.SpecificRights = this.ParseAccessRights(rights.SpecificRightsKey,
                    secAce.HostAccessMask, null, locale);
                rights.GeneralRights = this.ParseAccessRights(rights.GeneralRightsKey,
                    secAce.HostAccessMask, rights.SpecificRightsKey, locale);
                // A host mask of 0 leaves PermissionString null, because GetPermissionText returns
                // null for zero.
                rights.PermissionString = this.GetPermissionText(secAce.HostAccessMask, rights.GeneralRightsKey, locale);
                rights.CurrentState = DataState.Existing;
            }
            return rights;
        }

        #endregion

        #region Session
        
        /// <summary>
        /// Parses the Session rights.
        /// </summary>
        /// <param name="accessMask">The Session access mask.</param>
        /// <param name="identityId">The security identity.</param>
        /// <param name="accountName">Name of the account.</param>
        /// <param name="accountId">The account Id.</param>
        /// <param name="accountAuthority">The account authority.</param>
        /// <returns>The Proxy Session rights with all the selections to set as default.</returns>
        public SessionRights ParseSessionRights(int accessMask, int identityId,
            string accountName, string accountId, string accountAuthority)
        {
            // Gives the same default entry as the group and host overloads, built from the session
            // mask.
            return new SessionRights(accessMask, identityId, accountName, accountId,
                accountAuthority, ProxyAccountType.OtherUserAccount, false, Guid.Empty, null, PropagationType.None);
        }

        /// <summary>
        /// Parses the Session rights.
        /// </summary>
        /// <param name="accessMask">The Session access mask.</param>
        /// <param name="identityId">The security identity.</param>
        /// <param name="accountName">Name of the account.</param>
        /// <param name="accountId">The account Id.</param>
        /// <param name="accountAuthority">The account authority.</param>
        /// <param name="userType">Type of the user.</param>
        /// <param name="inherited">if set to <c>true</c> [inherited].</param>
        /// <param name="parentId">The parent identifier.</param>
        /// <param name="parentName">ame of the parent.</param>
        /// <returns>The Proxy Session rights with all the selections to set as default.</returns>
        public SessionRights ParseSessionRights(int accessMask, int identityId,
            string accountName, string accountId, string accountAuthority, ProxyAccountType userType, 
            bool inherited, Guid parentId, string parentName)
        {
            // Keeps the caller's account type and inheritance data. No propagation type is given,
            // and no right lists are parsed.
            return new SessionRights(accessMask, identityId, accountName, accountId,
                accountAuthority, userType, inherited, parentId, parentName);
        }
        
        /// <summary>
        /// Parses the Session rights.
        /// </summary>
        /// <param name="secAce">The group security ace.</param>
        /// <param name="parseAccessMask">Boleean indicateing whether the access mask should be parsed for checked options.</param>
        /// <param name="locale">The local string.</param>
        /// <returns>
        /// The Proxy Session rights entity with the access masks parsed to checked options.
        /// </returns>
        public SessionRights ParseSessionRights(GroupSecurityAce secAce, bool parseAccessMask, string locale)
        {
            // Reads SessionAccessMask from a GroupSecurityAce; the Wks overloads below read the
            // same field from a HostSecurityAce.
            SessionRights rights = new SessionRights(secAce.SessionAccessMask, secAce.IdentityId,
                secAce.AccountName, secAce.AccountId, secAce.AccountAuthority, secAce.AccountType,
                secAce.IsInherited, secAce.ParentId, secAce.ParentName);
            if (parseAccessMask)
            {
                rights.SpecificRights = this.ParseAccessRights(rights.SpecificRightsKey,
                    secAce.SessionAccessMask, null, locale);
                rights.GeneralRights = this.ParseAccessRights(rights.GeneralRightsKey,
                    secAce.SessionAccessMask, rights.SpecificRightsKey, locale);
                // A zero session mask leaves PermissionString null.
                rights.PermissionString = this.GetPermissionText(secAce.SessionAccessMask, rights.GeneralRightsKey, locale);
                rights.CurrentState = DataState.Existing;
            }
            return rights;
        }

        /// <summary>
        /// Parses the Workspace host rights.
        /// </summary>
        /// <param name="accessMask">The Session access mask.</param>
        /// <param name="identityId">The security identity.</param>
        /// <param name="accountName">Name of the account.</param>
        /// <param name="accountId">The account Id.</param>
        /// <param name="accountAuthority">The account authority.</param>
        /// <returns>The Proxy WksSession rights with all the selections to set as default.</returns>
        public WksHostRights ParseWksHostRights(string accountName, string accountId, int accessMask, int identityId, string accountAuthority)
        {
            // The parameter order differs from ParseHostRights: accountName and accountId come
            // before accessMask, so positional callers must not swap them.
            return new WksHostRights(accessMask, identityId, accountName, accountId,
                accountAuthority, ProxyAccountType.OtherUserAccount, false, Guid.Empty, null, PropagationType.None);
        }

        /// <summary>
        /// Builds host rights from a HostSecurityAce using HostAccessMask, and fills the lists and
        /// text only when parseAccessMask is true.
        /// </summary>
        public WksHostRights ParseWksHostRights(HostSecurityAce secAce, bool parseAccessMask, string locale)
        {
            WksHostRights rights = new WksHostRights(secAce.HostAccessMask, secAce.IdentityId,
                secAce.AccountName, secAce.AccountId, secAce.AccountAuthority, secAce.AccountType,
                secAce.IsInherited, secAce.ParentId, secAce.ParentName);
            if (parseAccessMask)
            {
                // Specific rights are parsed without dependents, then general rights with them, as
                // in the other parsers.
                rights.SpecificRights = this.ParseAccessRights(rights.SpecificRightsKey,
                    secAce.HostAccessMask, null, locale);
                rights.GeneralRights = this.ParseAccessRights(rights.GeneralRightsKey,
                    secAce.HostAccessMask, rights.SpecificRightsKey, locale);
                rights.PermissionString = this.GetPermissionText(secAce.HostAccessMask, rights.GeneralRightsKey, locale);
                rights.CurrentState = DataState.Existing;
            }
            return rights;
        }

        /// <summary>
        /// Parses the Session rights.
        /// </summary>
        /// <param name="accessMask">The Session access mask.</param>
        /// <param name="identityId">The security identity.</param>
        /// <param name="accountName">Name of the account.</param>
        /// <param name="accountId">The account Id.</param>
        /// <param name="accountAuthority">The account authority.</param>
        /// <returns>The Proxy Session rights with all the selections to set as default.</returns>
        public WksSessionRights ParseWksSessionRights(string accountName, string accountId, int accessMask, int identityId, string accountAuthority)
        {
            // The names come first here, unlike ParseSessionRights, so positional calls with the
            // same values are not interchangeable.
            return new WksSessionRights(accessMask, identityId, accountName, accountId,
                accountAuthority, ProxyAccountType.OtherUserAccount, false, Guid.Empty, null, PropagationType.None);
        }

        /// <summary>
        /// Parses the Session rights.
        /// </summary>
        /// <param name="accessMask">The Session access mask.</param>
        /// <param name="identityId">The security identity.</param>
        /// <param name="accountName">Name of the account.</param>
        /// <param name="accountId">The account Id.</param>
        /// <param name="accountAuthority">The account authority.</param>
        /// <param name="userType">Type of the user.</param>
        /// <param name="inherited">if set to <c>true</c> [inherited].</param>
        /// <param name="parentId">The parent identifier.</param>
        /// <param name="parentName">ame of the parent.</param>
        /// <returns>The Proxy Session rights with all the selections to set as default.</returns>
        public WksSessionRights ParseWksSessionRights(int accessMask, int identityId,
            string accountName, string accountId, string accountAuthority, ProxyAccountType userType,
            bool inherited, Guid parentId, string parentName)
        {
            // Keeps the caller's inheritance and parent data; no propagation type is passed to
            // this constructor.
            return new WksSessionRights(accessMask, identityId, accountName, accountId,
                accountAuthority, userType, inherited, parentId, parentName);
        }

        /// <summary>
        /// Session rights are built from a HostSecurityAce, and the lists and text are filled only
        /// when parseAccessMask is true.
        /// </summary>
        public WksSessionRights ParseWksSessionRights(HostSecurityAce secAce, bool parseAccessMask, string locale)
        {
            WksSessionRights rights = new WksSessionRights(secAce.SessionAccessMask, secAce.IdentityId,
                secAce.AccountName, secAce.AccountId, secAce.AccountAuthority, secAce.AccountType,
                secAce.IsInherited, secAce.ParentId, secAce.ParentName);
            if (parseAccessMask)
            {
                rights.SpecificRights = this.ParseAccessRights(rights.SpecificRightsKey,
                    secAce.SessionAccessMask, null, locale);
                rights.GeneralRights = this.ParseAccessRights(rights.GeneralRightsKey,
                    secAce.SessionAccessMask, rights.SpecificRightsKey, locale);
                // A zero session mask gives a null PermissionString.
                rights.PermissionString = this.GetPermissionText(secAce.SessionAccessMask, rights.GeneralRightsKey, locale);
                rights.CurrentState = DataState.Existing;
            }
            return rights;
        }
        #endregion

        #region Misc

        /// <summary>
        /// Constructs a proxy access right collcetion when given a access right key
        /// </summary>
        /// <param name="lookupkey">A lookup key by which the right descriptions are made available.</param>
        /// <param name="locale">The locale in which the descriptions are needed.</param>
        /// <returns> The proxy parsed access rights. </returns>
        public AccessRightCollecton ParseAccessRights(string lookupkey, string locale)
        {
            // An absent lookupkey throws KeyNotFoundException; an empty dictionary gives an empty
            // collection. RightName is the mask written in decimal.
            AccessRightCollecton rights = new AccessRightCollecton();

            // iterator thru all the access right keys
            foreach (int accessMask in this.m_ProxyRightsList[lookupkey].Keys)
            {
                // construct the access right object and place it in the collection
                rights.Add(new Entity.Security.AccessRight
                {
                    BitMask = accessMask,
                    RightName = accessMask.ToString(),
                    RightNameDisplay = this.m_ProxyRightsList[lookupkey][accessMask],
                    IsSelected = false
                });
            }

            return rights;
        }

        /// <summary>
        /// Parses the access rights when on needs a straight forward parsing of the access rights.
        /// This method should be used for parsing general rights, which have specific rights as dependent masks.
        /// </summary>
        /// <param name="lookupkey">The lookup key.</param>
        /// <param name="lookupSpckey">The lookup speckey.</param>
        /// <param name="locale">The locale.</param>
        /// <returns>
        /// An access right collcetion containing all the rights and their associated dependent rights.
        /// </returns>
        public AccessRightCollecton ParseAccessRights(string lookupkey, string lookupSpckey, string locale)
        {
            AccessRightCollecton rights = new AccessRightCollecton();
            // iterator thru all the access right keys
            foreach (int accessMask in this.m_ProxyRightsList[lookupkey].Keys)
            {
                // construct the access right object and place it in the collection
                DependentRightCollecton dependents = new DependentRightCollecton();

                // Any lookupSpckey missing from the dictionary throws KeyNotFoundException, which
                // happens on the first general right.
                foreach (int spcMask in this.m_ProxyRightsList[lookupSpckey].Keys)
                {
                    // Subset test: a specific right is a dependent only if all its bits are in the
                    // general mask. For example, general mask 7 with specific masks 1, 2, 4 and 8
                    // gives dependents 1, 2 and 4. A specific mask of 0 is a dependent of every
                    // right.
                    if ((spcMask & accessMask) == spcMask)
                    {
                        dependents.Add(new DependentRight
                        {
                            BitMask = spcMask,
                            RightName = spcMask.ToString(),
                            RightNameDisplay = this.m_ProxyRightsList[lookupSpckey][spcMask],
                            IsSelected = false
                        });
                    }
                }
                rights.Add(new Entity.Security.AccessRight
                {
                    BitMask = accessMask,
                    RightName = accessMask.ToString(),
                    RightNameDisplay = this.m_ProxyRightsList[lookupkey][accessMask],
                    IsSelected = false,
                    DependentRights = dependents
                });
            }

            return rights;
        }

        /// <summary>
        /// Parses the access rights when on needs a selected parsing of the access rights and its dependent rights.
        /// This method should be used for parsing general rights and the specific rights, when the permissions needs to be visibly checked.
        /// </summary>
        /// <param name="lookupkey">The lookup key.</param>
        /// <param name="maxAcccessMask">The access mask to be checked for.</param>
        /// <param name="specificKey">The specific key.</param>
        /// <param name="locale">The locale.</param>
        /// <returns>
        /// An access right collcetion containing all the rights and their associated dependent rights when checked as passed in the access mask.
        /// </returns>
        public AccessRightCollecton ParseAccessRights(string lookupkey, int maxAcccessMask, string specificKey,string locale)
        {
            AccessRightCollecton rights = new AccessRightCollecton();
            Dictionary<int, string> specPermissions = null;
            // A null or empty specificKey leaves DependentRights null rather than an empty
            // collection, so callers must check for null.
            if (!String.IsNullOrEmpty(specificKey))
            {
                specPermissions = this.m_ProxyRightsList[specificKey];
            }

            // iterator thru all the access right keys
            foreach (int accessMask in this.m_ProxyRightsList[lookupkey].Keys)
            {
                // construct the access right object and place it in the collection
                DependentRightCollecton dependents = null;
                if (specPermissions != null)
                {
                    dependents = new DependentRightCollecton();
                    foreach (int spcMask in specPermissions.Keys)
                    {
                        // Uses the same subset rule as the two-key overload: specific mask 3 is a
                        // dependent of general mask 7 but not of 5.
                        if ((spcMask & accessMask) == spcMask)
                        {
                            dependents.Add(new DependentRight
                            {
                                BitMask = spcMask,
                                RightName = spcMask.ToString(),
                                RightNameDisplay = specPermissions[spcMask],
                                IsSelected = false
                            });
                        }
                    }
                }

                // IsSelected is true only when every bit of the right is in maxAcccessMask. For
                // example, with right 6 and mask 7 it is selected; with mask 4 it is not. A right
                // of 0 is always selected. Dependents are never selected.
                rights.Add(new Entity.Security.AccessRight
                {
                    BitMask = accessMask,
                    RightName = accessMask.ToString(),
                    RightNameDisplay = this.m_ProxyRightsList[lookupkey][accessMask],
                    IsSelected = (accessMask & maxAcccessMask) == accessMask,
                    DependentRights = dependents
                });
            }

            return rights;
        }

        /// <summary>
        /// Gets the permission text associated for a given access mask and rights type.
        /// Rights type spans Live,Recorder,Admin types at each level of Gateway,group,host and session.
        /// </summary>
        /// <param name="accessMask">The access mask.</param>
        /// <param name="rightType">Type of the right.</param>
        /// <param name="locale">The locale.</param>
        /// <returns>The text represnetation for the right.</returns>
        public string GetPermissionText(int accessMask, string rightType, string locale)
        {
            // Zero means no permission, so it returns null rather than the special permission
            // text.
            if (accessMask == 0)
            {
                return null;
            }
            // The localized special permission text is the default; the checks below compare
            // against it to decide whether a match was found.
            string permTxt = this.m_localizer.LocalizeString("specialPermission",locale);
            try
            {
                // A missing dictionary throws here, is caught, and the lookup falls through to the
                // next key. Only an exact mask match counts; partial overlaps keep the default
                // text.
                Dictionary<int, string> dict = this.m_ProxyRightsList[rightType];
                foreach (int mask in dict.Keys)
                {
                    if (mask == accessMask)
                    {
                        permTxt = dict[mask];
                        break;
                    }
                }

            }
            catch (System.Exception)
            {
            }
            // Fallback one: the same mask looked up under the key with "General" replaced by
            // "Description". For example, a key of "HostGeneral" becomes "HostDescription".
            if (permTxt.Equals(this.m_localizer.LocalizeString("specialPermission", locale)))
            {
                //check for description key
                try
                {
                    // A null rightType throws on Replace or on the dictionary index inside this
                    // try, so it is swallowed and the default text stays.
                    Dictionary<int, string> dict = this.m_ProxyRightsList[rightType.Replace("General", "Description")];
                    foreach (int mask in dict.Keys)
                    {
                        if (mask == accessMask)
                        {
                            permTxt = dict[mask];
                            break;
                        }
                    }

                }
                catch (System.Exception)
                {
                }
            }
            // Fallback two: "General" is removed entirely, so "HostGeneral" becomes "Host". A
            // right whose own text equals the special permission text also reaches this step.
            if (permTxt.Equals(this.m_localizer.LocalizeString("specialPermission", locale)))
            {
                try
                {
                    Dictionary<int, string> dict = this.m_ProxyRightsList[rightType.Replace("General", String.Empty)];
                    foreach (int mask in dict.Keys)
                    {
                        if (mask == accessMask)
                        {
                            permTxt = dict[mask];
                            break;
                        }
                    }

                }
                catch (System.Exception)
                {
                }
            }
            // If none of the three keys holds an exact match, the result is the localized special
            // permission text.
            return permTxt;
        }

        #endregion
    }
}
