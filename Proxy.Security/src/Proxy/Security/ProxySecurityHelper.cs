using System;
using System.Collections.Generic;
using Proxy.Common;
using Proxy.Common.Enums;
using Proxy.Data;
using Proxy.Entity.Security;
using Proxy.Entity.Web;
using Proxy.PrxException;

namespace Proxy.Security
{
    /// <summary>
    /// Class that manages security (both gateway- and group-level)
    /// </summary>
    public class ProxySecurityHelper : HelperBase
    {
        private readonly ProxyDataManager m_DataMgr;
        private readonly ProxySecurityParser m_SecurityParser;

        /// <summary>
        /// Class contructor
        /// </summary>
        /// <param name="securityParser">An instance of the ProxySecurityParser class</param>
        public ProxySecurityHelper(ProxySecurityParser securityParser)
        {
            // Each helper creates its own data manager, while the parser is supplied by the caller
            // and shared.
            m_DataMgr = new ProxyDataManager();
            m_SecurityParser = securityParser;
        }

        #region Gateway-Level Security Methods

        /// <summary>
        /// Gets the gateway access permissions for a specified user name
        /// </summary>
        /// <param name="accountName">Account name of a user</param>
        /// <param name="accountId">Account ID of a user</param>
        /// <param name="userCategory">User category</param>
        /// <param name="tokenId">Access Token ID for the user</param>
        /// <param name="identityId">Identity ID for the user</param>
        /// <returns></returns>
        public GatewayAccessPermission GetGatewayPermission(string accountName, string accountId, int userCategory, int? tokenId, int identityId)
        {
            try
            {
                int maxDataAccess, maxSettingAccess, maxOperationAccess;
                // The data manager fills the three maximum access values from the token and the
                // user category.
                m_DataMgr.GetGatewayPermission(tokenId, userCategory, out maxDataAccess, out maxSettingAccess,
                                                out maxOperationAccess);

                var securityRights = new GatewayAccessPermission
                        {
                            IdentityId = identityId,
                            AccountName = accountName,
                            AccountType = default(ProxyAccountType),
                            AccountId = accountId,
                            DataMaxAccess = maxDataAccess,
                            SettingMaxAccess = maxSettingAccess,
                            OperationMaxAccess = maxOperationAccess
                        };

                return securityRights;

            }
            catch (Exception ex)
            {
                // Any failure is wrapped with an empty message, and the original exception stays
                // in InnerException.
                throw new ProxySecurityException(string.Empty, ex);
            }
        }
        /// <summary>
        /// Gets the access rights information for all the gateways and accounts in the gateway
        /// </summary>
        /// <param name="pageNumber">The current pageNumber of security list to be displayed in the gateway security list</param>
        /// <param name="rowsPerPage">The total rows to be displayed in the gateway security list</param>
        /// <param name="sortExpression">An expression containing the sort field and sort order</param>
        /// <param name="identityId">Identity ID of the user whose access log is being requested</param>
        /// <param name="accountId">Account ID of the user whose access log is being requested</param>
        /// <param name="parseAccessMask"></param>
        /// <param name="locale"></param>
        /// <param name="totalCount">Total number of elements in the security list</param>
        /// <returns>A ProxyGatewaySecurityCollection containing the results</returns>
        public ProxyGatewaySecurityCollection GetGatewaySecurity(int pageNumber, int rowsPerPage, string sortExpression, int? identityId, string accountId, bool parseAccessMask, string locale, out int totalCount)
        {
            try
            {
                var rolesCollection = new ProxyGatewaySecurityCollection();

                var list = m_DataMgr.GetGatewaySecurity(pageNumber, rowsPerPage, sortExpression, identityId, accountId, out totalCount);
                GatewayDataRights dataRights = null;
                GatewaySettingsRights settingRights = null;
                GatewayOperationRights operationRights = null;

                // Each row gets its own parsed rights objects. The variables declared above are
                // only reused as holders within one loop pass.
                foreach (var security in list)
                {
                    // The same account fields go to all three parsers, and parseAccessMask and
                    // locale are passed through unchanged.
                    dataRights = m_SecurityParser.ParseGatewayDataRights(security.DataServicesAccessMask, security.IdentityId,
                                    security.AccountName, security.AccountId, security.AccountAuthority, security.AccountType, parseAccessMask, locale);
                    settingRights = m_SecurityParser.ParseGatewaySettingsRights(security.SettingsAccessMask, security.IdentityId,
                                    security.AccountName, security.AccountId, security.AccountAuthority, security.AccountType, parseAccessMask, locale);
                    operationRights = m_SecurityParser.ParseGatewayOperationRights(security.OperationsAccessMask, security.IdentityId,
                                    security.AccountName, security.AccountId, security.AccountAuthority, security.AccountType, parseAccessMask, locale);

                    rolesCollection.Add(new ProxyGatewaySecurity
                    {
                        IdentityId = security.IdentityId,
                        AccountId = security.AccountId,
                        AccountName = security.AccountName,
                        AccountAuthority = security.AccountAuthority,
                        AccountType = security.AccountType,
                        DataRights = dataRights,
                        SettingsRights = settingRights,
                        OperationRights = operationRights,
                        DataRightsDisplay = security.DataServicesAccessMask == 0 ? string.Empty : m_SecurityParser.GetPermissionText(dataRights.AccessMask, dataRights.GeneralRightsKey, locale),
                        SettingRightsDisplay = security.SettingsAccessMask == 0 ? string.Empty : m_SecurityParser.GetPermissionText(settingRights.AccessMask, settingRights.GeneralRightsKey, locale),
                        OperationRightsDisplay = security.OperationsAccessMask == 0 ? string.Empty : m_SecurityParser.GetPermissionText(operationRights.AccessMask, operationRights.GeneralRightsKey, locale)
                    });
                }
                return rolesCollection;
            }
            catch (Exception ex)
            {
                // Errors from the data manager or the parser are wrapped in ProxySecurityException
                // with an empty message.
                throw new ProxySecurityException(string.Empty, ex);
            }
        }
        /// <summary>
        /// Retrieves a complete list of security entries where the user has Edit permission
        /// </summary>
        /// <param name="editPermMask">The mask containing all the permission the user has</param>
        /// <param name="locale">Locale string to be used to retrieve translated labels</param>
        /// <returns></returns>
        public ProxyGatewaySecurityCollection GetGatewaySecurityWithEditPermOnly(int editPermMask, string locale)
        {
            try
            {
                var rolesCollection = new ProxyGatewaySecurityCollection();
                int totalCount = 0;

                // Reads page 0 with up to 99999 rows, no sort and no identity or account filter.
                // The total count is not used afterwards.
                var list = m_DataMgr.GetGatewaySecurity(0, 99999, null, null, null, out totalCount);
                GatewayDataRights dataRights = null;
                GatewaySettingsRights settingRights = null;
                GatewayOperationRights operationRights = null;

                foreach (var security in list)
                {
                    // Labels are not parsed here, because parseAccessMask is always false in this
                    // method.
                    dataRights = m_SecurityParser.ParseGatewayDataRights(security.DataServicesAccessMask, security.IdentityId,
                                    security.AccountName, security.AccountId, security.AccountAuthority, security.AccountType, false, locale);
                    settingRights = m_SecurityParser.ParseGatewaySettingsRights(security.SettingsAccessMask, security.IdentityId,
                                    security.AccountName, security.AccountId, security.AccountAuthority, security.AccountType, false, locale);
                    operationRights = m_SecurityParser.ParseGatewayOperationRights(security.OperationsAccessMask, security.IdentityId,
                                    security.AccountName, security.AccountId, security.AccountAuthority, security.AccountType, false, locale);

                    // has same Edit permission mask on all data, settings & operations rights
                    if ((dataRights.AccessMask & editPermMask) == editPermMask && (settingRights.AccessMask & editPermMask) == editPermMask && (operationRights.AccessMask & editPermMask) == editPermMask)
                    {
                        rolesCollection.Add(new ProxyGatewaySecurity
                        {
                            IdentityId = security.IdentityId,
                            AccountId = security.AccountId,
                            AccountName = security.AccountName,
                            AccountAuthority = security.AccountAuthority,
                            AccountType = security.AccountType,
                            DataRights = dataRights,
                            SettingsRights = settingRights,
                            OperationRights = operationRights,
                            DataRightsDisplay = security.DataServicesAccessMask == 0 ? string.Empty : m_SecurityParser.GetPermissionText(dataRights.AccessMask, dataRights.GeneralRightsKey, locale),
                            SettingRightsDisplay = security.SettingsAccessMask == 0 ? string.Empty : m_SecurityParser.GetPermissionText(settingRights.AccessMask, settingRights.GeneralRightsKey, locale),
                            OperationRightsDisplay = security.OperationsAccessMask == 0 ? string.Empty : m_SecurityParser.GetPermissionText(operationRights.AccessMask, operationRights.GeneralRightsKey, locale)
                        });                     
                    }

                }

                return rolesCollection;
            }
            catch (Exception ex)
            {
                // Failures are wrapped like those in the other read methods.
                throw new ProxySecurityException(string.Empty, ex);
            }
        }
        /// <summary>
        /// Sets the gateway security for the specified account name
        /// </summary>
        /// <param name="gwySecurity">The security object containing the gateway permissions to be saved</param>
        /// <param name="editDataSecurity">Whether to save the data permissions</param>
        /// <param name="editSettingSecurity">Whether to save the setting permissions</param>
        /// <param name="editOperationSecurity">Whether to save the operation permissions</param>
        public void SetGatewaySecurity(ProxyGatewaySecurity gwySecurity, bool editDataSecurity, bool editSettingSecurity, bool editOperationSecurity)
        {
            // One map is shared by the data, settings and operation saves below. A new account is
            // then created once even when all three lists carry it with IdentityId -1.
            var accountIdMap = new Dictionary<string, int>();

            if (editDataSecurity)
            {
                // A positive mask is written only for Modified or New rights. Unchanged rights
                // with a positive mask cause no write.
                if (gwySecurity.DataRights.ComputedAccessMask > 0)
                {
                    if (gwySecurity.DataRights.CurrentState == DataState.Modified || gwySecurity.DataRights.CurrentState == DataState.New)
                    {
                        m_DataMgr.SaveDataSecurity(CheckAccount(gwySecurity.DataRights, ref accountIdMap), gwySecurity.DataRights.ComputedAccessMask);
                    }
                }
                else if (gwySecurity.DataRights.CurrentState == DataState.Modified)
                {
                    m_DataMgr.RemoveSecurity(gwySecurity.DataRights.IdentityId, ProxySecurityType.GatewayData);
                }
            }
            if (editSettingSecurity)
            {
                if (gwySecurity.SettingsRights.ComputedAccessMask > 0)
                {
                    if (gwySecurity.SettingsRights.CurrentState == DataState.Modified || gwySecurity.SettingsRights.CurrentState == DataState.New)
                    {
                        m_DataMgr.SaveSettingSecurity(CheckAccount(gwySecurity.SettingsRights, ref accountIdMap), gwySecurity.SettingsRights.ComputedAccessMask);
                    }
                }
                else
                {
                    m_DataMgr.RemoveSecurity(gwySecurity.SettingsRights.IdentityId, ProxySecurityType.GatewaySettings);
                }
            }
            if (editOperationSecurity)
            {
                if (gwySecurity.OperationRights.ComputedAccessMask > 0)
                {
                    if (gwySecurity.OperationRights.CurrentState == DataState.Modified || gwySecurity.OperationRights.CurrentState == DataState.New)
                    {
                        m_DataMgr.SaveOperationSecurity(CheckAccount(gwySecurity.OperationRights, ref accountIdMap), gwySecurity.OperationRights.ComputedAccessMask);
                    }
                }
                else
                {
                    m_DataMgr.RemoveSecurity(gwySecurity.OperationRights.IdentityId, ProxySecurityType.GatewayOperations);
                }
            }
        }
        /// <summary>
        /// Remove gateway security for a particular identity ID and specific security rights
        /// </summary>
        /// <param name="identityId">The identity ID of the account</param>
        /// <param name="editDataSecurity">whether to remove data computedAccessMask info</param>
        /// <param name="editSettingSecurity">whether to remove setting computedAccessMask info</param>
        /// <param name="editOperationSecurity">whether to remove operation computedAccessMask info</param>
        public void RemoveGatewaySecurity(int identityId, bool editDataSecurity, bool editSettingSecurity, bool editOperationSecurity)
        {
            // The three flags are independent of each other. When all are false, nothing is
            // removed.
            if (editDataSecurity)
            {
                m_DataMgr.RemoveSecurity(identityId, ProxySecurityType.GatewayData);
            }

            if (editSettingSecurity)
            {
                m_DataMgr.RemoveSecurity(identityId, ProxySecurityType.GatewaySettings);
            }

            if (editOperationSecurity)
            {
                m_DataMgr.RemoveSecurity(identityId, ProxySecurityType.GatewayOperations);
            }
        }

        /// <summary>
        /// Returns the identity to save rights under, creating the account when needed. The map is
        /// owned by the calling Set method and lives for one save call only.
        /// </summary>
        private int CheckAccount(SecurityRights secRights, ref Dictionary<string, int> accountIdMap)
        {
            var identityId = secRights.IdentityId;
            // An IdentityId of -1 marks an account that has no stored identity yet. It is saved
            // only the first time its AccountId is seen in this call, so an account that appears
            // in several rights lists is created once.
            if (identityId == -1 && !accountIdMap.ContainsKey(secRights.AccountId))
            {
                // The identity returned by SaveAccount replaces the -1 and is cached below. Later
                // rights for the same AccountId reuse it instead of saving the account again.
                identityId = m_DataMgr.SaveAccount(secRights.AccountName, secRights.AccountId, secRights.AccountAuthority, secRights.AccountType);
            }
            // The first identity recorded for an AccountId wins. A later rights object with the
            // same AccountId but a different IdentityId still gets the cached value.
            if (!accountIdMap.ContainsKey(secRights.AccountId))
            {
                accountIdMap.Add(secRights.AccountId, identityId);
            }
            // Lookups are keyed by AccountId, not by IdentityId.
            return accountIdMap[secRights.AccountId];
        }
        #endregion

        #region Group Security
        /// <summary>
        /// Gets the security (access rights) information for a specified group ID
        /// </summary>
        /// <param name="pageNumber">The current pageNumber of security list to be displayed in the group security list</param>
        /// <param name="rowsPerPage">The total rows to be displayed in the group security list</param>
        /// <param name="sortExpression">An expression containing the sort field and sort order</param>
        /// <param name="groupId">The group id for which you want to get the security information</param>
        /// <param name="locale">The current revelant code of culture to retrieve translated string</param>
        /// <param name="totalCount">Total number of elements in the security list</param>
        /// <returns>Object of type GroupSecurity</returns>
        public GroupSecurity GetGroupSecurity(int pageNumber, int rowsPerPage, string sortExpression, Guid groupId, string locale, out int totalCount)
        {
            var securityObj = new GroupSecurity(groupId);

            var groupRightsCollection = new GroupRightsCollection();
            var hostRightsCollection = new HostRightsCollection();
            var sessionRightsCollection = new SessionRightsCollection();

            // Filtered by group only, with no identity or inheritance filter. totalCount comes
            // from the data manager.
            var list = m_DataMgr.GetGroupSecurity(pageNumber, rowsPerPage, sortExpression, groupId, null, null, out totalCount);

            // the flag for the entire group
            foreach (var groupSecurity in list)
            {
                // The group-wide inherit flag is copied from every row, so the last row on the
                // page sets it. On an empty page it keeps the value given by the GroupSecurity
                // constructor.
                securityObj.InheritPermissions = groupSecurity.InheritPermissions;

                // Each row adds one entry to each of the three collections, so the collections
                // stay the same length and in the same order.
                groupRightsCollection.Add(m_SecurityParser.ParseGroupRights(groupSecurity, true, locale));

                hostRightsCollection.Add(m_SecurityParser.ParseHostRights(groupSecurity, true, locale));

                sessionRightsCollection.Add(m_SecurityParser.ParseSessionRights(groupSecurity, true, locale));

            }

            // The collections are assigned only after the loop, so an empty page still yields
            // empty collections rather than null ones.
            securityObj.GroupRights = groupRightsCollection;
            securityObj.HostRights = hostRightsCollection;
            securityObj.SessionRights = sessionRightsCollection;

            return securityObj;
        }

        /// <summary>
        /// Gets the security information for all users
        /// </summary>
        /// <param name="pageNumber">The current pageNumber of security list to be displayed in the group security list</param>
        /// <param name="rowsPerPage">The total rows to be displayed in the group security list</param>
        /// <param name="sortExpression">An expression containing the sort field and sort order</param>
        /// <param name="identityId">Account ID of the user whose access log is being requested</param>
        /// <param name="isInherited">Returns security for groups inherited by members</param>
        /// <param name="locale">he current revelant code of culture to retrieve translated string</param>
        /// <param name="totalCount">Total number of elements in the security list</param>
        /// <returns>A ProxyGroupSecurityCollection containing the results</returns>
        public ProxyGroupSecurityCollection GetGroupSecurityForUser(int pageNumber, int rowsPerPage, string sortExpression, int identityId, bool? isInherited, string locale, out int totalCount)
        {
            GroupRights groupRights = null;
            HostRights hostRights = null;
            SessionRights sessionRights = null;

            var rolesCollection = new ProxyGroupSecurityCollection();

            // Filtered by identity and the optional inheritance flag, across all groups. A null
            // isInherited is passed through as is.
            var list = m_DataMgr.GetGroupSecurity(pageNumber, rowsPerPage, sortExpression, null, identityId, isInherited, out totalCount);

            foreach (var groupSecurity in list)
            {
                groupRights = m_SecurityParser.ParseGroupRights(groupSecurity, false, locale);
                hostRights = m_SecurityParser.ParseHostRights(groupSecurity, false, locale);
                sessionRights = m_SecurityParser.ParseSessionRights(groupSecurity, false, locale);

                rolesCollection.Add(new ProxyGroupSecurity
                {
                    GroupId = groupSecurity.GroupId,
                    GroupName = groupSecurity.GroupName,
                    AccountName = groupSecurity.AccountName,
                    AccountId = groupSecurity.AccountId,
                    AccountAuthority = groupSecurity.AccountAuthority,
                    AccountType = groupSecurity.AccountType,
                    ParentId = groupSecurity.ParentId,
                    ParentName = groupSecurity.ParentName,
                    IsInherited= groupSecurity.IsInherited,
                    PropagationType = groupSecurity.PropagatinType,
                    GroupRights = groupRights,
                    HostRights = hostRights,
                    SessionRights= sessionRights,
                    GroupRightsDisplay = groupSecurity.GroupAccessMask == 0 ? string.Empty : m_SecurityParser.GetPermissionText(groupRights.AccessMask, groupRights.GeneralRightsKey, locale),
                    HostRightsDisplay = groupSecurity.HostAccessMask == 0 ? string.Empty : m_SecurityParser.GetPermissionText(hostRights.AccessMask, hostRights.GeneralRightsKey, locale),
                    SessionRightsDisplay = groupSecurity.SessionAccessMask == 0 ? string.Empty : m_SecurityParser.GetPermissionText(sessionRights.AccessMask, sessionRights.GeneralRightsKey, locale)
                });
            }
            return rolesCollection;
        }

        /// <summary>
        /// Gets the maximum group access permissions for a specified user name
        /// </summary>
        /// <param name="groupId">Data group Id</param>
        /// <param name="accountName">Account name of a user</param>
        /// <param name="accountId">Account ID of a user</param>
        /// <param name="userCategory">User category</param>
        /// <param name="tokenId">Access Token ID for the user</param>
        /// <param name="identityId">Identity ID for the user</param>
        /// <param name="accountAuthority"></param>
        /// <returns></returns>
        public ProxyGroupSecurity GetGroupPermissionForUser(Guid groupId, string accountName, string accountId, int userCategory, int? tokenId, int identityId, string accountAuthority)
        {
            try
            {
                int maxGroupAccess, maxHostAccess, maxSessionAccess;

                // Fills the three maxima for this group from the token and category.
                m_DataMgr.GetGroupPermission(groupId, tokenId, userCategory, out maxGroupAccess, out maxHostAccess, out maxSessionAccess);


                // IdentityId is passed only to the parsers and is not set on the returned object.
                var securityRights = new ProxyGroupSecurity
                {
                    AccountName = accountName,
                    AccountType = default(ProxyAccountType),
                    AccountId = accountId,
                    GroupMaxAccess = maxGroupAccess,
                    HostMaxAccess = maxHostAccess,
                    SessionMaxAccess = maxSessionAccess,
                    GroupRights = m_SecurityParser.ParseGroupRights(maxGroupAccess, identityId, accountName, accountId, accountAuthority),
                    HostRights = m_SecurityParser.ParseHostRights(maxHostAccess, identityId, accountName, accountId, accountAuthority),
                    SessionRights = m_SecurityParser.ParseSessionRights(maxSessionAccess, identityId, accountName, accountId, accountAuthority)
                };

                return securityRights;
            }
            catch (Exception ex)
            {
                // The wrapped exception keeps the original failure as its inner exception.
                throw new ProxySecurityException(string.Empty, ex);
            }
        }

        /// <summary>
        /// Sets the security for a specified group ID in the data Gateway
        /// </summary>
        /// <param name="groupSecurity">The security object containing the permissions to be saved</param>
        /// <param name="groupId">The group id for setting permissions</param>
        /// <param name="inheritPermissions">Flag to indicate whether security be inherited by members of the group</param>
        /// <param name="editGroupSecurity">Flag to indicate whether group security to be saved</param>
        /// <param name="editHostSecurity">Flag to indicate whether host security to be be saved</param>
        /// <param name="editSessionSecurity">Flag to indicate whether session security to be be saved</param>
        public void SetGroupSecurity(GroupSecurity groupSecurity, Guid groupId, bool inheritPermissions, bool editGroupSecurity, bool editHostSecurity, bool editSessionSecurity)
        {
            try
            {
                var accountIdMap = new Dictionary<string, int>();
                if (editGroupSecurity)
                {
                    // Group Permissions
                    foreach (var groupRights in groupSecurity.GroupRights)
                    {
                        // && binds tighter than ||. The test is therefore "mask above zero and
                        // state Modified or New". Rows with any other state never reach the save.
                        if (groupRights.CurrentState == DataState.Modified && groupRights.ComputedAccessMask > 0 ||
                            (groupRights.CurrentState == DataState.New && groupRights.ComputedAccessMask > 0))
                        {
                            // PropagationType is stored as a byte, so its values must fit in 0 to
                            // 255. inheritPermissions is written with every saved row, not once
                            // per group.
                            m_DataMgr.SaveGroupGroupSecurity(CheckAccount(groupRights, ref accountIdMap), groupRights.ComputedAccessMask, groupId, (byte)groupRights.PropagationType, inheritPermissions);
                        }
                        else if ((groupRights.CurrentState == DataState.Modified && groupRights.ComputedAccessMask == 0) || groupRights.CurrentState == DataState.Deleted)
                        {
                            // Rows flagged as inherited are never removed here, even when deleted
                            // or cleared to zero.
                            if (!groupRights.IsInherited)
                            {
                                m_DataMgr.RemoveSecurity(groupRights.IdentityId, ProxySecurityType.GroupGroup, groupId);
                            }
                        }
                    }
                }
                if (editHostSecurity)
                {
                    // Host Permissions
                    foreach (var hostRights in groupSecurity.HostRights)
                    {
                        // Same rule as for group rights: save when the mask is above zero and the
                        // row is Modified or New.
                        if (hostRights.CurrentState == DataState.Modified && hostRights.ComputedAccessMask > 0 ||
                            (hostRights.CurrentState == DataState.New && hostRights.ComputedAccessMask > 0))
                        {
                            m_DataMgr.SaveGroupHostSecurity(CheckAccount(hostRights, ref accountIdMap), hostRights.ComputedAccessMask, groupId, (byte)hostRights.PropagationType, inheritPermissions);
                        }
                        else if ((hostRights.CurrentState == DataState.Modified && hostRights.ComputedAccessMask == 0) || hostRights.CurrentState == DataState.Deleted)
                        {
                            if (!hostRights.IsInherited)
                            {
                                m_DataMgr.RemoveSecurity(hostRights.IdentityId, ProxySecurityType.GroupHost, groupId);
                            }
                        }
                    }
                }

                if (editSessionSecurity)
                {
                    // Session Permissions
                    foreach (var sessionRights in groupSecurity.SessionRights)
                    {
                        // Same save-or-remove rules as the group and host rights above, applied to
                        // session rights for this group.
                        if (sessionRights.CurrentState == DataState.Modified && sessionRights.ComputedAccessMask > 0 ||
                            (sessionRights.CurrentState == DataState.New && sessionRights.ComputedAccessMask > 0))
                        {
                            m_DataMgr.SaveGroupSessionSecurity(CheckAccount(sessionRights, ref accountIdMap), sessionRights.ComputedAccessMask, groupId, (byte)sessionRights.PropagationType, inheritPermissions);
                        }
                        else if ((sessionRights.CurrentState == DataState.Modified && sessionRights.ComputedAccessMask == 0) || sessionRights.CurrentState == DataState.Deleted)
                        {
                            if (!sessionRights.IsInherited)
                            {
                                m_DataMgr.RemoveSecurity(sessionRights.IdentityId, ProxySecurityType.GroupSession, groupId);
                            }
                        }
                    }
                }

            }
            catch (Exception)
            {
                // throw; rethrows the original exception with its stack intact, unwrapped, unlike
                // the read methods.
                throw;
            }

        }

        #endregion

        #region Host-Level Security
        /// <summary>
        /// Gets the security (access rights) information for a specified Host ID
        /// </summary>
        /// <param name="pageNumber">The current page in the security list to be displayed in the host security list</param>
        /// <param name="rowsPerPage">The total rows to be displayed in the host security list</param>
        /// <param name="sortExpression">An expression containing the sort field and sort order</param>
        /// <param name="HostId">The host id for which you want to get the security information</param>
        /// <param name="locale">The current revelant code of culture to retrieve translated string</param>
        /// <param name="totalCount">Total number of elements in the security list</param>
        /// <returns>Object of type HostSecurity</returns>
        public HostSecurity GetHostSecurity(int pageNumber, int rowsPerPage, string sortExpression, Guid HostId, string locale, out int totalCount)
        {
            var securityObj = new HostSecurity(HostId);

            var HostRightsCollection = new WksHostRightsCollection();
            var SessionRightsCollection = new WksSessionRightsCollection();

            // Filtered by host only. Rows are parsed with the flag set to true, unlike the
            // per-user list.
            var list = m_DataMgr.GetHostSecurity(pageNumber, rowsPerPage, sortExpression, HostId, null, null, out totalCount);

            // the flag for the entire Host
            foreach (var HostSecurity in list)
            {
                // As with groups, the last row on the page sets the host-wide inherit flag. An
                // empty page leaves the constructor's value.
                securityObj.InheritPermissions = HostSecurity.InheritPermissions;

                // Host and session collections receive one entry per row, in row order.
                HostRightsCollection.Add(m_SecurityParser.ParseWksHostRights(HostSecurity, true, locale));

                SessionRightsCollection.Add(m_SecurityParser.ParseWksSessionRights(HostSecurity, true, locale));

            }

            securityObj.HostRights = HostRightsCollection;
            securityObj.SessionRights = SessionRightsCollection;

            return securityObj;
        }

        /// <summary>
        /// Gets the security information for all users
        /// </summary>
        /// <param name="pageNumber">The current page of the security list to be displayed in the host security list</param>
        /// <param name="rowsPerPage">The total rows to be displayed in the host security list</param>
        /// <param name="sortExpression">An expression containing the sort field and sort order</param>
        /// <param name="identityId">Account ID of the user whose access log is being requested</param>
        /// <param name="isInherited">Returns security for hosts inherited by members</param>
        /// <param name="locale">he current revelant code of culture to retrieve translated string</param>
        /// <param name="totalCount">Total number of elements in the security list</param>
        /// <returns>A ProxyHostSecurityCollection containing the results</returns>
        public ProxyHostSecurityCollection GetHostSecurityForUser(int pageNumber, int rowsPerPage, string sortExpression, int identityId, bool? isInherited, string locale, out int totalCount)
        {
            var rolesCollection = new ProxyHostSecurityCollection();
            WksSessionRights sessionRights = null;
            WksHostRights hostRights = null;

            // Filtered by identity and the optional inheritance flag, across all hosts.
            var list = m_DataMgr.GetHostSecurity(pageNumber, rowsPerPage, sortExpression, null, identityId, isInherited, out totalCount);

            foreach (var hostSecurity in list)
            {
                hostRights = m_SecurityParser.ParseWksHostRights(hostSecurity, false, locale);
                sessionRights = m_SecurityParser.ParseWksSessionRights(hostSecurity, false, locale);
                
                rolesCollection.Add(new ProxyHostSecurity
                {
                    HostKey = "w=" + hostSecurity.HostId.ToString("B"),
                    StationName = hostSecurity.HostName,
                    AccountName = hostSecurity.AccountName,
                    AccountId = hostSecurity.AccountId,
                    AccountAuthority = hostSecurity.AccountAuthority,
                    AccountType = hostSecurity.AccountType,
                    ParentId = hostSecurity.ParentId,
                    ParentName = hostSecurity.ParentName,
                    IsInherited = hostSecurity.IsInherited,
                    HostRights = hostRights,
                    SessionRights = sessionRights,
                    HostRightsDisplay = hostSecurity.HostAccessMask == 0 ? string.Empty : m_SecurityParser.GetPermissionText(hostRights.AccessMask, hostRights.GeneralRightsKey, locale),
                    SessionRightsDisplay = hostSecurity.SessionAccessMask == 0 ? string.Empty : m_SecurityParser.GetPermissionText(sessionRights.AccessMask, sessionRights.GeneralRightsKey, locale)
                });
            }
            return rolesCollection;
        }

        /// <summary>
        /// Gets the maximum host access permissions for a specified user name
        /// </summary>
        /// <param name="HostId">Host Id</param>
        /// <param name="accountName">Account name of a user</param>
        /// <param name="accountId">Account ID of a user</param>
        /// <param name="userCategory">User category</param>
        /// <param name="tokenId">Access Token ID for the user</param>
        /// <param name="identityId">Identity ID for the user</param>
        /// <param name="accountAuthority"></param>
        /// <returns></returns>
        public ProxyHostSecurity GetHostPermissionForUser(Guid HostId, string accountName, string accountId, int userCategory, int? tokenId, int identityId, string accountAuthority)
        {
            try
            {
                int maxHostAccess, maxSessionAccess;
                // Argument order here is userCategory then tokenId, which is the reverse of
                // GetGroupPermission and GetGatewayPermission.
                m_DataMgr.GetHostPermission(HostId, userCategory, tokenId, out maxHostAccess, out maxSessionAccess);

                var securityRights = new ProxyHostSecurity
                {
                    AccountName = accountName,
                    AccountType = default(ProxyAccountType),
                    AccountId = accountId,
                    HostMaxAccess = maxHostAccess,
                    SessionMaxAccess = maxSessionAccess,
                    HostRights = m_SecurityParser.ParseWksHostRights(accountName, accountId, maxHostAccess, identityId, accountAuthority),
                    SessionRights = m_SecurityParser.ParseWksSessionRights(accountName, accountId, maxSessionAccess, identityId, accountAuthority)
                };

                return securityRights;
            }
            catch (Exception ex)
            {
                // The wrapped exception keeps the original failure as its inner exception.
                throw new ProxySecurityException(string.Empty, ex);
            }
        }

        /// <summary>
        /// Sets the security for a specified Host ID in the data Gateway
        /// </summary>
        /// <param name="hostSecurity">The security object containing the permissions to be saved</param>
        /// <param name="hostId">The host id for setting permissions</param>
        /// <param name="inheritPermissions">Flag to indicate whether security be inherited by members of the host</param>
        /// <param name="editHostSecurity">Flag to indicate whether host security to be be saved</param>
        /// <param name="editSessionSecurity">Flag to indicate whether session security to be be saved</param>
        public void SetHostSecurity(HostSecurity hostSecurity, Guid hostId, bool inheritPermissions, bool editHostSecurity, bool editSessionSecurity)
        {
            // No try block here, so data manager errors reach the caller unwrapped.
            var accountIdMap = new Dictionary<string, int>();
            if (editHostSecurity)
            {
                // Host Permissions
                foreach (var hostRights in hostSecurity.HostRights)
                {
                    // Same save rule as for group rights: mask above zero and state Modified or
                    // New.
                    if (hostRights.CurrentState == DataState.Modified && hostRights.ComputedAccessMask > 0 ||
                        (hostRights.CurrentState == DataState.New && hostRights.ComputedAccessMask > 0))
                    {
                        // Host rights take no propagation type, unlike group rights.
                        m_DataMgr.SaveHostHostSecurity(CheckAccount(hostRights, ref accountIdMap), hostRights.ComputedAccessMask, hostId, inheritPermissions);
                    }
                    else if ((hostRights.CurrentState == DataState.Modified && hostRights.ComputedAccessMask == 0) || hostRights.CurrentState == DataState.Deleted)
                    {
                        if (!hostRights.IsInherited)
                        {
                            m_DataMgr.RemoveSecurity(hostRights.IdentityId, ProxySecurityType.WksHost, hostId);
                        }
                    }
                }
            }

            if (editSessionSecurity)
            {
                // Session Permissions
                foreach (var sessionRights in hostSecurity.SessionRights)
                {
                    // Host sessions follow the same save-or-remove rules, with WksSession as the
                    // security type.
                    if (sessionRights.CurrentState == DataState.Modified && sessionRights.ComputedAccessMask > 0 ||
                        (sessionRights.CurrentState == DataState.New && sessionRights.ComputedAccessMask > 0))
                    {
                        m_DataMgr.SaveHostSessionSecurity(CheckAccount(sessionRights, ref accountIdMap), sessionRights.ComputedAccessMask, hostId, inheritPermissions);
                    }
                    else if ((sessionRights.CurrentState == DataState.Modified && sessionRights.ComputedAccessMask == 0) || sessionRights.CurrentState == DataState.Deleted)
                    {
                        if (!sessionRights.IsInherited)
                        {
                            m_DataMgr.RemoveSecurity(sessionRights.IdentityId, ProxySecurityType.WksSession, hostId);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
