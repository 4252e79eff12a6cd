using System;
using System.Data.EntityClient;
using System.Data.Objects;

namespace Proxy.Data
{
    #region Contexts
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    public class ProxyDbEntities : ObjectContext
    {
        #region Constructors
    
        /// <summary>
        /// Initializes a new ProxyDbEntities object using the connection string found in the 'ProxyDbEntities' section of the application configuration file.
        /// </summary>
        public ProxyDbEntities() : base("name=ProxyDbEntities", "ProxyDbEntities")
        {
            ContextOptions.LazyLoadingEnabled = true;
        }

        /// <summary>
        /// Initialize a new ProxyDbEntities object.
        /// </summary>
        public ProxyDbEntities(string connectionString) : base(connectionString, "ProxyDbEntities")
        {
            ContextOptions.LazyLoadingEnabled = true;
        }

        /// <summary>
        /// Initialize a new ProxyDbEntities object.
        /// </summary>
        public ProxyDbEntities(EntityConnection connection) : base(connection, "ProxyDbEntities")
        {
            ContextOptions.LazyLoadingEnabled = true;
        }
        #endregion
            
        #region ObjectSet Properties
        private ObjectSet<PrxAccount> _PrxAccount;
        public ObjectSet<PrxAccount> PrxAccount
        {
            get
            {
                if ((_PrxAccount == null))
                {
                    _PrxAccount = CreateObjectSet<PrxAccount>("PrxAccount");
                }
                return _PrxAccount;
            }
        }
        private ObjectSet<PrxActiveHost> _PrxActiveHost;
        public ObjectSet<PrxActiveHost> PrxActiveHost
        {
            get
            {
                if ((_PrxActiveHost == null))
                {
                    _PrxActiveHost = CreateObjectSet<PrxActiveHost>("PrxActiveHost");
                }
                return _PrxActiveHost;
            }
        }
        private ObjectSet<PrxActiveMaster> _PrxActiveMaster;
        public ObjectSet<PrxActiveMaster> PrxActiveMaster
        {
            get
            {
                if ((_PrxActiveMaster == null))
                {
                    _PrxActiveMaster = CreateObjectSet<PrxActiveMaster>("PrxActiveMaster");
                }
                return _PrxActiveMaster;
            }
        }
        private ObjectSet<PrxConfiguration> _PrxConfiguration;
        public ObjectSet<PrxConfiguration> PrxConfiguration
        {
            get
            {
                if ((_PrxConfiguration == null))
                {
                    _PrxConfiguration = CreateObjectSet<PrxConfiguration>("PrxConfiguration");
                }
                return _PrxConfiguration;
            }
        }
        private ObjectSet<PrxGroup> _PrxGroup;
        public ObjectSet<PrxGroup> PrxGroup
        {
            get
            {
                if ((_PrxGroup == null))
                {
                    _PrxGroup = CreateObjectSet<PrxGroup>("PrxGroup");
                }
                return _PrxGroup;
            }
        }
        private ObjectSet<PrxComponent> _PrxComponent;
        public ObjectSet<PrxComponent> PrxComponent
        {
            get
            {
                if ((_PrxComponent == null))
                {
                    _PrxComponent = CreateObjectSet<PrxComponent>("PrxComponent");
                }
                return _PrxComponent;
            }
        }
        private ObjectSet<PrxHostedSubscription> _PrxHostedSubscription;
        public ObjectSet<PrxHostedSubscription> PrxHostedSubscription
        {
            get
            {
                if ((_PrxHostedSubscription == null))
                {
                    _PrxHostedSubscription = CreateObjectSet<PrxHostedSubscription>("PrxHostedSubscription");
                }
                return _PrxHostedSubscription;
            }
        }
        private ObjectSet<PrxActiveClient> _PrxActiveClient;
        public ObjectSet<PrxActiveClient> PrxActiveClient
        {
            get
            {
                if ((_PrxActiveClient == null))
                {
                    _PrxActiveClient = CreateObjectSet<PrxActiveClient>("PrxActiveClient");
                }
                return _PrxActiveClient;
            }
        }
        private ObjectSet<PrxActiveHostConnection> _PrxActiveHostConnection;
        public ObjectSet<PrxActiveHostConnection> PrxActiveHostConnection
        {
            get
            {
                if ((_PrxActiveHostConnection == null))
                {
                    _PrxActiveHostConnection = CreateObjectSet<PrxActiveHostConnection>("PrxActiveHostConnection");
                }
                return _PrxActiveHostConnection;
            }
        }
        private ObjectSet<PrxActiveRecording> _PrxActiveRecording;
        public ObjectSet<PrxActiveRecording> PrxActiveRecording
        {
            get
            {
                if ((_PrxActiveRecording == null))
                {
                    _PrxActiveRecording = CreateObjectSet<PrxActiveRecording>("PrxActiveRecording");
                }
                return _PrxActiveRecording;
            }
        }
        private ObjectSet<PrxTriggerRule> _PrxTriggerRule;
        public ObjectSet<PrxTriggerRule> PrxTriggerRule
        {
            get
            {
                if ((_PrxTriggerRule == null))
                {
                    _PrxTriggerRule = CreateObjectSet<PrxTriggerRule>("PrxTriggerRule");
                }
                return _PrxTriggerRule;
            }
        }
        #endregion
        #region AddTo Methods
    
        /// <summary>
        /// Deprecated Method for adding a new object to the PrxAccount EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToPrxAccount(PrxAccount prxAccount)
        {
            base.AddObject("PrxAccount", prxAccount);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the PrxActiveHost EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToPrxActiveHost(PrxActiveHost prxActiveHost)
        {
            base.AddObject("PrxActiveHost", prxActiveHost);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the PrxActiveMaster EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToPrxActiveMaster(PrxActiveMaster prxActiveMaster)
        {
            base.AddObject("PrxActiveMaster", prxActiveMaster);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the PrxConfiguration EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToPrxConfiguration(PrxConfiguration prxConfiguration)
        {
            base.AddObject("PrxConfiguration", prxConfiguration);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the PrxGroup EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToPrxGroup(PrxGroup prxGroup)
        {
            base.AddObject("PrxGroup", prxGroup);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the PrxComponent EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToPrxComponent(PrxComponent prxComponent)
        {
            base.AddObject("PrxComponent", prxComponent);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the PrxHostedSubscription EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToPrxHostedSubscription(PrxHostedSubscription prxHostedSubscription)
        {
            base.AddObject("PrxHostedSubscription", prxHostedSubscription);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the PrxActiveClient EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToPrxActiveClient(PrxActiveClient prxActiveClient)
        {
            base.AddObject("PrxActiveClient", prxActiveClient);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the PrxActiveHostConnection EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToPrxActiveHostConnection(PrxActiveHostConnection prxActiveHostConnection)
        {
            base.AddObject("PrxActiveHostConnection", prxActiveHostConnection);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the PrxActiveRecording EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToPrxActiveRecording(PrxActiveRecording prxActiveRecording)
        {
            base.AddObject("PrxActiveRecording", prxActiveRecording);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the PrxTriggerRule EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToPrxTriggerRule(PrxTriggerRule prxTriggerRule)
        {
            base.AddObject("PrxTriggerRule", prxTriggerRule);
        }
        #endregion
        #region Function Imports
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        /// <param name="hostid">An Object of type Guid</param>
        /// <param name="hostType">An Object of type Byte</param>
        /// <param name="lastConnect">An Object of type DateTime</param>
        /// <param name="lastStatus">An Object of type Int64</param>
        /// <param name="lastUpdate">An Object of type DateTime</param>
        public int UpdateHost(Nullable<global::System.Guid> hostid, Nullable<global::System.Byte> hostType, Nullable<global::System.DateTime> lastConnect, Nullable<global::System.Int64> lastStatus, Nullable<global::System.DateTime> lastUpdate)
        {
            ObjectParameter hostidParameter;
            if (hostid.HasValue)
            {
                hostidParameter = new ObjectParameter("Hostid", hostid);
            }
            else
            {
                hostidParameter = new ObjectParameter("Hostid", typeof(global::System.Guid));
            }
    
            ObjectParameter hostTypeParameter;
            if (hostType.HasValue)
            {
                hostTypeParameter = new ObjectParameter("HostType", hostType);
            }
            else
            {
                hostTypeParameter = new ObjectParameter("HostType", typeof(global::System.Byte));
            }
    
            ObjectParameter lastConnectParameter;
            if (lastConnect.HasValue)
            {
                lastConnectParameter = new ObjectParameter("LastConnect", lastConnect);
            }
            else
            {
                lastConnectParameter = new ObjectParameter("LastConnect", typeof(global::System.DateTime));
            }
    
            ObjectParameter lastStatusParameter;
            if (lastStatus.HasValue)
            {
                lastStatusParameter = new ObjectParameter("LastStatus", lastStatus);
            }
            else
            {
                lastStatusParameter = new ObjectParameter("LastStatus", typeof(global::System.Int64));
            }
    
            ObjectParameter lastUpdateParameter;
            if (lastUpdate.HasValue)
            {
                lastUpdateParameter = new ObjectParameter("LastUpdate", lastUpdate);
            }
            else
            {
                lastUpdateParameter = new ObjectParameter("LastUpdate", typeof(global::System.DateTime));
            }
    
            return base.ExecuteFunction("UpdateHost", hostidParameter, hostTypeParameter, lastConnectParameter, lastStatusParameter, lastUpdateParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        /// <param name="gatewayId">An Object of type Guid</param>
        public ObjectResult<GatewayView> GetGateway(Nullable<global::System.Guid> gatewayId)
        {
            ObjectParameter gatewayIdParameter;
            if (gatewayId.HasValue)
            {
                gatewayIdParameter = new ObjectParameter("GatewayId", gatewayId);
            }
            else
            {
                gatewayIdParameter = new ObjectParameter("GatewayId", typeof(global::System.Guid));
            }
    
            return base.ExecuteFunction<GatewayView>("GetGateway", gatewayIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public int AddGroupMember(Nullable<global::System.Guid> groupId, Nullable<global::System.Guid> hostId, Nullable<global::System.Boolean> syncHostSecurity)
        {
            ObjectParameter groupIdParameter;
            if (groupId.HasValue)
            {
                groupIdParameter = new ObjectParameter("GroupId", groupId);
            }
            else
            {
                groupIdParameter = new ObjectParameter("GroupId", typeof(global::System.Guid));
            }
    
            ObjectParameter hostIdParameter;
            if (hostId.HasValue)
            {
                hostIdParameter = new ObjectParameter("HostId", hostId);
            }
            else
            {
                hostIdParameter = new ObjectParameter("HostId", typeof(global::System.Guid));
            }
    
            ObjectParameter syncHostSecurityParameter;
            if (syncHostSecurity.HasValue)
            {
                syncHostSecurityParameter = new ObjectParameter("SyncHostSecurity", syncHostSecurity);
            }
            else
            {
                syncHostSecurityParameter = new ObjectParameter("SyncHostSecurity", typeof(global::System.Boolean));
            }
    
            return base.ExecuteFunction("AddGroupMember", groupIdParameter, hostIdParameter, syncHostSecurityParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public int RemoveGroupMember(Nullable<global::System.Guid> groupId, Nullable<global::System.Guid> hostId, Nullable<global::System.Boolean> syncHostSecurity)
        {
            ObjectParameter groupIdParameter;
            if (groupId.HasValue)
            {
                groupIdParameter = new ObjectParameter("GroupId", groupId);
            }
            else
            {
                groupIdParameter = new ObjectParameter("GroupId", typeof(global::System.Guid));
            }
    
            ObjectParameter hostIdParameter;
            if (hostId.HasValue)
            {
                hostIdParameter = new ObjectParameter("HostId", hostId);
            }
            else
            {
                hostIdParameter = new ObjectParameter("HostId", typeof(global::System.Guid));
            }
    
            ObjectParameter syncHostSecurityParameter;
            if (syncHostSecurity.HasValue)
            {
                syncHostSecurityParameter = new ObjectParameter("SyncHostSecurity", syncHostSecurity);
            }
            else
            {
                syncHostSecurityParameter = new ObjectParameter("SyncHostSecurity", typeof(global::System.Boolean));
            }
    
            return base.ExecuteFunction("RemoveGroupMember", groupIdParameter, hostIdParameter, syncHostSecurityParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        /// <param name="groupId">An Object of type Guid</param>
        /// <param name="tokenId">An Object of type Int32</param>
        /// <param name="userCategory">An Object of type Int32</param>
        /// <param name="pageNumber">An Object of type Int32</param>
        /// <param name="rowsPerPage">An Object of type Int32</param>
        /// <param name="sortExpression">An Object of type String</param>
        /// <param name="stationName">An Object of type String</param>
        /// <param name="machineName">An Object of type String</param>
        /// <param name="hostVersion">An Object of type String</param>
        /// <param name="iPAddress">An Object of type String</param>
        /// <param name="hostStatus">An Object of type Byte</param>
        /// <param name="errorCode">An Object of type String</param>
        /// <param name="lastConnectStartTime">An Object of type DateTime</param>
        /// <param name="lastConnectEndTime">An Object of type DateTime</param>
        /// <param name="loggedInUser">An Object of type String</param>
        /// <param name="workstationId">An Object of type Guid</param>
        /// <param name="recIdentityId">An Object of type Int32</param>
        /// <param name="filterStatus">An Object of type String</param>
        public ObjectResult<PrxHostByGroup> GetHostByGroup(Nullable<global::System.Guid> groupId, Nullable<global::System.Int32> tokenId, Nullable<global::System.Int32> userCategory, Nullable<global::System.Int32> pageNumber, Nullable<global::System.Int32> rowsPerPage, global::System.String sortExpression, global::System.String stationName, global::System.String machineName, global::System.String hostVersion, global::System.String iPAddress, Nullable<global::System.Byte> hostStatus, global::System.String errorCode, Nullable<global::System.DateTime> lastConnectStartTime, Nullable<global::System.DateTime> lastConnectEndTime, global::System.String loggedInUser, Nullable<global::System.Guid> workstationId, Nullable<global::System.Int32> recIdentityId, global::System.String filterStatus)
        {
            ObjectParameter groupIdParameter;
            if (groupId.HasValue)
            {
                groupIdParameter = new ObjectParameter("GroupId", groupId);
            }
            else
            {
                groupIdParameter = new ObjectParameter("GroupId", typeof(global::System.Guid));
            }
    
            ObjectParameter tokenIdParameter;
            if (tokenId.HasValue)
            {
                tokenIdParameter = new ObjectParameter("TokenId", tokenId);
            }
            else
            {
                tokenIdParameter = new ObjectParameter("TokenId", typeof(global::System.Int32));
            }
    
            ObjectParameter userCategoryParameter;
            if (userCategory.HasValue)
            {
                userCategoryParameter = new ObjectParameter("UserCategory", userCategory);
            }
            else
            {
                userCategoryParameter = new ObjectParameter("UserCategory", typeof(global::System.Int32));
            }
    
            ObjectParameter pageNumberParameter;
            if (pageNumber.HasValue)
            {
                pageNumberParameter = new ObjectParameter("PageNumber", pageNumber);
            }
            else
            {
                pageNumberParameter = new ObjectParameter("PageNumber", typeof(global::System.Int32));
            }
    
            ObjectParameter rowsPerPageParameter;
            if (rowsPerPage.HasValue)
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", rowsPerPage);
            }
            else
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", typeof(global::System.Int32));
            }
    
            ObjectParameter sortExpressionParameter;
            if (sortExpression != null)
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", sortExpression);
            }
            else
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", typeof(global::System.String));
            }
    
            ObjectParameter stationNameParameter;
            if (stationName != null)
            {
                stationNameParameter = new ObjectParameter("StationName", stationName);
            }
            else
            {
                stationNameParameter = new ObjectParameter("StationName", typeof(global::System.String));
            }
    
            ObjectParameter machineNameParameter;
            if (machineName != null)
            {
                machineNameParameter = new ObjectParameter("MachineName", machineName);
            }
            else
            {
                machineNameParameter = new ObjectParameter("MachineName", typeof(global::System.String));
            }
    
            ObjectParameter hostVersionParameter;
            if (hostVersion != null)
            {
                hostVersionParameter = new ObjectParameter("HostVersion", hostVersion);
            }
            else
            {
                hostVersionParameter = new ObjectParameter("HostVersion", typeof(global::System.String));
            }
    
            ObjectParameter iPAddressParameter;
            if (iPAddress != null)
            {
                iPAddressParameter = new ObjectParameter("IPAddress", iPAddress);
            }
            else
            {
                iPAddressParameter = new ObjectParameter("IPAddress", typeof(global::System.String));
            }
    
            ObjectParameter hostStatusParameter;
            if (hostStatus.HasValue)
            {
                hostStatusParameter = new ObjectParameter("HostStatus", hostStatus);
            }
            else
            {
                hostStatusParameter = new ObjectParameter("HostStatus", typeof(global::System.Byte));
            }
    
            ObjectParameter errorCodeParameter;
            if (errorCode != null)
            {
                errorCodeParameter = new ObjectParameter("ErrorCode", errorCode);
            }
            else
            {
                errorCodeParameter = new ObjectParameter("ErrorCode", typeof(global::System.String));
            }
    
            ObjectParameter lastConnectStartTimeParameter;
            if (lastConnectStartTime.HasValue)
            {
                lastConnectStartTimeParameter = new ObjectParameter("LastConnectStartTime", lastConnectStartTime);
            }
            else
            {
                lastConnectStartTimeParameter = new ObjectParameter("LastConnectStartTime", typeof(global::System.DateTime));
            }
    
            ObjectParameter lastConnectEndTimeParameter;
            if (lastConnectEndTime.HasValue)
            {
                lastConnectEndTimeParameter = new ObjectParameter("LastConnectEndTime", lastConnectEndTime);
            }
            else
            {
                lastConnectEndTimeParameter = new ObjectParameter("LastConnectEndTime", typeof(global::System.DateTime));
            }
    
            ObjectParameter loggedInUserParameter;
            if (loggedInUser != null)
            {
                loggedInUserParameter = new ObjectParameter("LoggedInUser", loggedInUser);
            }
            else
            {
                loggedInUserParameter = new ObjectParameter("LoggedInUser", typeof(global::System.String));
            }
    
            ObjectParameter workstationIdParameter;
            if (workstationId.HasValue)
            {
                workstationIdParameter = new ObjectParameter("WorkstationId", workstationId);
            }
            else
            {
                workstationIdParameter = new ObjectParameter("WorkstationId", typeof(global::System.Guid));
            }
    
            ObjectParameter recIdentityIdParameter;
            if (recIdentityId.HasValue)
            {
                recIdentityIdParameter = new ObjectParameter("RecIdentityId", recIdentityId);
            }
            else
            {
                recIdentityIdParameter = new ObjectParameter("RecIdentityId", typeof(global::System.Int32));
            }
    
            ObjectParameter filterStatusParameter;
            if (filterStatus != null)
            {
                filterStatusParameter = new ObjectParameter("FilterStatus", filterStatus);
            }
            else
            {
                filterStatusParameter = new ObjectParameter("FilterStatus", typeof(global::System.String));
            }
    
            return base.ExecuteFunction<PrxHostByGroup>("GetHostByGroup", groupIdParameter, tokenIdParameter, userCategoryParameter, pageNumberParameter, rowsPerPageParameter, sortExpressionParameter, stationNameParameter, machineNameParameter, hostVersionParameter, iPAddressParameter, hostStatusParameter, errorCodeParameter, lastConnectStartTimeParameter, lastConnectEndTimeParameter, loggedInUserParameter, workstationIdParameter, recIdentityIdParameter, filterStatusParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        /// <param name="tokenId">An Object of type Int32</param>
        /// <param name="userCategory">An Object of type Int32</param>
        /// <param name="sortExpression">An Object of type String</param>
        /// <param name="groupName">An Object of type String</param>
        /// <param name="groupType">An Object of type Int64</param>
        /// <param name="groupId">An Object of type Guid</param>
        /// <param name="maxLevel">An Object of type Int32</param>
        public ObjectResult<PrxGroupForUser> GetGroupForUser(Nullable<global::System.Int32> tokenId, Nullable<global::System.Int32> userCategory, global::System.String sortExpression, global::System.String groupName, Nullable<global::System.Int64> groupType, Nullable<global::System.Guid> groupId, Nullable<global::System.Int32> maxLevel)
        {
            ObjectParameter tokenIdParameter;
            if (tokenId.HasValue)
            {
                tokenIdParameter = new ObjectParameter("TokenId", tokenId);
            }
            else
            {
                tokenIdParameter = new ObjectParameter("TokenId", typeof(global::System.Int32));
            }
    
            ObjectParameter userCategoryParameter;
            if (userCategory.HasValue)
            {
                userCategoryParameter = new ObjectParameter("UserCategory", userCategory);
            }
            else
            {
                userCategoryParameter = new ObjectParameter("UserCategory", typeof(global::System.Int32));
            }
    
            ObjectParameter sortExpressionParameter;
            if (sortExpression != null)
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", sortExpression);
            }
            else
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", typeof(global::System.String));
            }
    
            ObjectParameter groupNameParameter;
            if (groupName != null)
            {
                groupNameParameter = new ObjectParameter("GroupName", groupName);
            }
            else
            {
                groupNameParameter = new ObjectParameter("GroupName", typeof(global::System.String));
            }
    
            ObjectParameter groupTypeParameter;
            if (groupType.HasValue)
            {
                groupTypeParameter = new ObjectParameter("GroupType", groupType);
            }
            else
            {
                groupTypeParameter = new ObjectParameter("GroupType", typeof(global::System.Int64));
            }
    
            ObjectParameter groupIdParameter;
            if (groupId.HasValue)
            {
                groupIdParameter = new ObjectParameter("GroupId", groupId);
            }
            else
            {
                groupIdParameter = new ObjectParameter("GroupId", typeof(global::System.Guid));
            }
    
            ObjectParameter maxLevelParameter;
            if (maxLevel.HasValue)
            {
                maxLevelParameter = new ObjectParameter("MaxLevel", maxLevel);
            }
            else
            {
                maxLevelParameter = new ObjectParameter("MaxLevel", typeof(global::System.Int32));
            }
    
            return base.ExecuteFunction<PrxGroupForUser>("GetGroupForUser", tokenIdParameter, userCategoryParameter, sortExpressionParameter, groupNameParameter, groupTypeParameter, groupIdParameter, maxLevelParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<Nullable<global::System.Int32>> GetGroupCount(Nullable<global::System.Int32> tokenId)
        {
            ObjectParameter tokenIdParameter;
            if (tokenId.HasValue)
            {
                tokenIdParameter = new ObjectParameter("TokenId", tokenId);
            }
            else
            {
                tokenIdParameter = new ObjectParameter("TokenId", typeof(global::System.Int32));
            }
    
            return base.ExecuteFunction<Nullable<global::System.Int32>>("GetGroupCount", tokenIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<ActiveHostView> GetActiveHostView(Nullable<global::System.Int32> tokenId, Nullable<global::System.Int32> pageNumber, Nullable<global::System.Int32> rowsPerPage, global::System.String sortExpression)
        {
            ObjectParameter tokenIdParameter;
            if (tokenId.HasValue)
            {
                tokenIdParameter = new ObjectParameter("TokenId", tokenId);
            }
            else
            {
                tokenIdParameter = new ObjectParameter("TokenId", typeof(global::System.Int32));
            }
    
            ObjectParameter pageNumberParameter;
            if (pageNumber.HasValue)
            {
                pageNumberParameter = new ObjectParameter("PageNumber", pageNumber);
            }
            else
            {
                pageNumberParameter = new ObjectParameter("PageNumber", typeof(global::System.Int32));
            }
    
            ObjectParameter rowsPerPageParameter;
            if (rowsPerPage.HasValue)
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", rowsPerPage);
            }
            else
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", typeof(global::System.Int32));
            }
    
            ObjectParameter sortExpressionParameter;
            if (sortExpression != null)
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", sortExpression);
            }
            else
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", typeof(global::System.String));
            }
    
            return base.ExecuteFunction<ActiveHostView>("GetActiveHostView", tokenIdParameter, pageNumberParameter, rowsPerPageParameter, sortExpressionParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<ActiveClientView> GetActiveClientView(Nullable<global::System.Int32> pageNumber, Nullable<global::System.Int32> rowsPerPage, global::System.String sortExpression, Nullable<global::System.Int32> clientIdentityId, Nullable<global::System.Int32> masterIdentityId)
        {
            ObjectParameter pageNumberParameter;
            if (pageNumber.HasValue)
            {
                pageNumberParameter = new ObjectParameter("PageNumber", pageNumber);
            }
            else
            {
                pageNumberParameter = new ObjectParameter("PageNumber", typeof(global::System.Int32));
            }
    
            ObjectParameter rowsPerPageParameter;
            if (rowsPerPage.HasValue)
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", rowsPerPage);
            }
            else
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", typeof(global::System.Int32));
            }
    
            ObjectParameter sortExpressionParameter;
            if (sortExpression != null)
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", sortExpression);
            }
            else
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", typeof(global::System.String));
            }
    
            ObjectParameter clientIdentityIdParameter;
            if (clientIdentityId.HasValue)
            {
                clientIdentityIdParameter = new ObjectParameter("ClientIdentityId", clientIdentityId);
            }
            else
            {
                clientIdentityIdParameter = new ObjectParameter("ClientIdentityId", typeof(global::System.Int32));
            }
    
            ObjectParameter masterIdentityIdParameter;
            if (masterIdentityId.HasValue)
            {
                masterIdentityIdParameter = new ObjectParameter("MasterIdentityId", masterIdentityId);
            }
            else
            {
                masterIdentityIdParameter = new ObjectParameter("MasterIdentityId", typeof(global::System.Int32));
            }
    
            return base.ExecuteFunction<ActiveClientView>("GetActiveClientView", pageNumberParameter, rowsPerPageParameter, sortExpressionParameter, clientIdentityIdParameter, masterIdentityIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<ActiveRecordingView> GetActiveRecordingView(Nullable<global::System.Int32> tokenId, Nullable<global::System.Int32> pageNumber, Nullable<global::System.Int32> rowsPerPage, global::System.String sortExpression, global::System.String hostKey, Nullable<global::System.Int32> recIdentityId)
        {
            ObjectParameter tokenIdParameter;
            if (tokenId.HasValue)
            {
                tokenIdParameter = new ObjectParameter("TokenId", tokenId);
            }
            else
            {
                tokenIdParameter = new ObjectParameter("TokenId", typeof(global::System.Int32));
            }
    
            ObjectParameter pageNumberParameter;
            if (pageNumber.HasValue)
            {
                pageNumberParameter = new ObjectParameter("PageNumber", pageNumber);
            }
            else
            {
                pageNumberParameter = new ObjectParameter("PageNumber", typeof(global::System.Int32));
            }
    
            ObjectParameter rowsPerPageParameter;
            if (rowsPerPage.HasValue)
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", rowsPerPage);
            }
            else
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", typeof(global::System.Int32));
            }
    
            ObjectParameter sortExpressionParameter;
            if (sortExpression != null)
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", sortExpression);
            }
            else
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", typeof(global::System.String));
            }
    
            ObjectParameter hostKeyParameter;
            if (hostKey != null)
            {
                hostKeyParameter = new ObjectParameter("HostKey", hostKey);
            }
            else
            {
                hostKeyParameter = new ObjectParameter("HostKey", typeof(global::System.String));
            }
    
            ObjectParameter recIdentityIdParameter;
            if (recIdentityId.HasValue)
            {
                recIdentityIdParameter = new ObjectParameter("RecIdentityId", recIdentityId);
            }
            else
            {
                recIdentityIdParameter = new ObjectParameter("RecIdentityId", typeof(global::System.Int32));
            }
    
            return base.ExecuteFunction<ActiveRecordingView>("GetActiveRecordingView", tokenIdParameter, pageNumberParameter, rowsPerPageParameter, sortExpressionParameter, hostKeyParameter, recIdentityIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        /// <param name="tokenId">An Object of type Int32</param>
        /// <param name="hostId">An Object of type Guid</param>
        public ObjectResult<PrxGroupForUser> GetGroupForHost(Nullable<global::System.Int32> tokenId, Nullable<global::System.Guid> hostId)
        {
            ObjectParameter tokenIdParameter;
            if (tokenId.HasValue)
            {
                tokenIdParameter = new ObjectParameter("TokenId", tokenId);
            }
            else
            {
                tokenIdParameter = new ObjectParameter("TokenId", typeof(global::System.Int32));
            }
    
            ObjectParameter hostIdParameter;
            if (hostId.HasValue)
            {
                hostIdParameter = new ObjectParameter("HostId", hostId);
            }
            else
            {
                hostIdParameter = new ObjectParameter("HostId", typeof(global::System.Guid));
            }
    
            return base.ExecuteFunction<PrxGroupForUser>("GetGroupForHost", tokenIdParameter, hostIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<UserSessionView> GetUserSession(Nullable<global::System.Int32> tokenId, Nullable<global::System.Int32> userCategory, Nullable<global::System.Int32> pageNumber, Nullable<global::System.Int32> rowsPerPage, global::System.String sortExpression, global::System.String stationName, global::System.String machineName, Nullable<global::System.DateTime> startTime, Nullable<global::System.DateTime> endTime, Nullable<global::System.Int32> startRecDuration, Nullable<global::System.Int32> endRecDuration, global::System.String startedBy, global::System.String startedByAuthority, global::System.String workstationUser, global::System.String sessionId, global::System.String workstationId)
        {
            ObjectParameter tokenIdParameter;
            if (tokenId.HasValue)
            {
                tokenIdParameter = new ObjectParameter("TokenId", tokenId);
            }
            else
            {
                tokenIdParameter = new ObjectParameter("TokenId", typeof(global::System.Int32));
            }
    
            ObjectParameter userCategoryParameter;
            if (userCategory.HasValue)
            {
                userCategoryParameter = new ObjectParameter("UserCategory", userCategory);
            }
            else
            {
                userCategoryParameter = new ObjectParameter("UserCategory", typeof(global::System.Int32));
            }
    
            ObjectParameter pageNumberParameter;
            if (pageNumber.HasValue)
            {
                pageNumberParameter = new ObjectParameter("PageNumber", pageNumber);
            }
            else
            {
                pageNumberParameter = new ObjectParameter("PageNumber", typeof(global::System.Int32));
            }
    
            ObjectParameter rowsPerPageParameter;
            if (rowsPerPage.HasValue)
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", rowsPerPage);
            }
            else
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", typeof(global::System.Int32));
            }
    
            ObjectParameter sortExpressionParameter;
            if (sortExpression != null)
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", sortExpression);
            }
            else
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", typeof(global::System.String));
            }
    
            ObjectParameter stationNameParameter;
            if (stationName != null)
            {
                stationNameParameter = new ObjectParameter("StationName", stationName);
            }
            else
            {
                stationNameParameter = new ObjectParameter("StationName", typeof(global::System.String));
            }
    
            ObjectParameter machineNameParameter;
            if (machineName != null)
            {
                machineNameParameter = new ObjectParameter("MachineName", machineName);
            }
            else
            {
                machineNameParameter = new ObjectParameter("MachineName", typeof(global::System.String));
            }
    
            ObjectParameter startTimeParameter;
            if (startTime.HasValue)
            {
                startTimeParameter = new ObjectParameter("StartTime", startTime);
            }
            else
            {
                startTimeParameter = new ObjectParameter("StartTime", typeof(global::System.DateTime));
            }
    
            ObjectParameter endTimeParameter;
            if (endTime.HasValue)
            {
                endTimeParameter = new ObjectParameter("EndTime", endTime);
            }
            else
            {
                endTimeParameter = new ObjectParameter("EndTime", typeof(global::System.DateTime));
            }
    
            ObjectParameter startRecDurationParameter;
            if (startRecDuration.HasValue)
            {
                startRecDurationParameter = new ObjectParameter("StartRecDuration", startRecDuration);
            }
            else
            {
                startRecDurationParameter = new ObjectParameter("StartRecDuration", typeof(global::System.Int32));
            }
    
            ObjectParameter endRecDurationParameter;
            if (endRecDuration.HasValue)
            {
                endRecDurationParameter = new ObjectParameter("EndRecDuration", endRecDuration);
            }
            else
            {
                endRecDurationParameter = new ObjectParameter("EndRecDuration", typeof(global::System.Int32));
            }
    
            ObjectParameter startedByParameter;
            if (startedBy != null)
            {
                startedByParameter = new ObjectParameter("StartedBy", startedBy);
            }
            else
            {
                startedByParameter = new ObjectParameter("StartedBy", typeof(global::System.String));
            }
    
            ObjectParameter startedByAuthorityParameter;
            if (startedByAuthority != null)
            {
                startedByAuthorityParameter = new ObjectParameter("StartedByAuthority", startedByAuthority);
            }
            else
            {
                startedByAuthorityParameter = new ObjectParameter("StartedByAuthority", typeof(global::System.String));
            }
    
            ObjectParameter workstationUserParameter;
            if (workstationUser != null)
            {
                workstationUserParameter = new ObjectParameter("WorkstationUser", workstationUser);
            }
            else
            {
                workstationUserParameter = new ObjectParameter("WorkstationUser", typeof(global::System.String));
            }
    
            ObjectParameter sessionIdParameter;
            if (sessionId != null)
            {
                sessionIdParameter = new ObjectParameter("SessionId", sessionId);
            }
            else
            {
                sessionIdParameter = new ObjectParameter("SessionId", typeof(global::System.String));
            }
    
            ObjectParameter workstationIdParameter;
            if (workstationId != null)
            {
                workstationIdParameter = new ObjectParameter("WorkstationId", workstationId);
            }
            else
            {
                workstationIdParameter = new ObjectParameter("WorkstationId", typeof(global::System.String));
            }
    
            return base.ExecuteFunction<UserSessionView>("GetUserSession", tokenIdParameter, userCategoryParameter, pageNumberParameter, rowsPerPageParameter, sortExpressionParameter, stationNameParameter, machineNameParameter, startTimeParameter, endTimeParameter, startRecDurationParameter, endRecDurationParameter, startedByParameter, startedByAuthorityParameter, workstationUserParameter, sessionIdParameter, workstationIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<PrxActiveMaster> GetActiveMasterServices(Nullable<global::System.Int32> tokenId, global::System.String clientKey, Nullable<global::System.Guid> processId)
        {
            ObjectParameter tokenIdParameter;
            if (tokenId.HasValue)
            {
                tokenIdParameter = new ObjectParameter("TokenId", tokenId);
            }
            else
            {
                tokenIdParameter = new ObjectParameter("TokenId", typeof(global::System.Int32));
            }
    
            ObjectParameter clientKeyParameter;
            if (clientKey != null)
            {
                clientKeyParameter = new ObjectParameter("ClientKey", clientKey);
            }
            else
            {
                clientKeyParameter = new ObjectParameter("ClientKey", typeof(global::System.String));
            }
    
            ObjectParameter processIdParameter;
            if (processId.HasValue)
            {
                processIdParameter = new ObjectParameter("ProcessId", processId);
            }
            else
            {
                processIdParameter = new ObjectParameter("ProcessId", typeof(global::System.Guid));
            }
    
            return base.ExecuteFunction<PrxActiveMaster>("GetActiveMasterServices", tokenIdParameter, clientKeyParameter, processIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<PrxActiveMaster> GetActiveMasterServices(Nullable<global::System.Int32> tokenId, global::System.String clientKey, Nullable<global::System.Guid> processId, MergeOption mergeOption)
        {
            ObjectParameter tokenIdParameter;
            if (tokenId.HasValue)
            {
                tokenIdParameter = new ObjectParameter("TokenId", tokenId);
            }
            else
            {
                tokenIdParameter = new ObjectParameter("TokenId", typeof(global::System.Int32));
            }
    
            ObjectParameter clientKeyParameter;
            if (clientKey != null)
            {
                clientKeyParameter = new ObjectParameter("ClientKey", clientKey);
            }
            else
            {
                clientKeyParameter = new ObjectParameter("ClientKey", typeof(global::System.String));
            }
    
            ObjectParameter processIdParameter;
            if (processId.HasValue)
            {
                processIdParameter = new ObjectParameter("ProcessId", processId);
            }
            else
            {
                processIdParameter = new ObjectParameter("ProcessId", typeof(global::System.Guid));
            }
    
            return base.ExecuteFunction<PrxActiveMaster>("GetActiveMasterServices", mergeOption, tokenIdParameter, clientKeyParameter, processIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<ConnectionDataView> GetConnectionData(Nullable<global::System.Int32> pageNumber, Nullable<global::System.Int32> rowsPerPage, global::System.String sortExpression, global::System.String clientUser, global::System.String clientUserAuthority, global::System.String clientIpAddress, Nullable<global::System.DateTime> startTime, Nullable<global::System.DateTime> endTime, Nullable<global::System.Byte> connectionStatus, global::System.String applicationName)
        {
            ObjectParameter pageNumberParameter;
            if (pageNumber.HasValue)
            {
                pageNumberParameter = new ObjectParameter("PageNumber", pageNumber);
            }
            else
            {
                pageNumberParameter = new ObjectParameter("PageNumber", typeof(global::System.Int32));
            }
    
            ObjectParameter rowsPerPageParameter;
            if (rowsPerPage.HasValue)
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", rowsPerPage);
            }
            else
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", typeof(global::System.Int32));
            }
    
            ObjectParameter sortExpressionParameter;
            if (sortExpression != null)
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", sortExpression);
            }
            else
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", typeof(global::System.String));
            }
    
            ObjectParameter clientUserParameter;
            if (clientUser != null)
            {
                clientUserParameter = new ObjectParameter("ClientUser", clientUser);
            }
            else
            {
                clientUserParameter = new ObjectParameter("ClientUser", typeof(global::System.String));
            }
    
            ObjectParameter clientUserAuthorityParameter;
            if (clientUserAuthority != null)
            {
                clientUserAuthorityParameter = new ObjectParameter("ClientUserAuthority", clientUserAuthority);
            }
            else
            {
                clientUserAuthorityParameter = new ObjectParameter("ClientUserAuthority", typeof(global::System.String));
            }
    
            ObjectParameter clientIpAddressParameter;
            if (clientIpAddress != null)
            {
                clientIpAddressParameter = new ObjectParameter("ClientIpAddress", clientIpAddress);
            }
            else
            {
                clientIpAddressParameter = new ObjectParameter("ClientIpAddress", typeof(global::System.String));
            }
    
            ObjectParameter startTimeParameter;
            if (startTime.HasValue)
            {
                startTimeParameter = new ObjectParameter("StartTime", startTime);
            }
            else
            {
                startTimeParameter = new ObjectParameter("StartTime", typeof(global::System.DateTime));
            }
    
            ObjectParameter endTimeParameter;
            if (endTime.HasValue)
            {
                endTimeParameter = new ObjectParameter("EndTime", endTime);
            }
            else
            {
                endTimeParameter = new ObjectParameter("EndTime", typeof(global::System.DateTime));
            }
    
            ObjectParameter connectionStatusParameter;
            if (connectionStatus.HasValue)
            {
                connectionStatusParameter = new ObjectParameter("ConnectionStatus", connectionStatus);
            }
            else
            {
                connectionStatusParameter = new ObjectParameter("ConnectionStatus", typeof(global::System.Byte));
            }
    
            ObjectParameter applicationNameParameter;
            if (applicationName != null)
            {
                applicationNameParameter = new ObjectParameter("ApplicationName", applicationName);
            }
            else
            {
                applicationNameParameter = new ObjectParameter("ApplicationName", typeof(global::System.String));
            }
    
            return base.ExecuteFunction<ConnectionDataView>("GetConnectionData", pageNumberParameter, rowsPerPageParameter, sortExpressionParameter, clientUserParameter, clientUserAuthorityParameter, clientIpAddressParameter, startTimeParameter, endTimeParameter, connectionStatusParameter, applicationNameParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<EventDataView> GetEventData(Nullable<global::System.Int32> pageNumber, Nullable<global::System.Int32> rowsPerPage, global::System.String sortExpression, global::System.String clientUser, global::System.String clientUserAuthority, global::System.String clientIpAddress, Nullable<global::System.DateTime> startTime, Nullable<global::System.DateTime> endTime, Nullable<global::System.Boolean> connectionStatus, global::System.String stationName, global::System.String eventType, global::System.String protocol, global::System.String port)
        {
            ObjectParameter pageNumberParameter;
            if (pageNumber.HasValue)
            {
                pageNumberParameter = new ObjectParameter("PageNumber", pageNumber);
            }
            else
            {
                pageNumberParameter = new ObjectParameter("PageNumber", typeof(global::System.Int32));
            }
    
            ObjectParameter rowsPerPageParameter;
            if (rowsPerPage.HasValue)
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", rowsPerPage);
            }
            else
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", typeof(global::System.Int32));
            }
    
            ObjectParameter sortExpressionParameter;
            if (sortExpression != null)
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", sortExpression);
            }
            else
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", typeof(global::System.String));
            }
    
            ObjectParameter clientUserParameter;
            if (clientUser != null)
            {
                clientUserParameter = new ObjectParameter("ClientUser", clientUser);
            }
            else
            {
                clientUserParameter = new ObjectParameter("ClientUser", typeof(global::System.String));
            }
    
            ObjectParameter clientUserAuthorityParameter;
            if (clientUserAuthority != null)
            {
                clientUserAuthorityParameter = new ObjectParameter("ClientUserAuthority", clientUserAuthority);
            }
            else
            {
                clientUserAuthorityParameter = new ObjectParameter("ClientUserAuthority", typeof(global::System.String));
            }
    
            ObjectParameter clientIpAddressParameter;
            if (clientIpAddress != null)
            {
                clientIpAddressParameter = new ObjectParameter("ClientIpAddress", clientIpAddress);
            }
            else
            {
                clientIpAddressParameter = new ObjectParameter("ClientIpAddress", typeof(global::System.String));
            }
    
            ObjectParameter startTimeParameter;
            if (startTime.HasValue)
            {
                startTimeParameter = new ObjectParameter("StartTime", startTime);
            }
            else
            {
                startTimeParameter = new ObjectParameter("StartTime", typeof(global::System.DateTime));
            }
    
            ObjectParameter endTimeParameter;
            if (endTime.HasValue)
            {
                endTimeParameter = new ObjectParameter("EndTime", endTime);
            }
            else
            {
                endTimeParameter = new ObjectParameter("EndTime", typeof(global::System.DateTime));
            }
    
            ObjectParameter connectionStatusParameter;
            if (connectionStatus.HasValue)
            {
                connectionStatusParameter = new ObjectParameter("ConnectionStatus", connectionStatus);
            }
            else
            {
                connectionStatusParameter = new ObjectParameter("ConnectionStatus", typeof(global::System.Boolean));
            }
    
            ObjectParameter stationNameParameter;
            if (stationName != null)
            {
                stationNameParameter = new ObjectParameter("StationName", stationName);
            }
            else
            {
                stationNameParameter = new ObjectParameter("StationName", typeof(global::System.String));
            }
    
            ObjectParameter eventTypeParameter;
            if (eventType != null)
            {
                eventTypeParameter = new ObjectParameter("EventType", eventType);
            }
            else
            {
                eventTypeParameter = new ObjectParameter("EventType", typeof(global::System.String));
            }
    
            ObjectParameter protocolParameter;
            if (protocol != null)
            {
                protocolParameter = new ObjectParameter("Protocol", protocol);
            }
            else
            {
                protocolParameter = new ObjectParameter("Protocol", typeof(global::System.String));
            }
    
            ObjectParameter portParameter;
            if (port != null)
            {
                portParameter = new ObjectParameter("Port", port);
            }
            else
            {
                portParameter = new ObjectParameter("Port", typeof(global::System.String));
            }
    
            return base.ExecuteFunction<EventDataView>("GetEventData", pageNumberParameter, rowsPerPageParameter, sortExpressionParameter, clientUserParameter, clientUserAuthorityParameter, clientIpAddressParameter, startTimeParameter, endTimeParameter, connectionStatusParameter, stationNameParameter, eventTypeParameter, protocolParameter, portParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<AllSessionIdView> GetAllSessionId(global::System.String workstationId)
        {
            ObjectParameter workstationIdParameter;
            if (workstationId != null)
            {
                workstationIdParameter = new ObjectParameter("WorkstationId", workstationId);
            }
            else
            {
                workstationIdParameter = new ObjectParameter("WorkstationId", typeof(global::System.String));
            }
    
            return base.ExecuteFunction<AllSessionIdView>("GetAllSessionId", workstationIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<RecordingEventView> GetRecordingEvent(Nullable<global::System.Int32> pageNumber, Nullable<global::System.Int32> rowsPerPage, global::System.String sortExpression, global::System.String clientUser, global::System.String clientUserAuthority, Nullable<global::System.DateTime> startTime, Nullable<global::System.DateTime> endTime, global::System.String stationName, global::System.String hostIpAddress)
        {
            ObjectParameter pageNumberParameter;
            if (pageNumber.HasValue)
            {
                pageNumberParameter = new ObjectParameter("PageNumber", pageNumber);
            }
            else
            {
                pageNumberParameter = new ObjectParameter("PageNumber", typeof(global::System.Int32));
            }
    
            ObjectParameter rowsPerPageParameter;
            if (rowsPerPage.HasValue)
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", rowsPerPage);
            }
            else
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", typeof(global::System.Int32));
            }
    
            ObjectParameter sortExpressionParameter;
            if (sortExpression != null)
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", sortExpression);
            }
            else
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", typeof(global::System.String));
            }
    
            ObjectParameter clientUserParameter;
            if (clientUser != null)
            {
                clientUserParameter = new ObjectParameter("ClientUser", clientUser);
            }
            else
            {
                clientUserParameter = new ObjectParameter("ClientUser", typeof(global::System.String));
            }
    
            ObjectParameter clientUserAuthorityParameter;
            if (clientUserAuthority != null)
            {
                clientUserAuthorityParameter = new ObjectParameter("ClientUserAuthority", clientUserAuthority);
            }
            else
            {
                clientUserAuthorityParameter = new ObjectParameter("ClientUserAuthority", typeof(global::System.String));
            }
    
            ObjectParameter startTimeParameter;
            if (startTime.HasValue)
            {
                startTimeParameter = new ObjectParameter("StartTime", startTime);
            }
            else
            {
                startTimeParameter = new ObjectParameter("StartTime", typeof(global::System.DateTime));
            }
    
            ObjectParameter endTimeParameter;
            if (endTime.HasValue)
            {
                endTimeParameter = new ObjectParameter("EndTime", endTime);
            }
            else
            {
                endTimeParameter = new ObjectParameter("EndTime", typeof(global::System.DateTime));
            }
    
            ObjectParameter stationNameParameter;
            if (stationName != null)
            {
                stationNameParameter = new ObjectParameter("StationName", stationName);
            }
            else
            {
                stationNameParameter = new ObjectParameter("StationName", typeof(global::System.String));
            }
    
            ObjectParameter hostIpAddressParameter;
            if (hostIpAddress != null)
            {
                hostIpAddressParameter = new ObjectParameter("HostIpAddress", hostIpAddress);
            }
            else
            {
                hostIpAddressParameter = new ObjectParameter("HostIpAddress", typeof(global::System.String));
            }
    
            return base.ExecuteFunction<RecordingEventView>("GetRecordingEvent", pageNumberParameter, rowsPerPageParameter, sortExpressionParameter, clientUserParameter, clientUserAuthorityParameter, startTimeParameter, endTimeParameter, stationNameParameter, hostIpAddressParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public int AuditTransform()
        {
            return base.ExecuteFunction("AuditTransform");
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        /// <param name="subscriptionName">An Object of type String</param>
        public int DeleteHostedSubscription(global::System.String subscriptionName)
        {
            ObjectParameter subscriptionNameParameter;
            if (subscriptionName != null)
            {
                subscriptionNameParameter = new ObjectParameter("SubscriptionName", subscriptionName);
            }
            else
            {
                subscriptionNameParameter = new ObjectParameter("SubscriptionName", typeof(global::System.String));
            }
    
            return base.ExecuteFunction("DeleteHostedSubscription", subscriptionNameParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public int UpdateWorkStation(Nullable<global::System.Guid> workstationId, Nullable<global::System.DateTime> lastConnect, Nullable<global::System.Int64> lastStatus, Nullable<global::System.DateTime> lastUpdate, global::System.String stationName, global::System.String machineName, global::System.String dNSName, global::System.String ipAddress, global::System.String lastKnownIpAddress, global::System.String protocol, global::System.String serialNumber, Nullable<global::System.Int32> hostCRC, global::System.String hostVersion, global::System.String operatingSystem, global::System.String macAddress, Nullable<global::System.Int32> hostCaps, global::System.String sharedSecret, Nullable<global::System.Int32> gpxFlags, Nullable<global::System.Int32> trialExp, Nullable<global::System.Int32> sessionId, Nullable<global::System.Boolean> isKnownGateway, Nullable<global::System.Boolean> isManaged, Nullable<global::System.Boolean> isRunning, Nullable<global::System.Boolean> isSharedSecret, Nullable<global::System.Int32> transience, global::System.String transientRecordingId, global::System.String tSClientIpAddress, global::System.String tSClientName, global::System.Byte[] extensionTags, Nullable<global::System.Boolean> lastStatusIsControlConnection, global::System.String loggedInUser, global::System.Byte[] certError, Nullable<global::System.Guid> effectiveSecurityId, Nullable<global::System.Boolean> inheritPermissions)
        {
            ObjectParameter workstationIdParameter;
            if (workstationId.HasValue)
            {
                workstationIdParameter = new ObjectParameter("WorkstationId", workstationId);
            }
            else
            {
                workstationIdParameter = new ObjectParameter("WorkstationId", typeof(global::System.Guid));
            }
    
            ObjectParameter lastConnectParameter;
            if (lastConnect.HasValue)
            {
                lastConnectParameter = new ObjectParameter("LastConnect", lastConnect);
            }
            else
            {
                lastConnectParameter = new ObjectParameter("LastConnect", typeof(global::System.DateTime));
            }
    
            ObjectParameter lastStatusParameter;
            if (lastStatus.HasValue)
            {
                lastStatusParameter = new ObjectParameter("LastStatus", lastStatus);
            }
            else
            {
                lastStatusParameter = new ObjectParameter("LastStatus", typeof(global::System.Int64));
            }
    
            ObjectParameter lastUpdateParameter;
            if (lastUpdate.HasValue)
            {
                lastUpdateParameter = new ObjectParameter("LastUpdate", lastUpdate);
            }
            else
            {
                lastUpdateParameter = new ObjectParameter("LastUpdate", typeof(global::System.DateTime));
            }
    
            ObjectParameter stationNameParameter;
            if (stationName != null)
            {
                stationNameParameter = new ObjectParameter("StationName", stationName);
            }
            else
            {
                stationNameParameter = new ObjectParameter("StationName", typeof(global::System.String));
            }
    
            ObjectParameter machineNameParameter;
            if (machineName != null)
            {
                machineNameParameter = new ObjectParameter("MachineName", machineName);
            }
            else
            {
                machineNameParameter = new ObjectParameter("MachineName", typeof(global::System.String));
            }
    
            ObjectParameter dNSNameParameter;
            if (dNSName != null)
            {
                dNSNameParameter = new ObjectParameter("DNSName", dNSName);
            }
            else
            {
                dNSNameParameter = new ObjectParameter("DNSName", typeof(global::System.String));
            }
    
            ObjectParameter ipAddressParameter;
            if (ipAddress != null)
            {
                ipAddressParameter = new ObjectParameter("IpAddress", ipAddress);
            }
            else
            {
                ipAddressParameter = new ObjectParameter("IpAddress", typeof(global::System.String));
            }
    
            ObjectParameter lastKnownIpAddressParameter;
            if (lastKnownIpAddress != null)
            {
                lastKnownIpAddressParameter = new ObjectParameter("LastKnownIpAddress", lastKnownIpAddress);
            }
            else
            {
                lastKnownIpAddressParameter = new ObjectParameter("LastKnownIpAddress", typeof(global::System.String));
            }
    
            ObjectParameter protocolParameter;
            if (protocol != null)
            {
                protocolParameter = new ObjectParameter("Protocol", protocol);
            }
            else
            {
                protocolParameter = new ObjectParameter("Protocol", typeof(global::System.String));
            }
    
            ObjectParameter serialNumberParameter;
            if (serialNumber != null)
            {
                serialNumberParameter = new ObjectParameter("SerialNumber", serialNumber);
            }
            else
            {
                serialNumberParameter = new ObjectParameter("SerialNumber", typeof(global::System.String));
            }
    
            ObjectParameter hostCRCParameter;
            if (hostCRC.HasValue)
            {
                hostCRCParameter = new ObjectParameter("HostCRC", hostCRC);
            }
            else
            {
                hostCRCParameter = new ObjectParameter("HostCRC", typeof(global::System.Int32));
            }
    
            ObjectParameter hostVersionParameter;
            if (hostVersion != null)
            {
                hostVersionParameter = new ObjectParameter("HostVersion", hostVersion);
            }
            else
            {
                hostVersionParameter = new ObjectParameter("HostVersion", typeof(global::System.String));
            }
    
            ObjectParameter operatingSystemParameter;
            if (operatingSystem != null)
            {
                operatingSystemParameter = new ObjectParameter("OperatingSystem", operatingSystem);
            }
            else
            {
                operatingSystemParameter = new ObjectParameter("OperatingSystem", typeof(global::System.String));
            }
    
            ObjectParameter macAddressParameter;
            if (macAddress != null)
            {
                macAddressParameter = new ObjectParameter("MacAddress", macAddress);
            }
            else
            {
                macAddressParameter = new ObjectParameter("MacAddress", typeof(global::System.String));
            }
    
            ObjectParameter hostCapsParameter;
            if (hostCaps.HasValue)
            {
                hostCapsParameter = new ObjectParameter("HostCaps", hostCaps);
            }
            else
            {
                hostCapsParameter = new ObjectParameter("HostCaps", typeof(global::System.Int32));
            }
    
            ObjectParameter sharedSecretParameter;
            if (sharedSecret != null)
            {
                sharedSecretParameter = new ObjectParameter("SharedSecret", sharedSecret);
            }
            else
            {
                sharedSecretParameter = new ObjectParameter("SharedSecret", typeof(global::System.String));
            }
    
            ObjectParameter gpxFlagsParameter;
            if (gpxFlags.HasValue)
            {
                gpxFlagsParameter = new ObjectParameter("GpxFlags", gpxFlags);
            }
            else
            {
                gpxFlagsParameter = new ObjectParameter("GpxFlags", typeof(global::System.Int32));
            }
    
            ObjectParameter trialExpParameter;
            if (trialExp.HasValue)
            {
                trialExpParameter = new ObjectParameter("TrialExp", trialExp);
            }
            else
            {
                trialExpParameter = new ObjectParameter("TrialExp", typeof(global::System.Int32));
            }
    
            ObjectParameter sessionIdParameter;
            if (sessionId.HasValue)
            {
                sessionIdParameter = new ObjectParameter("SessionId", sessionId);
            }
            else
            {
                sessionIdParameter = new ObjectParameter("SessionId", typeof(global::System.Int32));
            }
    
            ObjectParameter isKnownGatewayParameter;
            if (isKnownGateway.HasValue)
            {
                isKnownGatewayParameter = new ObjectParameter("IsKnownGateway", isKnownGateway);
            }
            else
            {
                isKnownGatewayParameter = new ObjectParameter("IsKnownGateway", typeof(global::System.Boolean));
            }
    
            ObjectParameter isManagedParameter;
            if (isManaged.HasValue)
            {
                isManagedParameter = new ObjectParameter("IsManaged", isManaged);
            }
            else
            {
                isManagedParameter = new ObjectParameter("IsManaged", typeof(global::System.Boolean));
            }
    
            ObjectParameter isRunningParameter;
            if (isRunning.HasValue)
            {
                isRunningParameter = new ObjectParameter("IsRunning", isRunning);
            }
            else
            {
                isRunningParameter = new ObjectParameter("IsRunning", typeof(global::System.Boolean));
            }
    
            ObjectParameter isSharedSecretParameter;
            if (isSharedSecret.HasValue)
            {
                isSharedSecretParameter = new ObjectParameter("IsSharedSecret", isSharedSecret);
            }
            else
            {
                isSharedSecretParameter = new ObjectParameter("IsSharedSecret", typeof(global::System.Boolean));
            }
    
            ObjectParameter transienceParameter;
            if (transience.HasValue)
            {
                transienceParameter = new ObjectParameter("Transience", transience);
            }
            else
            {
                transienceParameter = new ObjectParameter("Transience", typeof(global::System.Int32));
            }
    
            ObjectParameter transientRecordingIdParameter;
            if (transientRecordingId != null)
            {
                transientRecordingIdParameter = new ObjectParameter("TransientRecordingId", transientRecordingId);
            }
            else
            {
                transientRecordingIdParameter = new ObjectParameter("TransientRecordingId", typeof(global::System.String));
            }
    
            ObjectParameter tSClientIpAddressParameter;
            if (tSClientIpAddress != null)
            {
                tSClientIpAddressParameter = new ObjectParameter("TSClientIpAddress", tSClientIpAddress);
            }
            else
            {
                tSClientIpAddressParameter = new ObjectParameter("TSClientIpAddress", typeof(global::System.String));
            }
    
            ObjectParameter tSClientNameParameter;
            if (tSClientName != null)
            {
                tSClientNameParameter = new ObjectParameter("TSClientName", tSClientName);
            }
            else
            {
                tSClientNameParameter = new ObjectParameter("TSClientName", typeof(global::System.String));
            }
    
            ObjectParameter extensionTagsParameter;
            if (extensionTags != null)
            {
                extensionTagsParameter = new ObjectParameter("ExtensionTags", extensionTags);
            }
            else
            {
                extensionTagsParameter = new ObjectParameter("ExtensionTags", typeof(global::System.Byte[]));
            }
    
            ObjectParameter lastStatusIsControlConnectionParameter;
            if (lastStatusIsControlConnection.HasValue)
            {
                lastStatusIsControlConnectionParameter = new ObjectParameter("LastStatusIsControlConnection", lastStatusIsControlConnection);
            }
            else
            {
                lastStatusIsControlConnectionParameter = new ObjectParameter("LastStatusIsControlConnection", typeof(global::System.Boolean));
            }
    
            ObjectParameter loggedInUserParameter;
            if (loggedInUser != null)
            {
                loggedInUserParameter = new ObjectParameter("LoggedInUser", loggedInUser);
            }
            else
            {
                loggedInUserParameter = new ObjectParameter("LoggedInUser", typeof(global::System.String));
            }
    
            ObjectParameter certErrorParameter;
            if (certError != null)
            {
                certErrorParameter = new ObjectParameter("CertError", certError);
            }
            else
            {
                certErrorParameter = new ObjectParameter("CertError", typeof(global::System.Byte[]));
            }
    
            ObjectParameter effectiveSecurityIdParameter;
            if (effectiveSecurityId.HasValue)
            {
                effectiveSecurityIdParameter = new ObjectParameter("EffectiveSecurityId", effectiveSecurityId);
            }
            else
            {
                effectiveSecurityIdParameter = new ObjectParameter("EffectiveSecurityId", typeof(global::System.Guid));
            }
    
            ObjectParameter inheritPermissionsParameter;
            if (inheritPermissions.HasValue)
            {
                inheritPermissionsParameter = new ObjectParameter("InheritPermissions", inheritPermissions);
            }
            else
            {
                inheritPermissionsParameter = new ObjectParameter("InheritPermissions", typeof(global::System.Boolean));
            }
    
            return base.ExecuteFunction("UpdateWorkStation", workstationIdParameter, lastConnectParameter, lastStatusParameter, lastUpdateParameter, stationNameParameter, machineNameParameter, dNSNameParameter, ipAddressParameter, lastKnownIpAddressParameter, protocolParameter, serialNumberParameter, hostCRCParameter, hostVersionParameter, operatingSystemParameter, macAddressParameter, hostCapsParameter, sharedSecretParameter, gpxFlagsParameter, trialExpParameter, sessionIdParameter, isKnownGatewayParameter, isManagedParameter, isRunningParameter, isSharedSecretParameter, transienceParameter, transientRecordingIdParameter, tSClientIpAddressParameter, tSClientNameParameter, extensionTagsParameter, lastStatusIsControlConnectionParameter, loggedInUserParameter, certErrorParameter, effectiveSecurityIdParameter, inheritPermissionsParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public int UpdateUser(Nullable<global::System.Guid> userId, Nullable<global::System.Byte> hostType, Nullable<global::System.DateTime> lastConnect, Nullable<global::System.Byte> lastStatus, Nullable<global::System.DateTime> lastUpdate, global::System.String prxName, global::System.String userName, global::System.String userDomain)
        {
            ObjectParameter userIdParameter;
            if (userId.HasValue)
            {
                userIdParameter = new ObjectParameter("UserId", userId);
            }
            else
            {
                userIdParameter = new ObjectParameter("UserId", typeof(global::System.Guid));
            }
    
            ObjectParameter hostTypeParameter;
            if (hostType.HasValue)
            {
                hostTypeParameter = new ObjectParameter("HostType", hostType);
            }
            else
            {
                hostTypeParameter = new ObjectParameter("HostType", typeof(global::System.Byte));
            }
    
            ObjectParameter lastConnectParameter;
            if (lastConnect.HasValue)
            {
                lastConnectParameter = new ObjectParameter("LastConnect", lastConnect);
            }
            else
            {
                lastConnectParameter = new ObjectParameter("LastConnect", typeof(global::System.DateTime));
            }
    
            ObjectParameter lastStatusParameter;
            if (lastStatus.HasValue)
            {
                lastStatusParameter = new ObjectParameter("LastStatus", lastStatus);
            }
            else
            {
                lastStatusParameter = new ObjectParameter("LastStatus", typeof(global::System.Byte));
            }
    
            ObjectParameter lastUpdateParameter;
            if (lastUpdate.HasValue)
            {
                lastUpdateParameter = new ObjectParameter("LastUpdate", lastUpdate);
            }
            else
            {
                lastUpdateParameter = new ObjectParameter("LastUpdate", typeof(global::System.DateTime));
            }
    
            ObjectParameter prxNameParameter;
            if (prxName != null)
            {
                prxNameParameter = new ObjectParameter("PrxName", prxName);
            }
            else
            {
                prxNameParameter = new ObjectParameter("PrxName", typeof(global::System.String));
            }
    
            ObjectParameter userNameParameter;
            if (userName != null)
            {
                userNameParameter = new ObjectParameter("UserName", userName);
            }
            else
            {
                userNameParameter = new ObjectParameter("UserName", typeof(global::System.String));
            }
    
            ObjectParameter userDomainParameter;
            if (userDomain != null)
            {
                userDomainParameter = new ObjectParameter("UserDomain", userDomain);
            }
            else
            {
                userDomainParameter = new ObjectParameter("UserDomain", typeof(global::System.String));
            }
    
            return base.ExecuteFunction("UpdateUser", userIdParameter, hostTypeParameter, lastConnectParameter, lastStatusParameter, lastUpdateParameter, prxNameParameter, userNameParameter, userDomainParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        /// <param name="configKey">An Object of type String</param>
        /// <param name="configValue">An Object of type String</param>
        public int UpdateConfig(global::System.String configKey, global::System.String configValue)
        {
            ObjectParameter configKeyParameter;
            if (configKey != null)
            {
                configKeyParameter = new ObjectParameter("ConfigKey", configKey);
            }
            else
            {
                configKeyParameter = new ObjectParameter("ConfigKey", typeof(global::System.String));
            }
    
            ObjectParameter configValueParameter;
            if (configValue != null)
            {
                configValueParameter = new ObjectParameter("ConfigValue", configValue);
            }
            else
            {
                configValueParameter = new ObjectParameter("ConfigValue", typeof(global::System.String));
            }
    
            return base.ExecuteFunction("UpdateConfig", configKeyParameter, configValueParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public int UpdateGroup(Nullable<global::System.Guid> groupId, Nullable<global::System.Guid> parentGroupId, global::System.String groupName, global::System.String groupDescription, Nullable<global::System.Int64> groupType, Nullable<global::System.Boolean> inheritPermissions)
        {
            ObjectParameter groupIdParameter;
            if (groupId.HasValue)
            {
                groupIdParameter = new ObjectParameter("GroupId", groupId);
            }
            else
            {
                groupIdParameter = new ObjectParameter("GroupId", typeof(global::System.Guid));
            }
    
            ObjectParameter parentGroupIdParameter;
            if (parentGroupId.HasValue)
            {
                parentGroupIdParameter = new ObjectParameter("ParentGroupId", parentGroupId);
            }
            else
            {
                parentGroupIdParameter = new ObjectParameter("ParentGroupId", typeof(global::System.Guid));
            }
    
            ObjectParameter groupNameParameter;
            if (groupName != null)
            {
                groupNameParameter = new ObjectParameter("GroupName", groupName);
            }
            else
            {
                groupNameParameter = new ObjectParameter("GroupName", typeof(global::System.String));
            }
    
            ObjectParameter groupDescriptionParameter;
            if (groupDescription != null)
            {
                groupDescriptionParameter = new ObjectParameter("GroupDescription", groupDescription);
            }
            else
            {
                groupDescriptionParameter = new ObjectParameter("GroupDescription", typeof(global::System.String));
            }
    
            ObjectParameter groupTypeParameter;
            if (groupType.HasValue)
            {
                groupTypeParameter = new ObjectParameter("GroupType", groupType);
            }
            else
            {
                groupTypeParameter = new ObjectParameter("GroupType", typeof(global::System.Int64));
            }
    
            ObjectParameter inheritPermissionsParameter;
            if (inheritPermissions.HasValue)
            {
                inheritPermissionsParameter = new ObjectParameter("InheritPermissions", inheritPermissions);
            }
            else
            {
                inheritPermissionsParameter = new ObjectParameter("InheritPermissions", typeof(global::System.Boolean));
            }
    
            return base.ExecuteFunction("UpdateGroup", groupIdParameter, parentGroupIdParameter, groupNameParameter, groupDescriptionParameter, groupTypeParameter, inheritPermissionsParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<ActiveHostConnectionView> GetActiveHostConnectionView(Nullable<global::System.Int32> tokenId, Nullable<global::System.Boolean> isControlConnection, Nullable<global::System.Int32> pageNumber, Nullable<global::System.Int32> rowsPerPage, global::System.String sortExpression)
        {
            ObjectParameter tokenIdParameter;
            if (tokenId.HasValue)
            {
                tokenIdParameter = new ObjectParameter("TokenId", tokenId);
            }
            else
            {
                tokenIdParameter = new ObjectParameter("TokenId", typeof(global::System.Int32));
            }
    
            ObjectParameter isControlConnectionParameter;
            if (isControlConnection.HasValue)
            {
                isControlConnectionParameter = new ObjectParameter("IsControlConnection", isControlConnection);
            }
            else
            {
                isControlConnectionParameter = new ObjectParameter("IsControlConnection", typeof(global::System.Boolean));
            }
    
            ObjectParameter pageNumberParameter;
            if (pageNumber.HasValue)
            {
                pageNumberParameter = new ObjectParameter("PageNumber", pageNumber);
            }
            else
            {
                pageNumberParameter = new ObjectParameter("PageNumber", typeof(global::System.Int32));
            }
    
            ObjectParameter rowsPerPageParameter;
            if (rowsPerPage.HasValue)
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", rowsPerPage);
            }
            else
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", typeof(global::System.Int32));
            }
    
            ObjectParameter sortExpressionParameter;
            if (sortExpression != null)
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", sortExpression);
            }
            else
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", typeof(global::System.String));
            }
    
            return base.ExecuteFunction<ActiveHostConnectionView>("GetActiveHostConnectionView", tokenIdParameter, isControlConnectionParameter, pageNumberParameter, rowsPerPageParameter, sortExpressionParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public int UpdateGatewaySetting(Nullable<global::System.Guid> gatewayId, global::System.String tabName, global::System.String groupName, global::System.String settingName, global::System.String settingValue)
        {
            ObjectParameter gatewayIdParameter;
            if (gatewayId.HasValue)
            {
                gatewayIdParameter = new ObjectParameter("GatewayId", gatewayId);
            }
            else
            {
                gatewayIdParameter = new ObjectParameter("GatewayId", typeof(global::System.Guid));
            }
    
            ObjectParameter tabNameParameter;
            if (tabName != null)
            {
                tabNameParameter = new ObjectParameter("TabName", tabName);
            }
            else
            {
                tabNameParameter = new ObjectParameter("TabName", typeof(global::System.String));
            }
    
            ObjectParameter groupNameParameter;
            if (groupName != null)
            {
                groupNameParameter = new ObjectParameter("GroupName", groupName);
            }
            else
            {
                groupNameParameter = new ObjectParameter("GroupName", typeof(global::System.String));
            }
    
            ObjectParameter settingNameParameter;
            if (settingName != null)
            {
                settingNameParameter = new ObjectParameter("SettingName", settingName);
            }
            else
            {
                settingNameParameter = new ObjectParameter("SettingName", typeof(global::System.String));
            }
    
            ObjectParameter settingValueParameter;
            if (settingValue != null)
            {
                settingValueParameter = new ObjectParameter("SettingValue", settingValue);
            }
            else
            {
                settingValueParameter = new ObjectParameter("SettingValue", typeof(global::System.String));
            }
    
            return base.ExecuteFunction("UpdateGatewaySetting", gatewayIdParameter, tabNameParameter, groupNameParameter, settingNameParameter, settingValueParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<GatewayStatsView> GetGatewayStats()
        {
            return base.ExecuteFunction<GatewayStatsView>("GetGatewayStats");
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        /// <param name="configKey">An Object of type String</param>
        public ObjectResult<PrxConfiguration> GetConfiguration(global::System.String configKey)
        {
            ObjectParameter configKeyParameter;
            if (configKey != null)
            {
                configKeyParameter = new ObjectParameter("ConfigKey", configKey);
            }
            else
            {
                configKeyParameter = new ObjectParameter("ConfigKey", typeof(global::System.String));
            }
    
            return base.ExecuteFunction<PrxConfiguration>("GetConfiguration", configKeyParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<PrxConfiguration> GetConfiguration(global::System.String configKey, MergeOption mergeOption)
        {
            ObjectParameter configKeyParameter;
            if (configKey != null)
            {
                configKeyParameter = new ObjectParameter("ConfigKey", configKey);
            }
            else
            {
                configKeyParameter = new ObjectParameter("ConfigKey", typeof(global::System.String));
            }
    
            return base.ExecuteFunction<PrxConfiguration>("GetConfiguration", mergeOption, configKeyParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<ActiveHostServiceView> GetActiveHostServices(global::System.String hostKey)
        {
            ObjectParameter hostKeyParameter;
            if (hostKey != null)
            {
                hostKeyParameter = new ObjectParameter("HostKey", hostKey);
            }
            else
            {
                hostKeyParameter = new ObjectParameter("HostKey", typeof(global::System.String));
            }
    
            return base.ExecuteFunction<ActiveHostServiceView>("GetActiveHostServices", hostKeyParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public int UpdateImportFlag(global::System.String rightTypeName, Nullable<global::System.Byte> target, Nullable<global::System.Byte> action, Nullable<global::System.Guid> contextId)
        {
            ObjectParameter rightTypeNameParameter;
            if (rightTypeName != null)
            {
                rightTypeNameParameter = new ObjectParameter("RightTypeName", rightTypeName);
            }
            else
            {
                rightTypeNameParameter = new ObjectParameter("RightTypeName", typeof(global::System.String));
            }
    
            ObjectParameter targetParameter;
            if (target.HasValue)
            {
                targetParameter = new ObjectParameter("Target", target);
            }
            else
            {
                targetParameter = new ObjectParameter("Target", typeof(global::System.Byte));
            }
    
            ObjectParameter actionParameter;
            if (action.HasValue)
            {
                actionParameter = new ObjectParameter("Action", action);
            }
            else
            {
                actionParameter = new ObjectParameter("Action", typeof(global::System.Byte));
            }
    
            ObjectParameter contextIdParameter;
            if (contextId.HasValue)
            {
                contextIdParameter = new ObjectParameter("ContextId", contextId);
            }
            else
            {
                contextIdParameter = new ObjectParameter("ContextId", typeof(global::System.Guid));
            }
    
            return base.ExecuteFunction("UpdateImportFlag", rightTypeNameParameter, targetParameter, actionParameter, contextIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        /// <param name="accountName">An Object of type String</param>
        /// <param name="accountAuthority">An Object of type String</param>
        /// <param name="pageNumber">An Object of type Int32</param>
        /// <param name="rowsPerPage">An Object of type Int32</param>
        /// <param name="sortExpression">An Object of type String</param>
        /// <param name="accountType">An Object of type Byte</param>
        /// <param name="lastLoginTime">An Object of type DateTime</param>
        /// <param name="identityId">An Object of type Int32</param>
        public ObjectResult<UserAccountView> GetUserAccount(global::System.String accountName, global::System.String accountAuthority, Nullable<global::System.Int32> pageNumber, Nullable<global::System.Int32> rowsPerPage, global::System.String sortExpression, Nullable<global::System.Byte> accountType, Nullable<global::System.DateTime> lastLoginTime, Nullable<global::System.Int32> identityId)
        {
            ObjectParameter accountNameParameter;
            if (accountName != null)
            {
                accountNameParameter = new ObjectParameter("AccountName", accountName);
            }
            else
            {
                accountNameParameter = new ObjectParameter("AccountName", typeof(global::System.String));
            }
    
            ObjectParameter accountAuthorityParameter;
            if (accountAuthority != null)
            {
                accountAuthorityParameter = new ObjectParameter("AccountAuthority", accountAuthority);
            }
            else
            {
                accountAuthorityParameter = new ObjectParameter("AccountAuthority", typeof(global::System.String));
            }
    
            ObjectParameter pageNumberParameter;
            if (pageNumber.HasValue)
            {
                pageNumberParameter = new ObjectParameter("PageNumber", pageNumber);
            }
            else
            {
                pageNumberParameter = new ObjectParameter("PageNumber", typeof(global::System.Int32));
            }
    
            ObjectParameter rowsPerPageParameter;
            if (rowsPerPage.HasValue)
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", rowsPerPage);
            }
            else
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", typeof(global::System.Int32));
            }
    
            ObjectParameter sortExpressionParameter;
            if (sortExpression != null)
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", sortExpression);
            }
            else
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", typeof(global::System.String));
            }
    
            ObjectParameter accountTypeParameter;
            if (accountType.HasValue)
            {
                accountTypeParameter = new ObjectParameter("AccountType", accountType);
            }
            else
            {
                accountTypeParameter = new ObjectParameter("AccountType", typeof(global::System.Byte));
            }
    
            ObjectParameter lastLoginTimeParameter;
            if (lastLoginTime.HasValue)
            {
                lastLoginTimeParameter = new ObjectParameter("LastLoginTime", lastLoginTime);
            }
            else
            {
                lastLoginTimeParameter = new ObjectParameter("LastLoginTime", typeof(global::System.DateTime));
            }
    
            ObjectParameter identityIdParameter;
            if (identityId.HasValue)
            {
                identityIdParameter = new ObjectParameter("IdentityId", identityId);
            }
            else
            {
                identityIdParameter = new ObjectParameter("IdentityId", typeof(global::System.Int32));
            }
    
            return base.ExecuteFunction<UserAccountView>("GetUserAccount", accountNameParameter, accountAuthorityParameter, pageNumberParameter, rowsPerPageParameter, sortExpressionParameter, accountTypeParameter, lastLoginTimeParameter, identityIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        /// <param name="accountName">An Object of type String</param>
        /// <param name="identityId">An Object of type Int32</param>
        public ObjectResult<PrxAccount> GetAccountByName(global::System.String accountName, Nullable<global::System.Int32> identityId)
        {
            ObjectParameter accountNameParameter;
            if (accountName != null)
            {
                accountNameParameter = new ObjectParameter("AccountName", accountName);
            }
            else
            {
                accountNameParameter = new ObjectParameter("AccountName", typeof(global::System.String));
            }
    
            ObjectParameter identityIdParameter;
            if (identityId.HasValue)
            {
                identityIdParameter = new ObjectParameter("IdentityId", identityId);
            }
            else
            {
                identityIdParameter = new ObjectParameter("IdentityId", typeof(global::System.Int32));
            }
    
            return base.ExecuteFunction<PrxAccount>("GetAccountByName", accountNameParameter, identityIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<PrxAccount> GetAccountByName(global::System.String accountName, Nullable<global::System.Int32> identityId, MergeOption mergeOption)
        {
            ObjectParameter accountNameParameter;
            if (accountName != null)
            {
                accountNameParameter = new ObjectParameter("AccountName", accountName);
            }
            else
            {
                accountNameParameter = new ObjectParameter("AccountName", typeof(global::System.String));
            }
    
            ObjectParameter identityIdParameter;
            if (identityId.HasValue)
            {
                identityIdParameter = new ObjectParameter("IdentityId", identityId);
            }
            else
            {
                identityIdParameter = new ObjectParameter("IdentityId", typeof(global::System.Int32));
            }
    
            return base.ExecuteFunction<PrxAccount>("GetAccountByName", mergeOption, accountNameParameter, identityIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        /// <param name="identityId">An Object of type Int32</param>
        public int DeleteUserCategory(Nullable<global::System.Int32> identityId)
        {
            ObjectParameter identityIdParameter;
            if (identityId.HasValue)
            {
                identityIdParameter = new ObjectParameter("IdentityId", identityId);
            }
            else
            {
                identityIdParameter = new ObjectParameter("IdentityId", typeof(global::System.Int32));
            }
    
            return base.ExecuteFunction("DeleteUserCategory", identityIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<UserCategoryView> GetUserCategory(global::System.String accountName, global::System.String accountId, global::System.String securityGroupIdList, global::System.String emailAddress, global::System.String displayName, global::System.String accountAuthority)
        {
            ObjectParameter accountNameParameter;
            if (accountName != null)
            {
                accountNameParameter = new ObjectParameter("AccountName", accountName);
            }
            else
            {
                accountNameParameter = new ObjectParameter("AccountName", typeof(global::System.String));
            }
    
            ObjectParameter accountIdParameter;
            if (accountId != null)
            {
                accountIdParameter = new ObjectParameter("AccountId", accountId);
            }
            else
            {
                accountIdParameter = new ObjectParameter("AccountId", typeof(global::System.String));
            }
    
            ObjectParameter securityGroupIdListParameter;
            if (securityGroupIdList != null)
            {
                securityGroupIdListParameter = new ObjectParameter("SecurityGroupIdList", securityGroupIdList);
            }
            else
            {
                securityGroupIdListParameter = new ObjectParameter("SecurityGroupIdList", typeof(global::System.String));
            }
    
            ObjectParameter emailAddressParameter;
            if (emailAddress != null)
            {
                emailAddressParameter = new ObjectParameter("EmailAddress", emailAddress);
            }
            else
            {
                emailAddressParameter = new ObjectParameter("EmailAddress", typeof(global::System.String));
            }
    
            ObjectParameter displayNameParameter;
            if (displayName != null)
            {
                displayNameParameter = new ObjectParameter("DisplayName", displayName);
            }
            else
            {
                displayNameParameter = new ObjectParameter("DisplayName", typeof(global::System.String));
            }
    
            ObjectParameter accountAuthorityParameter;
            if (accountAuthority != null)
            {
                accountAuthorityParameter = new ObjectParameter("AccountAuthority", accountAuthority);
            }
            else
            {
                accountAuthorityParameter = new ObjectParameter("AccountAuthority", typeof(global::System.String));
            }
    
            return base.ExecuteFunction<UserCategoryView>("GetUserCategory", accountNameParameter, accountIdParameter, securityGroupIdListParameter, emailAddressParameter, displayNameParameter, accountAuthorityParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public int UpdateUserCategory(ObjectParameter identityId, global::System.String accountName, global::System.String accountId, Nullable<global::System.Byte> category, global::System.String accountAuthority, Nullable<global::System.Byte> accountType, Nullable<global::System.Boolean> isEnabled, Nullable<global::System.DateTime> lastLogin, global::System.String groupIdList, Nullable<global::System.Guid> workstationId, global::System.String emailAddress, global::System.String displayName, Nullable<global::System.Int32> gwySecMask, Nullable<global::System.Int32> operSecMask, Nullable<global::System.Int32> setSecMask, Nullable<global::System.Int32> grpSecMask, Nullable<global::System.Int32> hstSecMask, Nullable<global::System.Int32> sesSecMask)
        {
            ObjectParameter accountNameParameter;
            if (accountName != null)
            {
                accountNameParameter = new ObjectParameter("AccountName", accountName);
            }
            else
            {
                accountNameParameter = new ObjectParameter("AccountName", typeof(global::System.String));
            }
    
            ObjectParameter accountIdParameter;
            if (accountId != null)
            {
                accountIdParameter = new ObjectParameter("AccountId", accountId);
            }
            else
            {
                accountIdParameter = new ObjectParameter("AccountId", typeof(global::System.String));
            }
    
            ObjectParameter categoryParameter;
            if (category.HasValue)
            {
                categoryParameter = new ObjectParameter("Category", category);
            }
            else
            {
                categoryParameter = new ObjectParameter("Category", typeof(global::System.Byte));
            }
    
            ObjectParameter accountAuthorityParameter;
            if (accountAuthority != null)
            {
                accountAuthorityParameter = new ObjectParameter("AccountAuthority", accountAuthority);
            }
            else
            {
                accountAuthorityParameter = new ObjectParameter("AccountAuthority", typeof(global::System.String));
            }
    
            ObjectParameter accountTypeParameter;
            if (accountType.HasValue)
            {
                accountTypeParameter = new ObjectParameter("AccountType", accountType);
            }
            else
            {
                accountTypeParameter = new ObjectParameter("AccountType", typeof(global::System.Byte));
            }
    
            ObjectParameter isEnabledParameter;
            if (isEnabled.HasValue)
            {
                isEnabledParameter = new ObjectParameter("IsEnabled", isEnabled);
            }
            else
            {
                isEnabledParameter = new ObjectParameter("IsEnabled", typeof(global::System.Boolean));
            }
    
            ObjectParameter lastLoginParameter;
            if (lastLogin.HasValue)
            {
                lastLoginParameter = new ObjectParameter("LastLogin", lastLogin);
            }
            else
            {
                lastLoginParameter = new ObjectParameter("LastLogin", typeof(global::System.DateTime));
            }
    
            ObjectParameter groupIdListParameter;
            if (groupIdList != null)
            {
                groupIdListParameter = new ObjectParameter("GroupIdList", groupIdList);
            }
            else
            {
                groupIdListParameter = new ObjectParameter("GroupIdList", typeof(global::System.String));
            }
    
            ObjectParameter workstationIdParameter;
            if (workstationId.HasValue)
            {
                workstationIdParameter = new ObjectParameter("WorkstationId", workstationId);
            }
            else
            {
                workstationIdParameter = new ObjectParameter("WorkstationId", typeof(global::System.Guid));
            }
    
            ObjectParameter emailAddressParameter;
            if (emailAddress != null)
            {
                emailAddressParameter = new ObjectParameter("EmailAddress", emailAddress);
            }
            else
            {
                emailAddressParameter = new ObjectParameter("EmailAddress", typeof(global::System.String));
            }
    
            ObjectParameter displayNameParameter;
            if (displayName != null)
            {
                displayNameParameter = new ObjectParameter("DisplayName", displayName);
            }
            else
            {
                displayNameParameter = new ObjectParameter("DisplayName", typeof(global::System.String));
            }
    
            ObjectParameter gwySecMaskParameter;
            if (gwySecMask.HasValue)
            {
                gwySecMaskParameter = new ObjectParameter("GwySecMask", gwySecMask);
            }
            else
            {
                gwySecMaskParameter = new ObjectParameter("GwySecMask", typeof(global::System.Int32));
            }
    
            ObjectParameter operSecMaskParameter;
            if (operSecMask.HasValue)
            {
                operSecMaskParameter = new ObjectParameter("OperSecMask", operSecMask);
            }
            else
            {
                operSecMaskParameter = new ObjectParameter("OperSecMask", typeof(global::System.Int32));
            }
    
            ObjectParameter setSecMaskParameter;
            if (setSecMask.HasValue)
            {
                setSecMaskParameter = new ObjectParameter("SetSecMask", setSecMask);
            }
            else
            {
                setSecMaskParameter = new ObjectParameter("SetSecMask", typeof(global::System.Int32));
            }
    
            ObjectParameter grpSecMaskParameter;
            if (grpSecMask.HasValue)
            {
                grpSecMaskParameter = new ObjectParameter("GrpSecMask", grpSecMask);
            }
            else
            {
                grpSecMaskParameter = new ObjectParameter("GrpSecMask", typeof(global::System.Int32));
            }
    
            ObjectParameter hstSecMaskParameter;
            if (hstSecMask.HasValue)
            {
                hstSecMaskParameter = new ObjectParameter("HstSecMask", hstSecMask);
            }
            else
            {
                hstSecMaskParameter = new ObjectParameter("HstSecMask", typeof(global::System.Int32));
            }
    
            ObjectParameter sesSecMaskParameter;
            if (sesSecMask.HasValue)
            {
                sesSecMaskParameter = new ObjectParameter("SesSecMask", sesSecMask);
            }
            else
            {
                sesSecMaskParameter = new ObjectParameter("SesSecMask", typeof(global::System.Int32));
            }
    
            return base.ExecuteFunction("UpdateUserCategory", identityId, accountNameParameter, accountIdParameter, categoryParameter, accountAuthorityParameter, accountTypeParameter, isEnabledParameter, lastLoginParameter, groupIdListParameter, workstationIdParameter, emailAddressParameter, displayNameParameter, gwySecMaskParameter, operSecMaskParameter, setSecMaskParameter, grpSecMaskParameter, hstSecMaskParameter, sesSecMaskParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<UserCategoryDataView> GetUserCategoryData(Nullable<global::System.Int32> pageNumber, Nullable<global::System.Int32> rowsPerPage, global::System.String sortExpression, global::System.String accountName, global::System.String accountId, global::System.String securityGroupIdList, Nullable<global::System.Int32> userCategory, Nullable<global::System.Int32> identityId, global::System.String accountAuthority, Nullable<global::System.Byte> accountType)
        {
            ObjectParameter pageNumberParameter;
            if (pageNumber.HasValue)
            {
                pageNumberParameter = new ObjectParameter("PageNumber", pageNumber);
            }
            else
            {
                pageNumberParameter = new ObjectParameter("PageNumber", typeof(global::System.Int32));
            }
    
            ObjectParameter rowsPerPageParameter;
            if (rowsPerPage.HasValue)
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", rowsPerPage);
            }
            else
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", typeof(global::System.Int32));
            }
    
            ObjectParameter sortExpressionParameter;
            if (sortExpression != null)
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", sortExpression);
            }
            else
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", typeof(global::System.String));
            }
    
            ObjectParameter accountNameParameter;
            if (accountName != null)
            {
                accountNameParameter = new ObjectParameter("AccountName", accountName);
            }
            else
            {
                accountNameParameter = new ObjectParameter("AccountName", typeof(global::System.String));
            }
    
            ObjectParameter accountIdParameter;
            if (accountId != null)
            {
                accountIdParameter = new ObjectParameter("AccountId", accountId);
            }
            else
            {
                accountIdParameter = new ObjectParameter("AccountId", typeof(global::System.String));
            }
    
            ObjectParameter securityGroupIdListParameter;
            if (securityGroupIdList != null)
            {
                securityGroupIdListParameter = new ObjectParameter("SecurityGroupIdList", securityGroupIdList);
            }
            else
            {
                securityGroupIdListParameter = new ObjectParameter("SecurityGroupIdList", typeof(global::System.String));
            }
    
            ObjectParameter userCategoryParameter;
            if (userCategory.HasValue)
            {
                userCategoryParameter = new ObjectParameter("UserCategory", userCategory);
            }
            else
            {
                userCategoryParameter = new ObjectParameter("UserCategory", typeof(global::System.Int32));
            }
    
            ObjectParameter identityIdParameter;
            if (identityId.HasValue)
            {
                identityIdParameter = new ObjectParameter("IdentityId", identityId);
            }
            else
            {
                identityIdParameter = new ObjectParameter("IdentityId", typeof(global::System.Int32));
            }
    
            ObjectParameter accountAuthorityParameter;
            if (accountAuthority != null)
            {
                accountAuthorityParameter = new ObjectParameter("AccountAuthority", accountAuthority);
            }
            else
            {
                accountAuthorityParameter = new ObjectParameter("AccountAuthority", typeof(global::System.String));
            }
    
            ObjectParameter accountTypeParameter;
            if (accountType.HasValue)
            {
                accountTypeParameter = new ObjectParameter("AccountType", accountType);
            }
            else
            {
                accountTypeParameter = new ObjectParameter("AccountType", typeof(global::System.Byte));
            }
    
            return base.ExecuteFunction<UserCategoryDataView>("GetUserCategoryData", pageNumberParameter, rowsPerPageParameter, sortExpressionParameter, accountNameParameter, accountIdParameter, securityGroupIdListParameter, userCategoryParameter, identityIdParameter, accountAuthorityParameter, accountTypeParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<ConcurrentUserView> GetConcurrentUser(Nullable<global::System.Int32> pageNumber, Nullable<global::System.Int32> rowsPerPage, global::System.String sortExpression)
        {
            ObjectParameter pageNumberParameter;
            if (pageNumber.HasValue)
            {
                pageNumberParameter = new ObjectParameter("PageNumber", pageNumber);
            }
            else
            {
                pageNumberParameter = new ObjectParameter("PageNumber", typeof(global::System.Int32));
            }
    
            ObjectParameter rowsPerPageParameter;
            if (rowsPerPage.HasValue)
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", rowsPerPage);
            }
            else
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", typeof(global::System.Int32));
            }
    
            ObjectParameter sortExpressionParameter;
            if (sortExpression != null)
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", sortExpression);
            }
            else
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", typeof(global::System.String));
            }
    
            return base.ExecuteFunction<ConcurrentUserView>("GetConcurrentUser", pageNumberParameter, rowsPerPageParameter, sortExpressionParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<ConcurrentUserDetailView> GetConcurrentUserDetail(Nullable<global::System.Guid> concurrentId, Nullable<global::System.Int32> pageNumber, Nullable<global::System.Int32> rowsPerPage, global::System.String sortExpression, Nullable<global::System.Int32> clientIdentityId, Nullable<global::System.Int32> masterIdentityId)
        {
            ObjectParameter concurrentIdParameter;
            if (concurrentId.HasValue)
            {
                concurrentIdParameter = new ObjectParameter("ConcurrentId", concurrentId);
            }
            else
            {
                concurrentIdParameter = new ObjectParameter("ConcurrentId", typeof(global::System.Guid));
            }
    
            ObjectParameter pageNumberParameter;
            if (pageNumber.HasValue)
            {
                pageNumberParameter = new ObjectParameter("PageNumber", pageNumber);
            }
            else
            {
                pageNumberParameter = new ObjectParameter("PageNumber", typeof(global::System.Int32));
            }
    
            ObjectParameter rowsPerPageParameter;
            if (rowsPerPage.HasValue)
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", rowsPerPage);
            }
            else
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", typeof(global::System.Int32));
            }
    
            ObjectParameter sortExpressionParameter;
            if (sortExpression != null)
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", sortExpression);
            }
            else
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", typeof(global::System.String));
            }
    
            ObjectParameter clientIdentityIdParameter;
            if (clientIdentityId.HasValue)
            {
                clientIdentityIdParameter = new ObjectParameter("ClientIdentityId", clientIdentityId);
            }
            else
            {
                clientIdentityIdParameter = new ObjectParameter("ClientIdentityId", typeof(global::System.Int32));
            }
    
            ObjectParameter masterIdentityIdParameter;
            if (masterIdentityId.HasValue)
            {
                masterIdentityIdParameter = new ObjectParameter("MasterIdentityId", masterIdentityId);
            }
            else
            {
                masterIdentityIdParameter = new ObjectParameter("MasterIdentityId", typeof(global::System.Int32));
            }
    
            return base.ExecuteFunction<ConcurrentUserDetailView>("GetConcurrentUserDetail", concurrentIdParameter, pageNumberParameter, rowsPerPageParameter, sortExpressionParameter, clientIdentityIdParameter, masterIdentityIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<LicenseEventView> GetLicenseEvent(Nullable<global::System.Int32> pageNumber, Nullable<global::System.Int32> rowsPerPage, global::System.String sortExpression, global::System.String clientUser, global::System.String clientUserAuthority, global::System.String clientIpAddress, Nullable<global::System.DateTime> startTime, Nullable<global::System.DateTime> endTime, Nullable<global::System.Int32> eventId)
        {
            ObjectParameter pageNumberParameter;
            if (pageNumber.HasValue)
            {
                pageNumberParameter = new ObjectParameter("PageNumber", pageNumber);
            }
            else
            {
                pageNumberParameter = new ObjectParameter("PageNumber", typeof(global::System.Int32));
            }
    
            ObjectParameter rowsPerPageParameter;
            if (rowsPerPage.HasValue)
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", rowsPerPage);
            }
            else
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", typeof(global::System.Int32));
            }
    
            ObjectParameter sortExpressionParameter;
            if (sortExpression != null)
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", sortExpression);
            }
            else
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", typeof(global::System.String));
            }
    
            ObjectParameter clientUserParameter;
            if (clientUser != null)
            {
                clientUserParameter = new ObjectParameter("ClientUser", clientUser);
            }
            else
            {
                clientUserParameter = new ObjectParameter("ClientUser", typeof(global::System.String));
            }
    
            ObjectParameter clientUserAuthorityParameter;
            if (clientUserAuthority != null)
            {
                clientUserAuthorityParameter = new ObjectParameter("ClientUserAuthority", clientUserAuthority);
            }
            else
            {
                clientUserAuthorityParameter = new ObjectParameter("ClientUserAuthority", typeof(global::System.String));
            }
    
            ObjectParameter clientIpAddressParameter;
            if (clientIpAddress != null)
            {
                clientIpAddressParameter = new ObjectParameter("ClientIpAddress", clientIpAddress);
            }
            else
            {
                clientIpAddressParameter = new ObjectParameter("ClientIpAddress", typeof(global::System.String));
            }
    
            ObjectParameter startTimeParameter;
            if (startTime.HasValue)
            {
                startTimeParameter = new ObjectParameter("StartTime", startTime);
            }
            else
            {
                startTimeParameter = new ObjectParameter("StartTime", typeof(global::System.DateTime));
            }
    
            ObjectParameter endTimeParameter;
            if (endTime.HasValue)
            {
                endTimeParameter = new ObjectParameter("EndTime", endTime);
            }
            else
            {
                endTimeParameter = new ObjectParameter("EndTime", typeof(global::System.DateTime));
            }
    
            ObjectParameter eventIdParameter;
            if (eventId.HasValue)
            {
                eventIdParameter = new ObjectParameter("EventId", eventId);
            }
            else
            {
                eventIdParameter = new ObjectParameter("EventId", typeof(global::System.Int32));
            }
    
            return base.ExecuteFunction<LicenseEventView>("GetLicenseEvent", pageNumberParameter, rowsPerPageParameter, sortExpressionParameter, clientUserParameter, clientUserAuthorityParameter, clientIpAddressParameter, startTimeParameter, endTimeParameter, eventIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<GatewaySecurityAcesView> GetGatewaySecurity(Nullable<global::System.Int32> pageNumber, Nullable<global::System.Int32> rowsPerPage, global::System.String sortExpression, Nullable<global::System.Int32> identityId, global::System.String accountId)
        {
            ObjectParameter pageNumberParameter;
            if (pageNumber.HasValue)
            {
                pageNumberParameter = new ObjectParameter("PageNumber", pageNumber);
            }
            else
            {
                pageNumberParameter = new ObjectParameter("PageNumber", typeof(global::System.Int32));
            }
    
            ObjectParameter rowsPerPageParameter;
            if (rowsPerPage.HasValue)
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", rowsPerPage);
            }
            else
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", typeof(global::System.Int32));
            }
    
            ObjectParameter sortExpressionParameter;
            if (sortExpression != null)
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", sortExpression);
            }
            else
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", typeof(global::System.String));
            }
    
            ObjectParameter identityIdParameter;
            if (identityId.HasValue)
            {
                identityIdParameter = new ObjectParameter("IdentityId", identityId);
            }
            else
            {
                identityIdParameter = new ObjectParameter("IdentityId", typeof(global::System.Int32));
            }
    
            ObjectParameter accountIdParameter;
            if (accountId != null)
            {
                accountIdParameter = new ObjectParameter("AccountId", accountId);
            }
            else
            {
                accountIdParameter = new ObjectParameter("AccountId", typeof(global::System.String));
            }
    
            return base.ExecuteFunction<GatewaySecurityAcesView>("GetGatewaySecurity", pageNumberParameter, rowsPerPageParameter, sortExpressionParameter, identityIdParameter, accountIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<GroupSecurityView> GetGroupSecurity(Nullable<global::System.Int32> pageNumber, Nullable<global::System.Int32> rowsPerPage, global::System.String sortExpression, Nullable<global::System.Guid> groupId, Nullable<global::System.Int32> identityId, Nullable<global::System.Boolean> isInherited)
        {
            ObjectParameter pageNumberParameter;
            if (pageNumber.HasValue)
            {
                pageNumberParameter = new ObjectParameter("PageNumber", pageNumber);
            }
            else
            {
                pageNumberParameter = new ObjectParameter("PageNumber", typeof(global::System.Int32));
            }
    
            ObjectParameter rowsPerPageParameter;
            if (rowsPerPage.HasValue)
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", rowsPerPage);
            }
            else
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", typeof(global::System.Int32));
            }
    
            ObjectParameter sortExpressionParameter;
            if (sortExpression != null)
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", sortExpression);
            }
            else
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", typeof(global::System.String));
            }
    
            ObjectParameter groupIdParameter;
            if (groupId.HasValue)
            {
                groupIdParameter = new ObjectParameter("GroupId", groupId);
            }
            else
            {
                groupIdParameter = new ObjectParameter("GroupId", typeof(global::System.Guid));
            }
    
            ObjectParameter identityIdParameter;
            if (identityId.HasValue)
            {
                identityIdParameter = new ObjectParameter("IdentityId", identityId);
            }
            else
            {
                identityIdParameter = new ObjectParameter("IdentityId", typeof(global::System.Int32));
            }
    
            ObjectParameter isInheritedParameter;
            if (isInherited.HasValue)
            {
                isInheritedParameter = new ObjectParameter("IsInherited", isInherited);
            }
            else
            {
                isInheritedParameter = new ObjectParameter("IsInherited", typeof(global::System.Boolean));
            }
    
            return base.ExecuteFunction<GroupSecurityView>("GetGroupSecurity", pageNumberParameter, rowsPerPageParameter, sortExpressionParameter, groupIdParameter, identityIdParameter, isInheritedParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<HostSecurityView> GetHostSecurity(Nullable<global::System.Int32> pageNumber, Nullable<global::System.Int32> rowsPerPage, global::System.String sortExpression, Nullable<global::System.Guid> hostId, Nullable<global::System.Int32> identityId, Nullable<global::System.Boolean> isInherited)
        {
            ObjectParameter pageNumberParameter;
            if (pageNumber.HasValue)
            {
                pageNumberParameter = new ObjectParameter("PageNumber", pageNumber);
            }
            else
            {
                pageNumberParameter = new ObjectParameter("PageNumber", typeof(global::System.Int32));
            }
    
            ObjectParameter rowsPerPageParameter;
            if (rowsPerPage.HasValue)
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", rowsPerPage);
            }
            else
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", typeof(global::System.Int32));
            }
    
            ObjectParameter sortExpressionParameter;
            if (sortExpression != null)
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", sortExpression);
            }
            else
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", typeof(global::System.String));
            }
    
            ObjectParameter hostIdParameter;
            if (hostId.HasValue)
            {
                hostIdParameter = new ObjectParameter("HostId", hostId);
            }
            else
            {
                hostIdParameter = new ObjectParameter("HostId", typeof(global::System.Guid));
            }
    
            ObjectParameter identityIdParameter;
            if (identityId.HasValue)
            {
                identityIdParameter = new ObjectParameter("IdentityId", identityId);
            }
            else
            {
                identityIdParameter = new ObjectParameter("IdentityId", typeof(global::System.Int32));
            }
    
            ObjectParameter isInheritedParameter;
            if (isInherited.HasValue)
            {
                isInheritedParameter = new ObjectParameter("IsInherited", isInherited);
            }
            else
            {
                isInheritedParameter = new ObjectParameter("IsInherited", typeof(global::System.Boolean));
            }
    
            return base.ExecuteFunction<HostSecurityView>("GetHostSecurity", pageNumberParameter, rowsPerPageParameter, sortExpressionParameter, hostIdParameter, identityIdParameter, isInheritedParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<GatewayPermissionView> GetGatewayPermission(Nullable<global::System.Int32> tokenId, Nullable<global::System.Int32> userCategory)
        {
            ObjectParameter tokenIdParameter;
            if (tokenId.HasValue)
            {
                tokenIdParameter = new ObjectParameter("TokenId", tokenId);
            }
            else
            {
                tokenIdParameter = new ObjectParameter("TokenId", typeof(global::System.Int32));
            }
    
            ObjectParameter userCategoryParameter;
            if (userCategory.HasValue)
            {
                userCategoryParameter = new ObjectParameter("UserCategory", userCategory);
            }
            else
            {
                userCategoryParameter = new ObjectParameter("UserCategory", typeof(global::System.Int32));
            }
    
            return base.ExecuteFunction<GatewayPermissionView>("GetGatewayPermission", tokenIdParameter, userCategoryParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public int SetDataSecurity(Nullable<global::System.Int32> identityId, Nullable<global::System.Int32> accessMask)
        {
            ObjectParameter identityIdParameter;
            if (identityId.HasValue)
            {
                identityIdParameter = new ObjectParameter("IdentityId", identityId);
            }
            else
            {
                identityIdParameter = new ObjectParameter("IdentityId", typeof(global::System.Int32));
            }
    
            ObjectParameter accessMaskParameter;
            if (accessMask.HasValue)
            {
                accessMaskParameter = new ObjectParameter("AccessMask", accessMask);
            }
            else
            {
                accessMaskParameter = new ObjectParameter("AccessMask", typeof(global::System.Int32));
            }
    
            return base.ExecuteFunction("SetDataSecurity", identityIdParameter, accessMaskParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public int SetGroupGroupSecurity(Nullable<global::System.Int32> identityId, Nullable<global::System.Int32> accessMask, Nullable<global::System.Guid> groupId, Nullable<global::System.Byte> propagation, Nullable<global::System.Boolean> inheritPermissions)
        {
            ObjectParameter identityIdParameter;
            if (identityId.HasValue)
            {
                identityIdParameter = new ObjectParameter("IdentityId", identityId);
            }
            else
            {
                identityIdParameter = new ObjectParameter("IdentityId", typeof(global::System.Int32));
            }
    
            ObjectParameter accessMaskParameter;
            if (accessMask.HasValue)
            {
                accessMaskParameter = new ObjectParameter("AccessMask", accessMask);
            }
            else
            {
                accessMaskParameter = new ObjectParameter("AccessMask", typeof(global::System.Int32));
            }
    
            ObjectParameter groupIdParameter;
            if (groupId.HasValue)
            {
                groupIdParameter = new ObjectParameter("GroupId", groupId);
            }
            else
            {
                groupIdParameter = new ObjectParameter("GroupId", typeof(global::System.Guid));
            }
    
            ObjectParameter propagationParameter;
            if (propagation.HasValue)
            {
                propagationParameter = new ObjectParameter("Propagation", propagation);
            }
            else
            {
                propagationParameter = new ObjectParameter("Propagation", typeof(global::System.Byte));
            }
    
            ObjectParameter inheritPermissionsParameter;
            if (inheritPermissions.HasValue)
            {
                inheritPermissionsParameter = new ObjectParameter("InheritPermissions", inheritPermissions);
            }
            else
            {
                inheritPermissionsParameter = new ObjectParameter("InheritPermissions", typeof(global::System.Boolean));
            }
    
            return base.ExecuteFunction("SetGroupGroupSecurity", identityIdParameter, accessMaskParameter, groupIdParameter, propagationParameter, inheritPermissionsParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public int SetGroupHostSecurity(Nullable<global::System.Int32> identityId, Nullable<global::System.Int32> accessMask, Nullable<global::System.Guid> groupId, Nullable<global::System.Byte> propagation, Nullable<global::System.Boolean> inheritPermissions)
        {
            ObjectParameter identityIdParameter;
            if (identityId.HasValue)
            {
                identityIdParameter = new ObjectParameter("IdentityId", identityId);
            }
            else
            {
                identityIdParameter = new ObjectParameter("IdentityId", typeof(global::System.Int32));
            }
    
            ObjectParameter accessMaskParameter;
            if (accessMask.HasValue)
            {
                accessMaskParameter = new ObjectParameter("AccessMask", accessMask);
            }
            else
            {
                accessMaskParameter = new ObjectParameter("AccessMask", typeof(global::System.Int32));
            }
    
            ObjectParameter groupIdParameter;
            if (groupId.HasValue)
            {
                groupIdParameter = new ObjectParameter("GroupId", groupId);
            }
            else
            {
                groupIdParameter = new ObjectParameter("GroupId", typeof(global::System.Guid));
            }
    
            ObjectParameter propagationParameter;
            if (propagation.HasValue)
            {
                propagationParameter = new ObjectParameter("Propagation", propagation);
            }
            else
            {
                propagationParameter = new ObjectParameter("Propagation", typeof(global::System.Byte));
            }
    
            ObjectParameter inheritPermissionsParameter;
            if (inheritPermissions.HasValue)
            {
                inheritPermissionsParameter = new ObjectParameter("InheritPermissions", inheritPermissions);
            }
            else
            {
                inheritPermissionsParameter = new ObjectParameter("InheritPermissions", typeof(global::System.Boolean));
            }
    
            return base.ExecuteFunction("SetGroupHostSecurity", identityIdParameter, accessMaskParameter, groupIdParameter, propagationParameter, inheritPermissionsParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public int SetGroupSessionSecurity(Nullable<global::System.Int32> identityId, Nullable<global::System.Int32> accessMask, Nullable<global::System.Guid> groupId, Nullable<global::System.Byte> propagation, Nullable<global::System.Boolean> inheritPermissions)
        {
            ObjectParameter identityIdParameter;
            if (identityId.HasValue)
            {
                identityIdParameter = new ObjectParameter("IdentityId", identityId);
            }
            else
            {
                identityIdParameter = new ObjectParameter("IdentityId", typeof(global::System.Int32));
            }
    
            ObjectParameter accessMaskParameter;
            if (accessMask.HasValue)
            {
                accessMaskParameter = new ObjectParameter("AccessMask", accessMask);
            }
            else
            {
                accessMaskParameter = new ObjectParameter("AccessMask", typeof(global::System.Int32));
            }
    
            ObjectParameter groupIdParameter;
            if (groupId.HasValue)
            {
                groupIdParameter = new ObjectParameter("GroupId", groupId);
            }
            else
            {
                groupIdParameter = new ObjectParameter("GroupId", typeof(global::System.Guid));
            }
    
            ObjectParameter propagationParameter;
            if (propagation.HasValue)
            {
                propagationParameter = new ObjectParameter("Propagation", propagation);
            }
            else
            {
                propagationParameter = new ObjectParameter("Propagation", typeof(global::System.Byte));
            }
    
            ObjectParameter inheritPermissionsParameter;
            if (inheritPermissions.HasValue)
            {
                inheritPermissionsParameter = new ObjectParameter("InheritPermissions", inheritPermissions);
            }
            else
            {
                inheritPermissionsParameter = new ObjectParameter("InheritPermissions", typeof(global::System.Boolean));
            }
    
            return base.ExecuteFunction("SetGroupSessionSecurity", identityIdParameter, accessMaskParameter, groupIdParameter, propagationParameter, inheritPermissionsParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public int SetHostHostSecurity(Nullable<global::System.Int32> identityId, Nullable<global::System.Int32> accessMask, Nullable<global::System.Guid> objectId, Nullable<global::System.Boolean> inheritPermissions)
        {
            ObjectParameter identityIdParameter;
            if (identityId.HasValue)
            {
                identityIdParameter = new ObjectParameter("IdentityId", identityId);
            }
            else
            {
                identityIdParameter = new ObjectParameter("IdentityId", typeof(global::System.Int32));
            }
    
            ObjectParameter accessMaskParameter;
            if (accessMask.HasValue)
            {
                accessMaskParameter = new ObjectParameter("AccessMask", accessMask);
            }
            else
            {
                accessMaskParameter = new ObjectParameter("AccessMask", typeof(global::System.Int32));
            }
    
            ObjectParameter objectIdParameter;
            if (objectId.HasValue)
            {
                objectIdParameter = new ObjectParameter("ObjectId", objectId);
            }
            else
            {
                objectIdParameter = new ObjectParameter("ObjectId", typeof(global::System.Guid));
            }
    
            ObjectParameter inheritPermissionsParameter;
            if (inheritPermissions.HasValue)
            {
                inheritPermissionsParameter = new ObjectParameter("InheritPermissions", inheritPermissions);
            }
            else
            {
                inheritPermissionsParameter = new ObjectParameter("InheritPermissions", typeof(global::System.Boolean));
            }
    
            return base.ExecuteFunction("SetHostHostSecurity", identityIdParameter, accessMaskParameter, objectIdParameter, inheritPermissionsParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public int SetHostSessionSecurity(Nullable<global::System.Int32> identityId, Nullable<global::System.Int32> accessMask, Nullable<global::System.Guid> objectId, Nullable<global::System.Boolean> inheritPermissions)
        {
            ObjectParameter identityIdParameter;
            if (identityId.HasValue)
            {
                identityIdParameter = new ObjectParameter("IdentityId", identityId);
            }
            else
            {
                identityIdParameter = new ObjectParameter("IdentityId", typeof(global::System.Int32));
            }
    
            ObjectParameter accessMaskParameter;
            if (accessMask.HasValue)
            {
                accessMaskParameter = new ObjectParameter("AccessMask", accessMask);
            }
            else
            {
                accessMaskParameter = new ObjectParameter("AccessMask", typeof(global::System.Int32));
            }
    
            ObjectParameter objectIdParameter;
            if (objectId.HasValue)
            {
                objectIdParameter = new ObjectParameter("ObjectId", objectId);
            }
            else
            {
                objectIdParameter = new ObjectParameter("ObjectId", typeof(global::System.Guid));
            }
    
            ObjectParameter inheritPermissionsParameter;
            if (inheritPermissions.HasValue)
            {
                inheritPermissionsParameter = new ObjectParameter("InheritPermissions", inheritPermissions);
            }
            else
            {
                inheritPermissionsParameter = new ObjectParameter("InheritPermissions", typeof(global::System.Boolean));
            }
    
            return base.ExecuteFunction("SetHostSessionSecurity", identityIdParameter, accessMaskParameter, objectIdParameter, inheritPermissionsParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public int SetOperationSecurity(Nullable<global::System.Int32> identityId, Nullable<global::System.Int32> accessMask)
        {
            ObjectParameter identityIdParameter;
            if (identityId.HasValue)
            {
                identityIdParameter = new ObjectParameter("IdentityId", identityId);
            }
            else
            {
                identityIdParameter = new ObjectParameter("IdentityId", typeof(global::System.Int32));
            }
    
            ObjectParameter accessMaskParameter;
            if (accessMask.HasValue)
            {
                accessMaskParameter = new ObjectParameter("AccessMask", accessMask);
            }
            else
            {
                accessMaskParameter = new ObjectParameter("AccessMask", typeof(global::System.Int32));
            }
    
            return base.ExecuteFunction("SetOperationSecurity", identityIdParameter, accessMaskParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public int SetSettingSecurity(Nullable<global::System.Int32> identityId, Nullable<global::System.Int32> accessMask)
        {
            ObjectParameter identityIdParameter;
            if (identityId.HasValue)
            {
                identityIdParameter = new ObjectParameter("IdentityId", identityId);
            }
            else
            {
                identityIdParameter = new ObjectParameter("IdentityId", typeof(global::System.Int32));
            }
    
            ObjectParameter accessMaskParameter;
            if (accessMask.HasValue)
            {
                accessMaskParameter = new ObjectParameter("AccessMask", accessMask);
            }
            else
            {
                accessMaskParameter = new ObjectParameter("AccessMask", typeof(global::System.Int32));
            }
    
            return base.ExecuteFunction("SetSettingSecurity", identityIdParameter, accessMaskParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public int SaveAccount(ObjectParameter identityId, global::System.String accountName, global::System.String accountId, global::System.String accountAuthority, Nullable<global::System.Byte> accountType, global::System.String emailAddress, global::System.String displayName, Nullable<global::System.DateTime> lastLogin)
        {
            ObjectParameter accountNameParameter;
            if (accountName != null)
            {
                accountNameParameter = new ObjectParameter("AccountName", accountName);
            }
            else
            {
                accountNameParameter = new ObjectParameter("AccountName", typeof(global::System.String));
            }
    
            ObjectParameter accountIdParameter;
            if (accountId != null)
            {
                accountIdParameter = new ObjectParameter("AccountId", accountId);
            }
            else
            {
                accountIdParameter = new ObjectParameter("AccountId", typeof(global::System.String));
            }
    
            ObjectParameter accountAuthorityParameter;
            if (accountAuthority != null)
            {
                accountAuthorityParameter = new ObjectParameter("AccountAuthority", accountAuthority);
            }
            else
            {
                accountAuthorityParameter = new ObjectParameter("AccountAuthority", typeof(global::System.String));
            }
    
            ObjectParameter accountTypeParameter;
            if (accountType.HasValue)
            {
                accountTypeParameter = new ObjectParameter("AccountType", accountType);
            }
            else
            {
                accountTypeParameter = new ObjectParameter("AccountType", typeof(global::System.Byte));
            }
    
            ObjectParameter emailAddressParameter;
            if (emailAddress != null)
            {
                emailAddressParameter = new ObjectParameter("EmailAddress", emailAddress);
            }
            else
            {
                emailAddressParameter = new ObjectParameter("EmailAddress", typeof(global::System.String));
            }
    
            ObjectParameter displayNameParameter;
            if (displayName != null)
            {
                displayNameParameter = new ObjectParameter("DisplayName", displayName);
            }
            else
            {
                displayNameParameter = new ObjectParameter("DisplayName", typeof(global::System.String));
            }
    
            ObjectParameter lastLoginParameter;
            if (lastLogin.HasValue)
            {
                lastLoginParameter = new ObjectParameter("LastLogin", lastLogin);
            }
            else
            {
                lastLoginParameter = new ObjectParameter("LastLogin", typeof(global::System.DateTime));
            }
    
            return base.ExecuteFunction("SaveAccount", identityId, accountNameParameter, accountIdParameter, accountAuthorityParameter, accountTypeParameter, emailAddressParameter, displayNameParameter, lastLoginParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<GroupPermissionView> GetGroupPermission(Nullable<global::System.Int32> tokenId, Nullable<global::System.Int32> userCategory, Nullable<global::System.Guid> groupId)
        {
            ObjectParameter tokenIdParameter;
            if (tokenId.HasValue)
            {
                tokenIdParameter = new ObjectParameter("TokenId", tokenId);
            }
            else
            {
                tokenIdParameter = new ObjectParameter("TokenId", typeof(global::System.Int32));
            }
    
            ObjectParameter userCategoryParameter;
            if (userCategory.HasValue)
            {
                userCategoryParameter = new ObjectParameter("UserCategory", userCategory);
            }
            else
            {
                userCategoryParameter = new ObjectParameter("UserCategory", typeof(global::System.Int32));
            }
    
            ObjectParameter groupIdParameter;
            if (groupId.HasValue)
            {
                groupIdParameter = new ObjectParameter("GroupId", groupId);
            }
            else
            {
                groupIdParameter = new ObjectParameter("GroupId", typeof(global::System.Guid));
            }
    
            return base.ExecuteFunction<GroupPermissionView>("GetGroupPermission", tokenIdParameter, userCategoryParameter, groupIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<HostPermissionView> GetHostPermission(Nullable<global::System.Int32> tokenId, Nullable<global::System.Guid> hostId, Nullable<global::System.Int32> userCategory)
        {
            ObjectParameter tokenIdParameter;
            if (tokenId.HasValue)
            {
                tokenIdParameter = new ObjectParameter("TokenId", tokenId);
            }
            else
            {
                tokenIdParameter = new ObjectParameter("TokenId", typeof(global::System.Int32));
            }
    
            ObjectParameter hostIdParameter;
            if (hostId.HasValue)
            {
                hostIdParameter = new ObjectParameter("HostId", hostId);
            }
            else
            {
                hostIdParameter = new ObjectParameter("HostId", typeof(global::System.Guid));
            }
    
            ObjectParameter userCategoryParameter;
            if (userCategory.HasValue)
            {
                userCategoryParameter = new ObjectParameter("UserCategory", userCategory);
            }
            else
            {
                userCategoryParameter = new ObjectParameter("UserCategory", typeof(global::System.Int32));
            }
    
            return base.ExecuteFunction<HostPermissionView>("GetHostPermission", tokenIdParameter, hostIdParameter, userCategoryParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public int RemoveSecurity(Nullable<global::System.Int32> identityId, Nullable<global::System.Byte> rightTypeId, Nullable<global::System.Guid> contextId)
        {
            ObjectParameter identityIdParameter;
            if (identityId.HasValue)
            {
                identityIdParameter = new ObjectParameter("IdentityId", identityId);
            }
            else
            {
                identityIdParameter = new ObjectParameter("IdentityId", typeof(global::System.Int32));
            }
    
            ObjectParameter rightTypeIdParameter;
            if (rightTypeId.HasValue)
            {
                rightTypeIdParameter = new ObjectParameter("RightTypeId", rightTypeId);
            }
            else
            {
                rightTypeIdParameter = new ObjectParameter("RightTypeId", typeof(global::System.Byte));
            }
    
            ObjectParameter contextIdParameter;
            if (contextId.HasValue)
            {
                contextIdParameter = new ObjectParameter("ContextId", contextId);
            }
            else
            {
                contextIdParameter = new ObjectParameter("ContextId", typeof(global::System.Guid));
            }
    
            return base.ExecuteFunction("RemoveSecurity", identityIdParameter, rightTypeIdParameter, contextIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public int TranslateTokenSid(global::System.String tokenSidList, ObjectParameter tokenId)
        {
            ObjectParameter tokenSidListParameter;
            if (tokenSidList != null)
            {
                tokenSidListParameter = new ObjectParameter("TokenSidList", tokenSidList);
            }
            else
            {
                tokenSidListParameter = new ObjectParameter("TokenSidList", typeof(global::System.String));
            }
    
            return base.ExecuteFunction("TranslateTokenSid", tokenSidListParameter, tokenId);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<LoginGatewayView> GetLoginGateway()
        {
            return base.ExecuteFunction<LoginGatewayView>("GetLoginGateway");
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<HostMembershipView> GetHostMembership(Nullable<global::System.Guid> hostId)
        {
            ObjectParameter hostIdParameter;
            if (hostId.HasValue)
            {
                hostIdParameter = new ObjectParameter("HostId", hostId);
            }
            else
            {
                hostIdParameter = new ObjectParameter("HostId", typeof(global::System.Guid));
            }
    
            return base.ExecuteFunction<HostMembershipView>("GetHostMembership", hostIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public int ConvertGroupInheritenceAce(Nullable<global::System.Guid> groupId, Nullable<global::System.Byte> rightTypeId)
        {
            ObjectParameter groupIdParameter;
            if (groupId.HasValue)
            {
                groupIdParameter = new ObjectParameter("GroupId", groupId);
            }
            else
            {
                groupIdParameter = new ObjectParameter("GroupId", typeof(global::System.Guid));
            }
    
            ObjectParameter rightTypeIdParameter;
            if (rightTypeId.HasValue)
            {
                rightTypeIdParameter = new ObjectParameter("RightTypeId", rightTypeId);
            }
            else
            {
                rightTypeIdParameter = new ObjectParameter("RightTypeId", typeof(global::System.Byte));
            }
    
            return base.ExecuteFunction("ConvertGroupInheritenceAce", groupIdParameter, rightTypeIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public int ConvertHostInheritenceAce(Nullable<global::System.Guid> hostId, Nullable<global::System.Byte> rightTypeId)
        {
            ObjectParameter hostIdParameter;
            if (hostId.HasValue)
            {
                hostIdParameter = new ObjectParameter("HostId", hostId);
            }
            else
            {
                hostIdParameter = new ObjectParameter("HostId", typeof(global::System.Guid));
            }
    
            ObjectParameter rightTypeIdParameter;
            if (rightTypeId.HasValue)
            {
                rightTypeIdParameter = new ObjectParameter("RightTypeId", rightTypeId);
            }
            else
            {
                rightTypeIdParameter = new ObjectParameter("RightTypeId", typeof(global::System.Byte));
            }
    
            return base.ExecuteFunction("ConvertHostInheritenceAce", hostIdParameter, rightTypeIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public int SetHostInheritanceFlag(Nullable<global::System.Guid> workstationId, Nullable<global::System.Boolean> inheritPermissions)
        {
            ObjectParameter workstationIdParameter;
            if (workstationId.HasValue)
            {
                workstationIdParameter = new ObjectParameter("WorkstationId", workstationId);
            }
            else
            {
                workstationIdParameter = new ObjectParameter("WorkstationId", typeof(global::System.Guid));
            }
    
            ObjectParameter inheritPermissionsParameter;
            if (inheritPermissions.HasValue)
            {
                inheritPermissionsParameter = new ObjectParameter("InheritPermissions", inheritPermissions);
            }
            else
            {
                inheritPermissionsParameter = new ObjectParameter("InheritPermissions", typeof(global::System.Boolean));
            }
    
            return base.ExecuteFunction("SetHostInheritanceFlag", workstationIdParameter, inheritPermissionsParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public int SetGroupInheritanceFlag(Nullable<global::System.Guid> groupId, Nullable<global::System.Boolean> inheritPermissions)
        {
            ObjectParameter groupIdParameter;
            if (groupId.HasValue)
            {
                groupIdParameter = new ObjectParameter("GroupId", groupId);
            }
            else
            {
                groupIdParameter = new ObjectParameter("GroupId", typeof(global::System.Guid));
            }
    
            ObjectParameter inheritPermissionsParameter;
            if (inheritPermissions.HasValue)
            {
                inheritPermissionsParameter = new ObjectParameter("InheritPermissions", inheritPermissions);
            }
            else
            {
                inheritPermissionsParameter = new ObjectParameter("InheritPermissions", typeof(global::System.Boolean));
            }
    
            return base.ExecuteFunction("SetGroupInheritanceFlag", groupIdParameter, inheritPermissionsParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<GroupView> GetGroup(Nullable<global::System.Int32> tokenId, Nullable<global::System.Int32> userCategory, Nullable<global::System.Guid> groupId, Nullable<global::System.Guid> parentGroupId, global::System.String groupName, Nullable<global::System.Int64> groupType, Nullable<global::System.Int32> pageNumber, Nullable<global::System.Int32> rowsPerPage)
        {
            ObjectParameter tokenIdParameter;
            if (tokenId.HasValue)
            {
                tokenIdParameter = new ObjectParameter("TokenId", tokenId);
            }
            else
            {
                tokenIdParameter = new ObjectParameter("TokenId", typeof(global::System.Int32));
            }
    
            ObjectParameter userCategoryParameter;
            if (userCategory.HasValue)
            {
                userCategoryParameter = new ObjectParameter("UserCategory", userCategory);
            }
            else
            {
                userCategoryParameter = new ObjectParameter("UserCategory", typeof(global::System.Int32));
            }
    
            ObjectParameter groupIdParameter;
            if (groupId.HasValue)
            {
                groupIdParameter = new ObjectParameter("GroupId", groupId);
            }
            else
            {
                groupIdParameter = new ObjectParameter("GroupId", typeof(global::System.Guid));
            }
    
            ObjectParameter parentGroupIdParameter;
            if (parentGroupId.HasValue)
            {
                parentGroupIdParameter = new ObjectParameter("ParentGroupId", parentGroupId);
            }
            else
            {
                parentGroupIdParameter = new ObjectParameter("ParentGroupId", typeof(global::System.Guid));
            }
    
            ObjectParameter groupNameParameter;
            if (groupName != null)
            {
                groupNameParameter = new ObjectParameter("GroupName", groupName);
            }
            else
            {
                groupNameParameter = new ObjectParameter("GroupName", typeof(global::System.String));
            }
    
            ObjectParameter groupTypeParameter;
            if (groupType.HasValue)
            {
                groupTypeParameter = new ObjectParameter("GroupType", groupType);
            }
            else
            {
                groupTypeParameter = new ObjectParameter("GroupType", typeof(global::System.Int64));
            }
    
            ObjectParameter pageNumberParameter;
            if (pageNumber.HasValue)
            {
                pageNumberParameter = new ObjectParameter("PageNumber", pageNumber);
            }
            else
            {
                pageNumberParameter = new ObjectParameter("PageNumber", typeof(global::System.Int32));
            }
    
            ObjectParameter rowsPerPageParameter;
            if (rowsPerPage.HasValue)
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", rowsPerPage);
            }
            else
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", typeof(global::System.Int32));
            }
    
            return base.ExecuteFunction<GroupView>("GetGroup", tokenIdParameter, userCategoryParameter, groupIdParameter, parentGroupIdParameter, groupNameParameter, groupTypeParameter, pageNumberParameter, rowsPerPageParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<GroupView> GetUserGroup(Nullable<global::System.Int32> tokenId)
        {
            ObjectParameter tokenIdParameter;
            if (tokenId.HasValue)
            {
                tokenIdParameter = new ObjectParameter("TokenId", tokenId);
            }
            else
            {
                tokenIdParameter = new ObjectParameter("TokenId", typeof(global::System.Int32));
            }
    
            return base.ExecuteFunction<GroupView>("GetUserGroup", tokenIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<UserSessionView> GetUserSessionById(Nullable<global::System.Guid> sessionId)
        {
            ObjectParameter sessionIdParameter;
            if (sessionId.HasValue)
            {
                sessionIdParameter = new ObjectParameter("SessionId", sessionId);
            }
            else
            {
                sessionIdParameter = new ObjectParameter("SessionId", typeof(global::System.Guid));
            }
    
            return base.ExecuteFunction<UserSessionView>("GetUserSessionById", sessionIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        /// <param name="identityId">An Object of type Int32</param>
        /// <param name="accountId">An Object of type String</param>
        /// <param name="accountName">An Object of type String</param>
        /// <param name="accountType">An Object of type Int32</param>
        public ObjectResult<PrxAccount> GetIdentity(Nullable<global::System.Int32> identityId, global::System.String accountId, global::System.String accountName, Nullable<global::System.Int32> accountType)
        {
            ObjectParameter identityIdParameter;
            if (identityId.HasValue)
            {
                identityIdParameter = new ObjectParameter("IdentityId", identityId);
            }
            else
            {
                identityIdParameter = new ObjectParameter("IdentityId", typeof(global::System.Int32));
            }
    
            ObjectParameter accountIdParameter;
            if (accountId != null)
            {
                accountIdParameter = new ObjectParameter("AccountId", accountId);
            }
            else
            {
                accountIdParameter = new ObjectParameter("AccountId", typeof(global::System.String));
            }
    
            ObjectParameter accountNameParameter;
            if (accountName != null)
            {
                accountNameParameter = new ObjectParameter("AccountName", accountName);
            }
            else
            {
                accountNameParameter = new ObjectParameter("AccountName", typeof(global::System.String));
            }
    
            ObjectParameter accountTypeParameter;
            if (accountType.HasValue)
            {
                accountTypeParameter = new ObjectParameter("AccountType", accountType);
            }
            else
            {
                accountTypeParameter = new ObjectParameter("AccountType", typeof(global::System.Int32));
            }
    
            return base.ExecuteFunction<PrxAccount>("GetIdentity", identityIdParameter, accountIdParameter, accountNameParameter, accountTypeParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<PrxAccount> GetIdentity(Nullable<global::System.Int32> identityId, global::System.String accountId, global::System.String accountName, Nullable<global::System.Int32> accountType, MergeOption mergeOption)
        {
            ObjectParameter identityIdParameter;
            if (identityId.HasValue)
            {
                identityIdParameter = new ObjectParameter("IdentityId", identityId);
            }
            else
            {
                identityIdParameter = new ObjectParameter("IdentityId", typeof(global::System.Int32));
            }
    
            ObjectParameter accountIdParameter;
            if (accountId != null)
            {
                accountIdParameter = new ObjectParameter("AccountId", accountId);
            }
            else
            {
                accountIdParameter = new ObjectParameter("AccountId", typeof(global::System.String));
            }
    
            ObjectParameter accountNameParameter;
            if (accountName != null)
            {
                accountNameParameter = new ObjectParameter("AccountName", accountName);
            }
            else
            {
                accountNameParameter = new ObjectParameter("AccountName", typeof(global::System.String));
            }
    
            ObjectParameter accountTypeParameter;
            if (accountType.HasValue)
            {
                accountTypeParameter = new ObjectParameter("AccountType", accountType);
            }
            else
            {
                accountTypeParameter = new ObjectParameter("AccountType", typeof(global::System.Int32));
            }
    
            return base.ExecuteFunction<PrxAccount>("GetIdentity", mergeOption, identityIdParameter, accountIdParameter, accountNameParameter, accountTypeParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<PrxComponent> GetComponent()
        {
            return base.ExecuteFunction<PrxComponent>("GetComponent");
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<PrxComponent> GetComponent(MergeOption mergeOption)
        {
            return base.ExecuteFunction<PrxComponent>("GetComponent", mergeOption);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public int CleanupAudit(Nullable<global::System.DateTime> auditTime)
        {
            ObjectParameter auditTimeParameter;
            if (auditTime.HasValue)
            {
                auditTimeParameter = new ObjectParameter("AuditTime", auditTime);
            }
            else
            {
                auditTimeParameter = new ObjectParameter("AuditTime", typeof(global::System.DateTime));
            }
    
            return base.ExecuteFunction("CleanupAudit", auditTimeParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<PrxHostByGroup> GetHost(Nullable<global::System.Int32> tokenId, Nullable<global::System.Int32> userCategory, Nullable<global::System.Guid> hostId, global::System.String hostKey, global::System.String stationName)
        {
            ObjectParameter tokenIdParameter;
            if (tokenId.HasValue)
            {
                tokenIdParameter = new ObjectParameter("TokenId", tokenId);
            }
            else
            {
                tokenIdParameter = new ObjectParameter("TokenId", typeof(global::System.Int32));
            }
    
            ObjectParameter userCategoryParameter;
            if (userCategory.HasValue)
            {
                userCategoryParameter = new ObjectParameter("UserCategory", userCategory);
            }
            else
            {
                userCategoryParameter = new ObjectParameter("UserCategory", typeof(global::System.Int32));
            }
    
            ObjectParameter hostIdParameter;
            if (hostId.HasValue)
            {
                hostIdParameter = new ObjectParameter("HostId", hostId);
            }
            else
            {
                hostIdParameter = new ObjectParameter("HostId", typeof(global::System.Guid));
            }
    
            ObjectParameter hostKeyParameter;
            if (hostKey != null)
            {
                hostKeyParameter = new ObjectParameter("HostKey", hostKey);
            }
            else
            {
                hostKeyParameter = new ObjectParameter("HostKey", typeof(global::System.String));
            }
    
            ObjectParameter stationNameParameter;
            if (stationName != null)
            {
                stationNameParameter = new ObjectParameter("StationName", stationName);
            }
            else
            {
                stationNameParameter = new ObjectParameter("StationName", typeof(global::System.String));
            }
    
            return base.ExecuteFunction<PrxHostByGroup>("GetHost", tokenIdParameter, userCategoryParameter, hostIdParameter, hostKeyParameter, stationNameParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<GatewaySettingResult> GetGatewaySetting(Nullable<global::System.Guid> gatewayId, global::System.String settingName)
        {
            ObjectParameter gatewayIdParameter;
            if (gatewayId.HasValue)
            {
                gatewayIdParameter = new ObjectParameter("GatewayId", gatewayId);
            }
            else
            {
                gatewayIdParameter = new ObjectParameter("GatewayId", typeof(global::System.Guid));
            }
    
            ObjectParameter settingNameParameter;
            if (settingName != null)
            {
                settingNameParameter = new ObjectParameter("SettingName", settingName);
            }
            else
            {
                settingNameParameter = new ObjectParameter("SettingName", typeof(global::System.String));
            }
    
            return base.ExecuteFunction<GatewaySettingResult>("GetGatewaySetting", gatewayIdParameter, settingNameParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<PIMSettingResult> GetPIMSetting(global::System.String settingName)
        {
            ObjectParameter settingNameParameter;
            if (settingName != null)
            {
                settingNameParameter = new ObjectParameter("SettingName", settingName);
            }
            else
            {
                settingNameParameter = new ObjectParameter("SettingName", typeof(global::System.String));
            }
    
            return base.ExecuteFunction<PIMSettingResult>("GetPIMSetting", settingNameParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<PrxConfiguration> GetNetworkConfiguration()
        {
            return base.ExecuteFunction<PrxConfiguration>("GetNetworkConfiguration");
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<PrxConfiguration> GetNetworkConfiguration(MergeOption mergeOption)
        {
            return base.ExecuteFunction<PrxConfiguration>("GetNetworkConfiguration", mergeOption);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<PrxConfiguration> GetHodConfiguration()
        {
            return base.ExecuteFunction<PrxConfiguration>("GetHodConfiguration");
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<PrxConfiguration> GetHodConfiguration(MergeOption mergeOption)
        {
            return base.ExecuteFunction<PrxConfiguration>("GetHodConfiguration", mergeOption);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<PrxConfiguration> GetAccessConfiguration()
        {
            return base.ExecuteFunction<PrxConfiguration>("GetAccessConfiguration");
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<PrxConfiguration> GetAccessConfiguration(MergeOption mergeOption)
        {
            return base.ExecuteFunction<PrxConfiguration>("GetAccessConfiguration", mergeOption);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<PrxConfiguration> GetRootUrlConfiguration()
        {
            return base.ExecuteFunction<PrxConfiguration>("GetRootUrlConfiguration");
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<PrxConfiguration> GetRootUrlConfiguration(MergeOption mergeOption)
        {
            return base.ExecuteFunction<PrxConfiguration>("GetRootUrlConfiguration", mergeOption);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<PrxConfiguration> GetWebConsoleConfiguration()
        {
            return base.ExecuteFunction<PrxConfiguration>("GetWebConsoleConfiguration");
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<PrxConfiguration> GetWebConsoleConfiguration(MergeOption mergeOption)
        {
            return base.ExecuteFunction<PrxConfiguration>("GetWebConsoleConfiguration", mergeOption);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<Nullable<global::System.Int32>> IsHodLicensed()
        {
            return base.ExecuteFunction<Nullable<global::System.Int32>>("IsHodLicensed");
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<Nullable<global::System.Int32>> IsModLicensed()
        {
            return base.ExecuteFunction<Nullable<global::System.Int32>>("IsModLicensed");
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        /// <param name="pageNumber">An Object of type Int32</param>
        /// <param name="rowsPerPage">An Object of type Int32</param>
        /// <param name="sortExpression">An Object of type String</param>
        /// <param name="subscriptionName">An Object of type String</param>
        public ObjectResult<HostedSubscriptionView> GetHostedSubscription(Nullable<global::System.Int32> pageNumber, Nullable<global::System.Int32> rowsPerPage, global::System.String sortExpression, global::System.String subscriptionName)
        {
            ObjectParameter pageNumberParameter;
            if (pageNumber.HasValue)
            {
                pageNumberParameter = new ObjectParameter("PageNumber", pageNumber);
            }
            else
            {
                pageNumberParameter = new ObjectParameter("PageNumber", typeof(global::System.Int32));
            }
    
            ObjectParameter rowsPerPageParameter;
            if (rowsPerPage.HasValue)
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", rowsPerPage);
            }
            else
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", typeof(global::System.Int32));
            }
    
            ObjectParameter sortExpressionParameter;
            if (sortExpression != null)
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", sortExpression);
            }
            else
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", typeof(global::System.String));
            }
    
            ObjectParameter subscriptionNameParameter;
            if (subscriptionName != null)
            {
                subscriptionNameParameter = new ObjectParameter("SubscriptionName", subscriptionName);
            }
            else
            {
                subscriptionNameParameter = new ObjectParameter("SubscriptionName", typeof(global::System.String));
            }
    
            return base.ExecuteFunction<HostedSubscriptionView>("GetHostedSubscription", pageNumberParameter, rowsPerPageParameter, sortExpressionParameter, subscriptionNameParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        /// <param name="subscriptionName">An Object of type String</param>
        public ObjectResult<HostedSubscriptionLogoView> GetHostedSubscriptionLogo(global::System.String subscriptionName)
        {
            ObjectParameter subscriptionNameParameter;
            if (subscriptionName != null)
            {
                subscriptionNameParameter = new ObjectParameter("SubscriptionName", subscriptionName);
            }
            else
            {
                subscriptionNameParameter = new ObjectParameter("SubscriptionName", typeof(global::System.String));
            }
    
            return base.ExecuteFunction<HostedSubscriptionLogoView>("GetHostedSubscriptionLogo", subscriptionNameParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<global::System.String> GetOperatingMode()
        {
            return base.ExecuteFunction<global::System.String>("GetOperatingMode");
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        /// <param name="subscriptionName">An Object of type String</param>
        /// <param name="concurrentUserLimit">An Object of type Int32</param>
        /// <param name="managedHostLimit">An Object of type Int32</param>
        public ObjectResult<Nullable<global::System.Int32>> SetHostedSubscription(global::System.String subscriptionName, Nullable<global::System.Int32> concurrentUserLimit, Nullable<global::System.Int32> managedHostLimit)
        {
            ObjectParameter subscriptionNameParameter;
            if (subscriptionName != null)
            {
                subscriptionNameParameter = new ObjectParameter("SubscriptionName", subscriptionName);
            }
            else
            {
                subscriptionNameParameter = new ObjectParameter("SubscriptionName", typeof(global::System.String));
            }
    
            ObjectParameter concurrentUserLimitParameter;
            if (concurrentUserLimit.HasValue)
            {
                concurrentUserLimitParameter = new ObjectParameter("ConcurrentUserLimit", concurrentUserLimit);
            }
            else
            {
                concurrentUserLimitParameter = new ObjectParameter("ConcurrentUserLimit", typeof(global::System.Int32));
            }
    
            ObjectParameter managedHostLimitParameter;
            if (managedHostLimit.HasValue)
            {
                managedHostLimitParameter = new ObjectParameter("ManagedHostLimit", managedHostLimit);
            }
            else
            {
                managedHostLimitParameter = new ObjectParameter("ManagedHostLimit", typeof(global::System.Int32));
            }
    
            return base.ExecuteFunction<Nullable<global::System.Int32>>("SetHostedSubscription", subscriptionNameParameter, concurrentUserLimitParameter, managedHostLimitParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        /// <param name="subscriptionName">An Object of type String</param>
        /// <param name="logo">An Object of type Byte[]</param>
        public ObjectResult<Nullable<global::System.Int32>> SetHostedSubscriptionLogo(global::System.String subscriptionName, global::System.Byte[] logo)
        {
            ObjectParameter subscriptionNameParameter;
            if (subscriptionName != null)
            {
                subscriptionNameParameter = new ObjectParameter("SubscriptionName", subscriptionName);
            }
            else
            {
                subscriptionNameParameter = new ObjectParameter("SubscriptionName", typeof(global::System.String));
            }
    
            ObjectParameter logoParameter;
            if (logo != null)
            {
                logoParameter = new ObjectParameter("Logo", logo);
            }
            else
            {
                logoParameter = new ObjectParameter("Logo", typeof(global::System.Byte[]));
            }
    
            return base.ExecuteFunction<Nullable<global::System.Int32>>("SetHostedSubscriptionLogo", subscriptionNameParameter, logoParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        /// <param name="clientId">An Object of type Guid</param>
        public ObjectResult<ActiveClientByIdView> GetActiveClientById(Nullable<global::System.Guid> clientId)
        {
            ObjectParameter clientIdParameter;
            if (clientId.HasValue)
            {
                clientIdParameter = new ObjectParameter("ClientId", clientId);
            }
            else
            {
                clientIdParameter = new ObjectParameter("ClientId", typeof(global::System.Guid));
            }
    
            return base.ExecuteFunction<ActiveClientByIdView>("GetActiveClientById", clientIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        /// <param name="hostId">An Object of type Guid</param>
        public ObjectResult<ActiveHostServiceView> GetActiveHostById(Nullable<global::System.Guid> hostId)
        {
            ObjectParameter hostIdParameter;
            if (hostId.HasValue)
            {
                hostIdParameter = new ObjectParameter("HostId", hostId);
            }
            else
            {
                hostIdParameter = new ObjectParameter("HostId", typeof(global::System.Guid));
            }
    
            return base.ExecuteFunction<ActiveHostServiceView>("GetActiveHostById", hostIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        /// <param name="hostId">An Object of type Guid</param>
        public ObjectResult<PrxActiveHostConnection> GetActiveHostConnectionById(Nullable<global::System.Guid> hostId, Nullable<global::System.Boolean> isControlConnection)
        {
            ObjectParameter hostIdParameter;
            if (hostId.HasValue)
            {
                hostIdParameter = new ObjectParameter("HostId", hostId);
            }
            else
            {
                hostIdParameter = new ObjectParameter("HostId", typeof(global::System.Guid));
            }
    
            ObjectParameter isControlConnectionParameter;
            if (isControlConnection.HasValue)
            {
                isControlConnectionParameter = new ObjectParameter("IsControlConnection", isControlConnection);
            }
            else
            {
                isControlConnectionParameter = new ObjectParameter("IsControlConnection", typeof(global::System.Boolean));
            }
    
            return base.ExecuteFunction<PrxActiveHostConnection>("GetActiveHostConnectionById", hostIdParameter, isControlConnectionParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<PrxActiveHostConnection> GetActiveHostConnectionById(Nullable<global::System.Guid> hostId, Nullable<global::System.Boolean> isControlConnection, MergeOption mergeOption)
        {
            ObjectParameter hostIdParameter;
            if (hostId.HasValue)
            {
                hostIdParameter = new ObjectParameter("HostId", hostId);
            }
            else
            {
                hostIdParameter = new ObjectParameter("HostId", typeof(global::System.Guid));
            }
    
            ObjectParameter isControlConnectionParameter;
            if (isControlConnection.HasValue)
            {
                isControlConnectionParameter = new ObjectParameter("IsControlConnection", isControlConnection);
            }
            else
            {
                isControlConnectionParameter = new ObjectParameter("IsControlConnection", typeof(global::System.Boolean));
            }
    
            return base.ExecuteFunction<PrxActiveHostConnection>("GetActiveHostConnectionById", mergeOption, hostIdParameter, isControlConnectionParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        /// <param name="masterId">An Object of type Guid</param>
        public ObjectResult<ActiveMasterByIdView> GetActiveMasterById(Nullable<global::System.Guid> masterId)
        {
            ObjectParameter masterIdParameter;
            if (masterId.HasValue)
            {
                masterIdParameter = new ObjectParameter("MasterId", masterId);
            }
            else
            {
                masterIdParameter = new ObjectParameter("MasterId", typeof(global::System.Guid));
            }
    
            return base.ExecuteFunction<ActiveMasterByIdView>("GetActiveMasterById", masterIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        /// <param name="recordingId">An Object of type Guid</param>
        public ObjectResult<ActiveRecordingByIdView> GetActiveRecordingById(Nullable<global::System.Guid> recordingId)
        {
            ObjectParameter recordingIdParameter;
            if (recordingId.HasValue)
            {
                recordingIdParameter = new ObjectParameter("RecordingId", recordingId);
            }
            else
            {
                recordingIdParameter = new ObjectParameter("RecordingId", typeof(global::System.Guid));
            }
    
            return base.ExecuteFunction<ActiveRecordingByIdView>("GetActiveRecordingById", recordingIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        /// <param name="concurrentId">An Object of type Guid</param>
        public ObjectResult<ConcurrentUserByIdView> GetConcurrentUserById(Nullable<global::System.Guid> concurrentId)
        {
            ObjectParameter concurrentIdParameter;
            if (concurrentId.HasValue)
            {
                concurrentIdParameter = new ObjectParameter("ConcurrentId", concurrentId);
            }
            else
            {
                concurrentIdParameter = new ObjectParameter("ConcurrentId", typeof(global::System.Guid));
            }
    
            return base.ExecuteFunction<ConcurrentUserByIdView>("GetConcurrentUserById", concurrentIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<Nullable<global::System.Int32>> DeleteTriggerParam(Nullable<global::System.Guid> ruleId, global::System.String paramType, global::System.String paramName)
        {
            ObjectParameter ruleIdParameter;
            if (ruleId.HasValue)
            {
                ruleIdParameter = new ObjectParameter("RuleId", ruleId);
            }
            else
            {
                ruleIdParameter = new ObjectParameter("RuleId", typeof(global::System.Guid));
            }
    
            ObjectParameter paramTypeParameter;
            if (paramType != null)
            {
                paramTypeParameter = new ObjectParameter("ParamType", paramType);
            }
            else
            {
                paramTypeParameter = new ObjectParameter("ParamType", typeof(global::System.String));
            }
    
            ObjectParameter paramNameParameter;
            if (paramName != null)
            {
                paramNameParameter = new ObjectParameter("ParamName", paramName);
            }
            else
            {
                paramNameParameter = new ObjectParameter("ParamName", typeof(global::System.String));
            }
    
            return base.ExecuteFunction<Nullable<global::System.Int32>>("DeleteTriggerParam", ruleIdParameter, paramTypeParameter, paramNameParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<Nullable<global::System.Int32>> DeleteTriggerRule(Nullable<global::System.Guid> ruleId)
        {
            ObjectParameter ruleIdParameter;
            if (ruleId.HasValue)
            {
                ruleIdParameter = new ObjectParameter("RuleId", ruleId);
            }
            else
            {
                ruleIdParameter = new ObjectParameter("RuleId", typeof(global::System.Guid));
            }
    
            return base.ExecuteFunction<Nullable<global::System.Int32>>("DeleteTriggerRule", ruleIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        /// <param name="ruleId">An Object of type Guid</param>
        public ObjectResult<PrxTriggerParam> GetTriggerAction(Nullable<global::System.Guid> ruleId)
        {
            ObjectParameter ruleIdParameter;
            if (ruleId.HasValue)
            {
                ruleIdParameter = new ObjectParameter("RuleId", ruleId);
            }
            else
            {
                ruleIdParameter = new ObjectParameter("RuleId", typeof(global::System.Guid));
            }
    
            return base.ExecuteFunction<PrxTriggerParam>("GetTriggerAction", ruleIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        /// <param name="ruleId">An Object of type Guid</param>
        public ObjectResult<PrxTriggerParam> GetTriggerParam(Nullable<global::System.Guid> ruleId)
        {
            ObjectParameter ruleIdParameter;
            if (ruleId.HasValue)
            {
                ruleIdParameter = new ObjectParameter("RuleId", ruleId);
            }
            else
            {
                ruleIdParameter = new ObjectParameter("RuleId", typeof(global::System.Guid));
            }
    
            return base.ExecuteFunction<PrxTriggerParam>("GetTriggerParam", ruleIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        /// <param name="ruleId">An Object of type Guid</param>
        public ObjectResult<PrxTriggerParam> GetTriggerParamEx(Nullable<global::System.Guid> ruleId)
        {
            ObjectParameter ruleIdParameter;
            if (ruleId.HasValue)
            {
                ruleIdParameter = new ObjectParameter("RuleId", ruleId);
            }
            else
            {
                ruleIdParameter = new ObjectParameter("RuleId", typeof(global::System.Guid));
            }
    
            return base.ExecuteFunction<PrxTriggerParam>("GetTriggerParamEx", ruleIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<PrxTriggerRuleView> GetTriggerRule(Nullable<global::System.Int32> pageNumber, Nullable<global::System.Int32> rowsPerPage, global::System.String sortExpression, Nullable<global::System.Guid> ruleId, Nullable<global::System.Boolean> isEnabled, Nullable<global::System.Int32> gatewayCollection, Nullable<global::System.Int32> eventFlags, global::System.String actionName)
        {
            ObjectParameter pageNumberParameter;
            if (pageNumber.HasValue)
            {
                pageNumberParameter = new ObjectParameter("PageNumber", pageNumber);
            }
            else
            {
                pageNumberParameter = new ObjectParameter("PageNumber", typeof(global::System.Int32));
            }
    
            ObjectParameter rowsPerPageParameter;
            if (rowsPerPage.HasValue)
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", rowsPerPage);
            }
            else
            {
                rowsPerPageParameter = new ObjectParameter("RowsPerPage", typeof(global::System.Int32));
            }
    
            ObjectParameter sortExpressionParameter;
            if (sortExpression != null)
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", sortExpression);
            }
            else
            {
                sortExpressionParameter = new ObjectParameter("SortExpression", typeof(global::System.String));
            }
    
            ObjectParameter ruleIdParameter;
            if (ruleId.HasValue)
            {
                ruleIdParameter = new ObjectParameter("RuleId", ruleId);
            }
            else
            {
                ruleIdParameter = new ObjectParameter("RuleId", typeof(global::System.Guid));
            }
    
            ObjectParameter isEnabledParameter;
            if (isEnabled.HasValue)
            {
                isEnabledParameter = new ObjectParameter("IsEnabled", isEnabled);
            }
            else
            {
                isEnabledParameter = new ObjectParameter("IsEnabled", typeof(global::System.Boolean));
            }
    
            ObjectParameter gatewayCollectionParameter;
            if (gatewayCollection.HasValue)
            {
                gatewayCollectionParameter = new ObjectParameter("GatewayCollection", gatewayCollection);
            }
            else
            {
                gatewayCollectionParameter = new ObjectParameter("GatewayCollection", typeof(global::System.Int32));
            }
    
            ObjectParameter eventFlagsParameter;
            if (eventFlags.HasValue)
            {
                eventFlagsParameter = new ObjectParameter("EventFlags", eventFlags);
            }
            else
            {
                eventFlagsParameter = new ObjectParameter("EventFlags", typeof(global::System.Int32));
            }
    
            ObjectParameter actionNameParameter;
            if (actionName != null)
            {
                actionNameParameter = new ObjectParameter("ActionName", actionName);
            }
            else
            {
                actionNameParameter = new ObjectParameter("ActionName", typeof(global::System.String));
            }
    
            return base.ExecuteFunction<PrxTriggerRuleView>("GetTriggerRule", pageNumberParameter, rowsPerPageParameter, sortExpressionParameter, ruleIdParameter, isEnabledParameter, gatewayCollectionParameter, eventFlagsParameter, actionNameParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<Nullable<global::System.Int32>> InsertTriggerParam(Nullable<global::System.Guid> ruleId, global::System.String paramType, global::System.String paramName, global::System.String paramValue)
        {
            ObjectParameter ruleIdParameter;
            if (ruleId.HasValue)
            {
                ruleIdParameter = new ObjectParameter("RuleId", ruleId);
            }
            else
            {
                ruleIdParameter = new ObjectParameter("RuleId", typeof(global::System.Guid));
            }
    
            ObjectParameter paramTypeParameter;
            if (paramType != null)
            {
                paramTypeParameter = new ObjectParameter("ParamType", paramType);
            }
            else
            {
                paramTypeParameter = new ObjectParameter("ParamType", typeof(global::System.String));
            }
    
            ObjectParameter paramNameParameter;
            if (paramName != null)
            {
                paramNameParameter = new ObjectParameter("ParamName", paramName);
            }
            else
            {
                paramNameParameter = new ObjectParameter("ParamName", typeof(global::System.String));
            }
    
            ObjectParameter paramValueParameter;
            if (paramValue != null)
            {
                paramValueParameter = new ObjectParameter("ParamValue", paramValue);
            }
            else
            {
                paramValueParameter = new ObjectParameter("ParamValue", typeof(global::System.String));
            }
    
            return base.ExecuteFunction<Nullable<global::System.Int32>>("InsertTriggerParam", ruleIdParameter, paramTypeParameter, paramNameParameter, paramValueParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<Nullable<global::System.Int32>> InsertTriggerRule(Nullable<global::System.Guid> ruleId, Nullable<global::System.Boolean> isEnabled, Nullable<global::System.Int32> gatewayCollection, Nullable<global::System.Int32> eventFlags, global::System.String actionName)
        {
            ObjectParameter ruleIdParameter;
            if (ruleId.HasValue)
            {
                ruleIdParameter = new ObjectParameter("RuleId", ruleId);
            }
            else
            {
                ruleIdParameter = new ObjectParameter("RuleId", typeof(global::System.Guid));
            }
    
            ObjectParameter isEnabledParameter;
            if (isEnabled.HasValue)
            {
                isEnabledParameter = new ObjectParameter("IsEnabled", isEnabled);
            }
            else
            {
                isEnabledParameter = new ObjectParameter("IsEnabled", typeof(global::System.Boolean));
            }
    
            ObjectParameter gatewayCollectionParameter;
            if (gatewayCollection.HasValue)
            {
                gatewayCollectionParameter = new ObjectParameter("GatewayCollection", gatewayCollection);
            }
            else
            {
                gatewayCollectionParameter = new ObjectParameter("GatewayCollection", typeof(global::System.Int32));
            }
    
            ObjectParameter eventFlagsParameter;
            if (eventFlags.HasValue)
            {
                eventFlagsParameter = new ObjectParameter("EventFlags", eventFlags);
            }
            else
            {
                eventFlagsParameter = new ObjectParameter("EventFlags", typeof(global::System.Int32));
            }
    
            ObjectParameter actionNameParameter;
            if (actionName != null)
            {
                actionNameParameter = new ObjectParameter("ActionName", actionName);
            }
            else
            {
                actionNameParameter = new ObjectParameter("ActionName", typeof(global::System.String));
            }
    
            return base.ExecuteFunction<Nullable<global::System.Int32>>("InsertTriggerRule", ruleIdParameter, isEnabledParameter, gatewayCollectionParameter, eventFlagsParameter, actionNameParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<Nullable<global::System.Int32>> UpdateTriggerParam(Nullable<global::System.Guid> ruleId, global::System.String paramType, global::System.String paramName, global::System.String paramValue)
        {
            ObjectParameter ruleIdParameter;
            if (ruleId.HasValue)
            {
                ruleIdParameter = new ObjectParameter("RuleId", ruleId);
            }
            else
            {
                ruleIdParameter = new ObjectParameter("RuleId", typeof(global::System.Guid));
            }
    
            ObjectParameter paramTypeParameter;
            if (paramType != null)
            {
                paramTypeParameter = new ObjectParameter("ParamType", paramType);
            }
            else
            {
                paramTypeParameter = new ObjectParameter("ParamType", typeof(global::System.String));
            }
    
            ObjectParameter paramNameParameter;
            if (paramName != null)
            {
                paramNameParameter = new ObjectParameter("ParamName", paramName);
            }
            else
            {
                paramNameParameter = new ObjectParameter("ParamName", typeof(global::System.String));
            }
    
            ObjectParameter paramValueParameter;
            if (paramValue != null)
            {
                paramValueParameter = new ObjectParameter("ParamValue", paramValue);
            }
            else
            {
                paramValueParameter = new ObjectParameter("ParamValue", typeof(global::System.String));
            }
    
            return base.ExecuteFunction<Nullable<global::System.Int32>>("UpdateTriggerParam", ruleIdParameter, paramTypeParameter, paramNameParameter, paramValueParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<Nullable<global::System.Int32>> UpdateTriggerRule(Nullable<global::System.Guid> ruleId, Nullable<global::System.Boolean> isEnabled, Nullable<global::System.Int32> gatewayCollection, Nullable<global::System.Int32> eventFlags, global::System.String actionName)
        {
            ObjectParameter ruleIdParameter;
            if (ruleId.HasValue)
            {
                ruleIdParameter = new ObjectParameter("RuleId", ruleId);
            }
            else
            {
                ruleIdParameter = new ObjectParameter("RuleId", typeof(global::System.Guid));
            }
    
            ObjectParameter isEnabledParameter;
            if (isEnabled.HasValue)
            {
                isEnabledParameter = new ObjectParameter("IsEnabled", isEnabled);
            }
            else
            {
                isEnabledParameter = new ObjectParameter("IsEnabled", typeof(global::System.Boolean));
            }
    
            ObjectParameter gatewayCollectionParameter;
            if (gatewayCollection.HasValue)
            {
                gatewayCollectionParameter = new ObjectParameter("GatewayCollection", gatewayCollection);
            }
            else
            {
                gatewayCollectionParameter = new ObjectParameter("GatewayCollection", typeof(global::System.Int32));
            }
    
            ObjectParameter eventFlagsParameter;
            if (eventFlags.HasValue)
            {
                eventFlagsParameter = new ObjectParameter("EventFlags", eventFlags);
            }
            else
            {
                eventFlagsParameter = new ObjectParameter("EventFlags", typeof(global::System.Int32));
            }
    
            ObjectParameter actionNameParameter;
            if (actionName != null)
            {
                actionNameParameter = new ObjectParameter("ActionName", actionName);
            }
            else
            {
                actionNameParameter = new ObjectParameter("ActionName", typeof(global::System.String));
            }
    
            return base.ExecuteFunction<Nullable<global::System.Int32>>("UpdateTriggerRule", ruleIdParameter, isEnabledParameter, gatewayCollectionParameter, eventFlagsParameter, actionNameParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<Nullable<global::System.Int32>> SetGatewaySetting(Nullable<global::System.Guid> gatewayId, global::System.String settingName, global::System.String settingValue)
        {
            ObjectParameter gatewayIdParameter;
            if (gatewayId.HasValue)
            {
                gatewayIdParameter = new ObjectParameter("GatewayId", gatewayId);
            }
            else
            {
                gatewayIdParameter = new ObjectParameter("GatewayId", typeof(global::System.Guid));
            }
    
            ObjectParameter settingNameParameter;
            if (settingName != null)
            {
                settingNameParameter = new ObjectParameter("SettingName", settingName);
            }
            else
            {
                settingNameParameter = new ObjectParameter("SettingName", typeof(global::System.String));
            }
    
            ObjectParameter settingValueParameter;
            if (settingValue != null)
            {
                settingValueParameter = new ObjectParameter("SettingValue", settingValue);
            }
            else
            {
                settingValueParameter = new ObjectParameter("SettingValue", typeof(global::System.String));
            }
    
            return base.ExecuteFunction<Nullable<global::System.Int32>>("SetGatewaySetting", gatewayIdParameter, settingNameParameter, settingValueParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        /// <param name="ruleId">An Object of type Guid</param>
        public ObjectResult<PrxTriggerRule> GetTriggerRuleById(Nullable<global::System.Guid> ruleId)
        {
            ObjectParameter ruleIdParameter;
            if (ruleId.HasValue)
            {
                ruleIdParameter = new ObjectParameter("RuleId", ruleId);
            }
            else
            {
                ruleIdParameter = new ObjectParameter("RuleId", typeof(global::System.Guid));
            }
    
            return base.ExecuteFunction<PrxTriggerRule>("GetTriggerRuleById", ruleIdParameter);
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<PrxTriggerRule> GetTriggerRuleById(Nullable<global::System.Guid> ruleId, MergeOption mergeOption)
        {
            ObjectParameter ruleIdParameter;
            if (ruleId.HasValue)
            {
                ruleIdParameter = new ObjectParameter("RuleId", ruleId);
            }
            else
            {
                ruleIdParameter = new ObjectParameter("RuleId", typeof(global::System.Guid));
            }
    
            return base.ExecuteFunction<PrxTriggerRule>("GetTriggerRuleById", mergeOption, ruleIdParameter);
        }

        #endregion
    }

    #endregion
}
