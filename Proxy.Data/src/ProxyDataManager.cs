using System;
using System.Linq;
using System.Data.Objects;

using Proxy.Log;
using Proxy.Common;
using Proxy.Entity;
using Proxy.Entity.Gateway;
using Proxy.Entity.Security;
using Proxy.Entity.Web;
using Proxy.Common.Utils;
using Proxy.Common.Enums;

namespace Proxy.Data
{
    /// <summary>
    /// Data-access methods for the gateway administration side. Each method calls one stored
    /// procedure through Db and maps its rows or output parameters onto entity objects.
    /// </summary>
    public class ProxyDataManager : ProxyBaseDataManager
    {
        public ProxyDataManager() : base() { }
        public ProxyDataManager(string connectionString) : base(connectionString) { }

        /// <summary>
        ///  GetLoginGateway
        /// </summary>
        /// <returns></returns>
        public LoginGatewayCollection GetLoginGateway()
        {
            LoginGatewayCollection gatewayCollection = new LoginGatewayCollection();

            // The ObjectResult is disposed when the loop ends, so the rows can be read only once,
            // inside this block.
            using (ObjectResult<LoginGatewayView> gList = Db.GetLoginGateway())
            {
                foreach (LoginGatewayView gv in gList)
                {
                    LoginGateway g = new LoginGateway();
                    g.GatewayId = gv.GatewayId;
                    g.IsEnabled = gv.IsEnabled;
                    g.Port = gv.Port;
                    g.ProtocolName = gv.ProtocolName;
                    // The view property is spelled ProtcolOrder and the entity property
                    // ProtocolOrder. Both names must stay as they are unless the model is
                    // regenerated.
                    g.ProtocolOrder = gv.ProtcolOrder;
                    g.ServerName = gv.ServerName;
                    gatewayCollection.Add(g);
                }
            }

            return gatewayCollection;
        }

        /// <summary>
        /// when admin logs in , fetch the token Id for the account
        /// </summary>
        /// <param name="accountIdList"></param>
        /// <returns></returns>
        public int GetTokenId(string accountIdList)
        {
            try
            {
                // This is an output parameter filled by TranslateTokenSid. The cast of p.Value to
                // int throws if the procedure leaves it null (DBNull), and that error is logged
                // and rethrown.
                ObjectParameter p = new ObjectParameter("TokenId", typeof(int));
                Db.TranslateTokenSid(accountIdList, p);

                return (int)p.Value;
            }
            catch (Exception ex)
            {
                LogManager.SymeVio.WriteWarning("ProxyDataManager::GetTokenId");
                LogManager.SymeVio.WriteException(ex);
                throw;
            }
        }

        /// <summary>
        /// Get Gateway statistics
        /// </summary>
        /// <param name="isRecordingSupported"></param>
        /// <returns></returns>
        public GatewayStatsItemCollection GetGatewayStatistics(bool isRecordingSupported)
        {
            GatewayStatsItemCollection gatewayStats = new GatewayStatsItemCollection();
            using (ObjectResult<GatewayStatsView> gList = Db.GetGatewayStats())
            {
                foreach (GatewayStatsView gsv in gList)
                {
                    // When recording is not supported, the row whose description is exactly
                    // "Number of active recordings" is dropped. The match is an ordinal,
                    // case-sensitive Equals, so any change to that text in the database stops the
                    // filter. A null SettingDesc throws when recording is not supported, because
                    // Equals is called on it.
                    if (isRecordingSupported || !gsv.SettingDesc.Equals("Number of active recordings"))
                    {
                        GatewayStatsItem gs = new GatewayStatsItem();
                        gs.SettingDescription = gsv.SettingDesc;
                        gs.SettingValue = gsv.SettingValue;
                        gs.SettingSortOrder = gsv.SortOrder;
                        gatewayStats.Add(gs);
                    }
                }
            }

            return gatewayStats;
        }

        /// <summary>
        /// trigger audit message to check \ fix thos auditfailover table
        /// </summary>
        public void AuditTransform()
        {
            Db.AuditTransform();
        }

        /// <summary>
        /// Get Permissions for Gateway settings and operations
        /// </summary>
        /// <param name="tokenId"></param>
        /// <param name="userCategory"></param>
        /// <param name="dataMaxAccess"></param>
        /// <param name="settingMaxAccess"></param>
        /// <param name="operationMaxAccess"></param>
        public void GetGatewayPermission(int? tokenId, int userCategory, out int dataMaxAccess, out int settingMaxAccess, out int operationMaxAccess)
        {
            // All three outputs start at 0. If the lookup fails or returns no row, callers get 0
            // for every access level rather than an exception.
            dataMaxAccess = 0;
            settingMaxAccess = 0;
            operationMaxAccess = 0;

            try
            {
                // FirstOrDefault returns null when there is no row. The next line then throws
                // NullReferenceException, which the catch swallows, so "no row" and "database
                // error" both end as zero access, with only a log entry. userCategory is cast to
                // byte, so values above 255 wrap silently.
                GatewayPermissionView gatewayPermission = this.Db.GetGatewayPermission(tokenId, (byte)userCategory).FirstOrDefault();
                dataMaxAccess = gatewayPermission.DataMaxAccess;
                settingMaxAccess = gatewayPermission.SettingMaxAccess;
                operationMaxAccess = gatewayPermission.OperationMaxAccess;
            }
            catch (Exception ex)
            {
                LogManager.SymeVio.WriteWarning("ProxyDataManager::GetGatewayPermission");
                LogManager.SymeVio.WriteException(ex);
            }
        }

        /// <summary>
        /// Get permission on a group object
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="tokenId"></param>
        /// <param name="userCategory"></param>
        /// <param name="groupMaxAccess"></param>
        /// <param name="hostMaxAccess"></param>
        /// <param name="sessionMaxAccess"></param>
        public void GetGroupPermission(Guid groupId, int? tokenId, int userCategory, out int groupMaxAccess, out int hostMaxAccess, out int sessionMaxAccess)
        {
            groupMaxAccess = 0;
            hostMaxAccess = 0;
            sessionMaxAccess = 0;

            try
            {
                // This works like GetGatewayPermission: a missing row or any failure leaves all
                // three outputs at 0 and is only logged. Here userCategory is cast to byte?, not
                // byte, though it still wraps above 255.
                GroupPermissionView groupPermission = this.Db.GetGroupPermission(tokenId, (byte?)userCategory, groupId).FirstOrDefault<GroupPermissionView>();
                groupMaxAccess = groupPermission.GroupMaxAccess;
                hostMaxAccess = groupPermission.HostMaxAccess;
                sessionMaxAccess = groupPermission.SessionMaxAccess;


            }
            catch (Exception ex)
            {
                LogManager.SymeVio.WriteWarning("ProxyDataManager::GetGroupPermission");
                LogManager.SymeVio.WriteException(ex);
            }
        }
        /// <summary>
        /// This returns host and session maximum access for one host. A missing row or any failure
        /// leaves both outputs at 0 and is only logged, never thrown.
        /// </summary>
        public void GetHostPermission(Guid hostId, int userCategory, int? tokenId, out int hostMaxAccess, out int sessionMaxAccess)
        {
            hostMaxAccess = 0;
            sessionMaxAccess = 0;

            try
            {
                // The argument order here is (tokenId, hostId, category), which differs from this
                // method's parameter order.
                HostPermissionView hostPermission = this.Db.GetHostPermission(tokenId, hostId, (byte)userCategory).FirstOrDefault<HostPermissionView>();
                hostMaxAccess = hostPermission.HostMaxAccess;
                sessionMaxAccess = hostPermission.SessionMaxAccess;



            }
            catch (Exception ex)
            {
                LogManager.SymeVio.WriteWarning("ProxyDataManager::GetHostPermission");
                LogManager.SymeVio.WriteException(ex);
            }
        }

        /// <summary>
        /// Fetch the ACE list on a group
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="rowsPerPage"></param>
        /// <param name="sortExpression"></param>
        /// <param name="groupId"></param>
        /// <param name="identityId"></param>
        /// <param name="isInherited"></param>
        /// <param name="totalCount"></param>
        /// <returns></returns>
        public GroupSecurityAceCollection GetGroupSecurity(int pageNumber, int rowsPerPage, string sortExpression, Guid? groupId, int? identityId, bool? isInherited, out int totalCount)
        {
            GroupSecurityAceCollection groupSecurityAcCollection = new GroupSecurityAceCollection();
            totalCount = 0;

            foreach (GroupSecurityView groupSecurityView in this.Db.GetGroupSecurity(pageNumber, rowsPerPage, sortExpression, groupId, identityId, isInherited).AsEnumerable<GroupSecurityView>())
            {
                // TotalCount is repeated on every row of the page, so it is read from the first
                // row only. It stays 0 when the page is empty, even if rows exist on other pages.
                // A row carrying TotalCount 0 makes the next row be read again.
                if (totalCount == 0)
                {
                    totalCount = groupSecurityView.TotalCount;
                }

                groupSecurityAcCollection.Add(new GroupSecurityAce
                {
                    IdentityId = groupSecurityView.IdentityId,
                    AccountName = groupSecurityView.AccountName,
                    AccountId = groupSecurityView.AccountId,
                    AccountAuthority = groupSecurityView.AccountAuthority,
                    AccountType = (ProxyAccountType)groupSecurityView.AccountType,
                    IsInherited = groupSecurityView.Inherited,
                    ParentId = groupSecurityView.ParentId,
                    ParentName = groupSecurityView.ParentName,
                    GroupId = groupSecurityView.GroupId,
                    GroupName = groupSecurityView.GroupName,
                    PropagatinType = (PropagationType)groupSecurityView.Propagation,
                    InheritPermissions = groupSecurityView.InheritPermissions,
                    GroupAccessMask = groupSecurityView.GroupAccessMask,
                    HostAccessMask = groupSecurityView.HostAccessMask,
                    SessionAccessMask = groupSecurityView.SessionAccessMask
                });
            }

            return groupSecurityAcCollection;
        }

        /// <summary>
        /// Fetch the ACE list on a host
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="rowsPerPage"></param>
        /// <param name="sortExpression"></param>
        /// <param name="hostId"></param>
        /// <param name="identityId"></param>
        /// <param name="isInherited"></param>
        /// <param name="totalCount"></param>
        /// <returns></returns>
        public HostSecurityAceCollection GetHostSecurity(int pageNumber, int rowsPerPage, string sortExpression, Guid? hostId, int? identityId, bool? isInherited, out int totalCount)
        {
            HostSecurityAceCollection hostSecurityAceCollection = new HostSecurityAceCollection();
            totalCount = 0;

            foreach (HostSecurityView hostSecurityView in this.Db.GetHostSecurity(pageNumber, rowsPerPage, sortExpression, hostId, identityId, isInherited).AsEnumerable<HostSecurityView>())
            {
                if (totalCount == 0)
                {
                    totalCount = hostSecurityView.TotalCount;
                }

                hostSecurityAceCollection.Add(new HostSecurityAce
                {
                    IdentityId = hostSecurityView.IdentityId,
                    AccountName = hostSecurityView.AccountName,
                    AccountId = hostSecurityView.AccountId,
                    AccountAuthority = hostSecurityView.AccountAuthority,
                    AccountType = (ProxyAccountType)hostSecurityView.AccountType,
                    IsInherited = hostSecurityView.Inherited,
                    ParentId = hostSecurityView.ParentId,
                    ParentName = hostSecurityView.ParentName,
                    HostId = hostSecurityView.ObjectId,
                    HostName = hostSecurityView.ObjectName,
                    InheritPermissions = hostSecurityView.InheritPermissions,
                    HostAccessMask = hostSecurityView.HostAccessMask,
                    SessionAccessMask = hostSecurityView.SessionAccessMask
                });
            }


            return hostSecurityAceCollection;
        }

        /// <summary>
        /// Fet the ACE list on a Gateway (including Data services, settings , Operations )
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="rowsPerPage"></param>
        /// <param name="sortExpression"></param>
        /// <param name="identityId"></param>
        /// <param name="accountId"></param>
        /// <param name="totalCount"></param>
        /// <returns></returns>
        public GatewaySecurityAceCollection GetGatewaySecurity(int pageNumber, int rowsPerPage, string sortExpression, int? identityId, string accountId, out int totalCount)
        {
            // This returns one page of gateway-wide ACEs. totalCount is taken from the first row,
            // as in the group and host variants.
            GatewaySecurityAceCollection gatewaySecurityAcCollection = new GatewaySecurityAceCollection();
            totalCount = 0;

            foreach (GatewaySecurityAcesView gatewaySecurityView in this.Db.GetGatewaySecurity(pageNumber, rowsPerPage, sortExpression, identityId, accountId).AsEnumerable<GatewaySecurityAcesView>())
            {
                if (totalCount == 0)
                {
                    totalCount = gatewaySecurityView.TotalCount;
                }

                gatewaySecurityAcCollection.Add(new GatewaySecurityAce
                {
                    IdentityId = gatewaySecurityView.IdentityId,
                    AccountName = gatewaySecurityView.AccountName,
                    AccountId = gatewaySecurityView.AccountId,
                    AccountAuthority = gatewaySecurityView.AccountAuthority,
                    AccountType = (ProxyAccountType)gatewaySecurityView.AccountType,
                    DataServicesAccessMask = gatewaySecurityView.DataServicesAccessMask,
                    OperationsAccessMask = gatewaySecurityView.OperationsAccessMask,
                    SettingsAccessMask = gatewaySecurityView.SettingsAccessMask
                });

            }


            return gatewaySecurityAcCollection;
        }

        /// <summary>
        /// Try to save an account if it's not already existed 
        /// </summary>
        /// <param name="AccountName"></param>
        /// <param name="accountId"></param>
        /// <param name="accountAuthority"></param>
        /// <param name="accountType"></param>
        /// <param name="lastLogin"></param>
        /// <returns></returns>
        public int SaveAccount(string AccountName, string accountId, string accountAuthority, ProxyAccountType accountType, DateTime? lastLogin = null)
        {
            // This is an output parameter seeded with 0. The procedure writes the identity of the
            // new or existing account, and the cast throws if it is left null.
            ObjectParameter identityId = new ObjectParameter("IdentityId", (int)0);

            // The two nulls fill procedure parameters that this overload never sets.
            Db.SaveAccount(identityId, AccountName, accountId, accountAuthority, (byte)accountType, null, null, lastLogin);

            return (int)identityId.Value;
        }

        /// <summary>
        /// Apply Data security on the gateway
        /// </summary>
        /// <param name="identityId"></param>
        /// <param name="accessMask"></param>
        public void SaveDataSecurity(int identityId, int accessMask)
        {
            Db.SetDataSecurity(identityId, accessMask);
        }

        /// <summary>
        /// Apply setting Secrity security on gateway
        /// </summary>
        /// <param name="identityId"></param>
        /// <param name="accessMask"></param>
        public void SaveSettingSecurity(int identityId, int accessMask)
        {
            this.Db.SetSettingSecurity(identityId, accessMask);
        }

        /// <summary>
        /// Set operation security on gateway
        /// </summary>
        /// <param name="identityId"></param>
        /// <param name="accessMask"></param>
        public void SaveOperationSecurity(int identityId, int accessMask)
        {
            this.Db.SetOperationSecurity(identityId, accessMask);
        }

        /// <summary>
        /// Set ACE on a group
        /// </summary>
        /// <param name="identityId"></param>
        /// <param name="accessMask"></param>
        /// <param name="groupId"></param>
        /// <param name="propagation"></param>
        /// <param name="inheritPemmissions"></param>
        public void SaveGroupGroupSecurity(int identityId, int accessMask, Guid groupId, byte propagation, bool inheritPemmissions)
        {
            this.Db.SetGroupGroupSecurity(identityId, accessMask, groupId, propagation, inheritPemmissions);
        }

        /// <summary>
        /// Set ACE on host in a group
        /// </summary>
        /// <param name="identityId"></param>
        /// <param name="accessMask"></param>
        /// <param name="groupId"></param>
        /// <param name="propagation"></param>
        /// <param name="inheritPemmissions"></param>
        public void SaveGroupHostSecurity(int identityId, int accessMask, Guid groupId, byte propagation, bool inheritPemmissions)
        {
            this.Db.SetGroupHostSecurity(identityId, accessMask, groupId, propagation, inheritPemmissions);
        }

        /// <summary>
        /// Set ACE on sessions in a group
        /// </summary>
        /// <param name="identityId"></param>
        /// <param name="accessMask"></param>
        /// <param name="groupId"></param>
        /// <param name="propagation"></param>
        /// <param name="inheritPemmissions"></param>
        public void SaveGroupSessionSecurity(int identityId, int accessMask, Guid groupId, byte propagation, bool inheritPemmissions)
        {
            this.Db.SetGroupSessionSecurity(identityId, accessMask, groupId, propagation, inheritPemmissions);
        }

        /// <summary>
        /// Set ACE on host managed directly by Gateway 
        /// </summary>
        /// <param name="identityId"></param>
        /// <param name="accessMask"></param>
        /// <param name="hostId"></param>
        /// <param name="inheritPemmissions"></param>
        public void SaveHostHostSecurity(int identityId, int accessMask, Guid hostId, bool inheritPemmissions)
        {
            this.Db.SetHostHostSecurity(identityId, accessMask, hostId, inheritPemmissions);
        }

        /// <summary>
        /// Set ACE on sessions in a host directly managed by Gateway
        /// </summary>
        /// <param name="identityId"></param>
        /// <param name="accessMask"></param>
        /// <param name="hostId"></param>
        /// <param name="inheritPemmissions"></param>
        public void SaveHostSessionSecurity(int identityId, int accessMask, Guid hostId, bool inheritPemmissions)
        {
            this.Db.SetHostSessionSecurity(identityId, accessMask, hostId, inheritPemmissions);
        }

        /// <summary>
        /// Remove any security on a gateway object
        /// </summary>
        /// <param name="identityId"></param>
        /// <param name="rightTypeId"></param>
        /// <param name="contextId"></param>
        public void RemoveSecurity(int identityId, ProxySecurityType rightTypeId, Guid? contextId = null)
        {
            // The enum is narrowed to byte for the procedure, so ProxySecurityType values must fit
            // in 0–255.
            this.Db.RemoveSecurity(identityId, (byte)rightTypeId, contextId);
        }

        /// <summary>
        /// Convert inherited ACEs on a group
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="rightTypeId"></param>
        public void ConvertGroupInheritenceAce(Guid groupId, ProxySecurityType rightTypeId)
        {
            this.Db.ConvertGroupInheritenceAce(groupId, (byte)rightTypeId);
        }

        /// <summary>
        /// Convert inherited ACEs on a host
        /// </summary>
        /// <param name="hostId"></param>
        /// <param name="rightTypeId"></param>
        public void ConvertHostInheritenceAce(Guid hostId, ProxySecurityType rightTypeId)
        {
            this.Db.ConvertHostInheritenceAce(hostId, (byte)rightTypeId);
        }

        /// <summary>
        /// an update flag is set when importing gwa rights from file
        /// for internal purpose only
        /// </summary>
        /// <param name="rightTypeName"></param>
        /// <param name="action"></param>
        /// <param name="target"></param>
        /// <param name="contextId"></param>
        public void UpdateImportFlag(string rightTypeName, byte action, byte target, Guid contextId)
        {
            // target and action are passed in the opposite order to this method's parameters
            // (target before action). Check the procedure signature before reordering either side.
            this.Db.UpdateImportFlag(rightTypeName, target, action, contextId);
        }

        /// <summary>
        /// minTime is accepted but the body does nothing.
        /// </summary>
        public void AuditCleanup(long minTime)
        {
        }
    }
}
