// Stand-in for the gateway service behind ProxyGW (a server that commands other machines, not
// rebuilt): a gateway kept in memory (settings with their defaults, rights tables, poll schedules,
// grouping rules, recordings started and stopped, and live lists of viewers and hosts that stay empty
// as none connects to it) on the farm database its program's configuration names. There are its
// groups and their members, through the database's functions, the hosts recorded (PrxWorkstation),
// the running recordings (PrxActiveRecording), the recorded sessions and the accounts: an account
// signs in when the farm database knows it (its token from its SID), else access is denied. Events
// come on a pool thread, as the service's do.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Threading;
using Npgsql;

namespace ProxySDKv10
{
    public partial class ProxyGWClass : ProxyGW
    {
        internal const string AllHostsGroupId = "5C11BD82-CFAA-11DE-847B-005056C00008";
        private const int E_ACCESSDENIED = unchecked((int)0x80070005), E_INVALIDARG = unchecked((int)0x80070057);

        private readonly HashSet<GatewayCollection> m_Notify = new HashSet<GatewayCollection>();
        private readonly List<ActiveRecording> m_Recordings = new List<ActiveRecording>();
        private readonly Dictionary<int, string> m_AppTags = new Dictionary<int, string>();
        private static readonly Guid s_GatewayId = Guid.NewGuid();
        private GatewaySettings m_Settings;
        private SignedInUser m_User;
        private Station m_Station;

        public ProxyGWClass()
        {
            m_Settings = new GatewaySettings(this);
        }

        public event _ProxyGWEvents_onConnectSucceededEventHandler onConnectSucceeded;
        public event _ProxyGWEvents_onConnectFailedEventHandler onConnectFailed;
        public event _ProxyGWEvents_onConnectProgressEventHandler onConnectProgress;
        public event _ProxyGWEvents_onDisconnectEventHandler onDisconnect;
        public event _ProxyGWEvents_onGroupDataChangedEventHandler onGroupDataChanged;
        public event _ProxyGWEvents_onRecordingDataChangedEventHandler onRecordingDataChanged;
        public event _ProxyGWEvents_onSettingsDataChangedEventHandler onSettingsDataChanged;
        public event _ProxyGWEvents_onLicenseDataChangedEventHandler onLicenseDataChanged;
        public event _ProxyGWEvents_onGatewayReportDataChangedEventHandler onGatewayReportDataChanged;

        public IProxyGWSettings settings { get { return m_Settings; } }
        public IProxyCustomization customization { get; set; }
        public string appname { get; set; }
        public string this[int nIndex]
        {
            get { string tag; return m_AppTags.TryGetValue(nIndex, out tag) ? tag : string.Empty; }
            set { m_AppTags[nIndex] = value; }
        }
        public IProxyVersion Version { get; } = new Version();
        public IProxyStation currentStation { get { return m_Station; } }
        public int displayMessages { get; set; }
        public string networkDisplayName { get; set; }
        public IProxyGWActiveConcurrentUser currentAuthenticatedUser { get { return m_User; } }

        /// <summary>
        /// Signs in the account named networkDisplayName (the credentials are the web console's
        /// token, not checked here) and makes sure the all-hosts group exists.
        /// </summary>
        public void connectToGatewayByName(string bstrProtocol, string bstrStationSpecifier, string bstrCredentials, IProxyCertError pCertError)
        {
            Events.Raise(() =>
            {
                onConnectProgress?.Invoke(0);
                try
                {
                    object[] account = FarmDb.Query("SELECT a.IdentityId, a.AccountId, a.AccountName, a.AccountAuthority, coalesce(a.Category, -1)::integer, "
                        + "TranslateTokenSid(a.AccountId, NULL) FROM PrxAccount a WHERE lower(a.AccountName) = lower(@p0) AND a.IsEnabled "
                        + "ORDER BY a.IdentityId LIMIT 1", networkDisplayName ?? string.Empty).FirstOrDefault();
                    if (account == null)
                    {
                        throw new COMException("The account is not known to the gateway.", E_ACCESSDENIED);
                    }
                    FarmDb.Query("SELECT UpdateGroup(@p0, NULL, 'All Hosts', '', 0, true) WHERE NOT EXISTS (SELECT 1 FROM PrxGroup WHERE GroupId = @p0)",
                        Guid.Parse(AllHostsGroupId));
                    string authority = (string)account[3];
                    m_User = new SignedInUser
                    {
                        identityID = account[0].ToString(),
                        accountID = (string)account[1],
                        authenticated = authority.Length == 0 ? (string)account[2] : authority + "\\" + account[2],
                        userCategory = (UserCategoryEnum)(int)account[4],
                        tokenID = account[5].ToString(),
                    };
                    m_Station = new Station { displayName = m_Settings.gatewayName, protocol = bstrProtocol };
                }
                catch (Exception ex)
                {
                    onConnectFailed?.Invoke(ex is NpgsqlException ? unchecked((int)0x80004005) : ex.HResult);
                    return;
                }
                onConnectSucceeded?.Invoke();
            });
        }

        public void disconnect()
        {
            m_User = null;
            Events.Raise(() => onDisconnect?.Invoke(0));
        }

        public void enableChangeNotifications(GatewayCollection eVal, int eFlags, string bstrKey, int bEnable)
        {
            lock (m_Notify)
            {
                if (bEnable != 0) m_Notify.Add(eVal); else m_Notify.Remove(eVal);
            }
        }

        private bool Notifies(GatewayCollection collection)
        {
            lock (m_Notify)
            {
                return m_Notify.Contains(collection);
            }
        }

        internal void SettingsChanged()
        {
            if (Notifies(GatewayCollection.collectSettings))
            {
                Events.Raise(() => onSettingsDataChanged?.Invoke(SettingsProperty.settingspropAll, m_Settings));
            }
        }

        internal void GroupChanged(GroupProperty flags, IProxyGWGroup group)
        {
            if (Notifies(GatewayCollection.collectGroups))
            {
                Events.Raise(() => onGroupDataChanged?.Invoke(flags, group));
            }
        }

        private void RecordingChanged(ActiveRecordingProperty flags, ActiveRecording recording)
        {
            if (Notifies(GatewayCollection.collectActiveRecordings))
            {
                Events.Raise(() => onRecordingDataChanged?.Invoke(flags, recording));
            }
        }

        /// <summary>The groups of the farm database, by name.</summary>
        public IProxyGWGroups getAllGroups()
        {
            return new Items(FarmDb.Query("SELECT GroupId, ParentGroupId, GroupName, GroupDescription, GroupType, InheritPermissions "
                + "FROM GetGroup(NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL)").Select(row => new Group(this, row)), g => ((Group)g).groupID);
        }

        /// <summary>A host the farm database has recorded (its key is its id), or null.</summary>
        public IProxyGWHost lookupHost(string bstrHostKey)
        {
            Guid id;
            if (!Guid.TryParse(bstrHostKey, out id))
            {
                return null;
            }
            object[] row = FarmDb.Query("SELECT Transience, IsManaged FROM PrxWorkstation WHERE WorkstationId = @p0", id).FirstOrDefault();
            return row == null ? null : new Host { Id = id, transience = (int)row[0], managed = (bool)row[1] };
        }

        /// <summary>A recorded session of the farm database, or null.</summary>
        public IProxyGWSession lookupSession(string bstrSessionKey)
        {
            Guid id;
            return Guid.TryParse(bstrSessionKey, out id) && FarmDb.Query("SELECT 1 FROM PrxSession WHERE SessionId = @p0", id).Count > 0
                ? new Session { Id = id } : null;
        }

        /// <summary>
        /// Records a known host until endRecording, or for dSeconds when more than 0; the recording
        /// is listed in the farm database's live list (PrxActiveRecording) while it runs.
        /// </summary>
        public IProxyGWActiveRecording beginRecording(string bstrHostKey, double dSeconds, string bstrFileName, int eFlags, string bstrExtensionTag)
        {
            var host = (Host)lookupHost(bstrHostKey);
            if (host == null)
            {
                throw new COMException("The host is not known to the gateway.", E_INVALIDARG);
            }
            var recording = new ActiveRecording(this, host.Id);
            FarmDb.Query("INSERT INTO PrxActiveRecording (Id, GatewayId, ProcessId, HostKey, WorkstationId, RecordingFile, StartTime, StartedBy, "
                + "ExtensionTag, IdentityId) VALUES (@p0, @p1, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)", recording.Id, s_GatewayId, bstrHostKey.ToLowerInvariant(),
                host.Id, bstrFileName ?? string.Empty, DateTime.UtcNow, m_User?.authenticated ?? string.Empty, bstrExtensionTag, int.Parse(m_User?.identityID ?? "0"));
            recording.relativeStopTime = dSeconds;
            lock (m_Recordings)
            {
                m_Recordings.Add(recording);
            }
            RecordingChanged(ActiveRecordingProperty.activerecordingpropAdded, recording);
            return recording;
        }

        private void EndRecording(ActiveRecording recording)
        {
            bool ended;
            lock (m_Recordings)
            {
                ended = m_Recordings.Remove(recording);
            }
            if (ended)
            {
                FarmDb.Query("DELETE FROM PrxActiveRecording WHERE Id = @p0", recording.Id);
                RecordingChanged(ActiveRecordingProperty.activerecordingpropDeleted, recording);
            }
        }

        public IProxyGWActiveRecordings getActiveRecordings()
        {
            lock (m_Recordings)
            {
                return new Items(m_Recordings, r => ((ActiveRecording)r).key);
            }
        }

        public IProxyGWActiveClients getActiveClients() { return new Items(new object[0]); }
        public IProxyGWActiveMasters getActiveMasters() { return new Items(new object[0]); }
        public IProxyGWActiveHosts getActiveHosts() { return new Items(new object[0]); }
        public IProxyGWHostCtrlConnections getActiveHostCtrlConnections() { return new Items(new object[0]); }
        public IProxyGWGatewayReports getGatewayReports(GatewayReportType eType) { return new Items(new object[0]); }

        /// <summary>Every right is granted here, so there is no cached access to drop.</summary>
        public void InvalidateMaxAccess(ProxySecurityType sectype, string bstrAccessID) { }

        /// <summary>The system-information collector isn't here (ERROR_FILE_NOT_FOUND).</summary>
        public void beginSysInfoReport()
        {
            throw new COMException("The system information collector was not found.", unchecked((int)0x80070002));
        }

        private class SignedInUser : IProxyGWActiveConcurrentUser
        {
            public string key { get; } = Guid.NewGuid().ToString("B").ToUpperInvariant();
            public string tokenID { get; set; }
            public string identityID { get; set; }
            public string accountID { get; set; }
            public string authenticated { get; set; }
            public UserCategoryEnum userCategory { get; set; }
        }

        private class Station : IProxyStation
        {
            public string displayName { get; set; }
            public string protocol { get; set; }
        }

        private class Group : IProxyGWGroup
        {
            private readonly ProxyGWClass m_Gateway;
            private Guid m_Id, m_Parent;
            private string m_Name, m_Description;
            private GroupType m_Type;
            private bool m_Inherit;

            public Group(ProxyGWClass gateway, object[] row)
            {
                m_Gateway = gateway;
                m_Id = (Guid)row[0];
                m_Parent = row[1] as Guid? ?? Guid.Empty;
                m_Name = (string)row[2];
                m_Description = (string)row[3];
                m_Type = (GroupType)(long)row[4];
                m_Inherit = (bool)row[5];
            }

            public string groupID { get { return m_Id.ToString("B").ToUpperInvariant(); } }
            public string groupName { get { return m_Name; } set { m_Name = value; Save(); } }
            public string description { get { return m_Description; } set { m_Description = value; Save(); } }
            public GroupType GroupType { get { return m_Type; } set { m_Type = value; Save(); } }
            public IProxySecurity_v9 groupSecurity { get; } = new SecurityObject(ProxySecurityType.sectypeGroupGroupAccess);
            public IProxySecurity_v9 hostSecurity { get; } = new SecurityObject(ProxySecurityType.sectypeGroupHostAccess);
            public IProxySecurity_v9 sessionSecurity { get; } = new SecurityObject(ProxySecurityType.sectypeGroupSessionAccess);

            private void Save()
            {
                FarmDb.Query("SELECT UpdateGroup(@p0, @p1, @p2, @p3, @p4, @p5)", m_Id, m_Parent, m_Name, m_Description, (long)m_Type, m_Inherit);
                m_Gateway.GroupChanged(GroupProperty.groupprop_changed, this);
            }

            public IProxyGWGroup addGroup(string bstrName, string bstrDescription, GroupType eType)
            {
                var group = new Group(m_Gateway, new object[] { Guid.NewGuid(), m_Id, bstrName, bstrDescription ?? string.Empty, (long)eType, true });
                FarmDb.Query("SELECT UpdateGroup(@p0, @p1, @p2, @p3, @p4, true)", group.m_Id, m_Id, bstrName, group.m_Description, (long)eType);
                m_Gateway.GroupChanged(GroupProperty.groupprop_added, group);
                return group;
            }

            /// <summary>The group goes with its sub-groups, their members and their permissions.</summary>
            public void deleteGroup()
            {
                FarmDb.Query("WITH RECURSIVE t (Id) AS (SELECT @p0::uuid UNION SELECT g.GroupId FROM PrxGroup g JOIN t ON g.ParentGroupId = t.Id), "
                    + "m AS (DELETE FROM PrxGroupMember WHERE GroupId IN (SELECT Id FROM t)), "
                    + "s AS (DELETE FROM PrxSecurity WHERE ContextId IN (SELECT Id FROM t)) "
                    + "DELETE FROM PrxGroup WHERE GroupId IN (SELECT Id FROM t)", m_Id);
                m_Gateway.GroupChanged(GroupProperty.groupprop_deleted, this);
            }

            public void addHost(IProxyGWHost pHost)
            {
                FarmDb.Query("SELECT AddGroupMember(@p0, @p1, true)", m_Id, ((Host)pHost).Id);
                m_Gateway.GroupChanged(GroupProperty.groupprop_changed, this);
            }

            public void removeHost(IProxyGWHost pHost)
            {
                FarmDb.Query("SELECT RemoveGroupMember(@p0, @p1, true)", m_Id, ((Host)pHost).Id);
                m_Gateway.GroupChanged(GroupProperty.groupprop_changed, this);
            }
        }

        /// <summary>A recorded host. Wake-on-LAN, status requests and stops go to the host, not here.</summary>
        private class Host : IProxyGWHost2
        {
            public Guid Id;
            public bool managed;

            public int transience { get; set; }

            public int isManaged
            {
                get { return managed ? 1 : 0; }
                set
                {
                    managed = value != 0;
                    FarmDb.Query("UPDATE PrxWorkstation SET IsManaged = @p1 WHERE WorkstationId = @p0", Id, managed);
                }
            }

            public void sendWOLSignal() { }
            public void updateHostStatus() { }
            public void stopHostInstance() { }

            public void deleteHost()
            {
                FarmDb.Query("WITH m AS (DELETE FROM PrxGroupMember WHERE HostId = @p0), s AS (DELETE FROM PrxSecurity WHERE ContextId = @p0) "
                    + "DELETE FROM PrxWorkstation WHERE WorkstationId = @p0", Id);
            }

            public void moveHost(string bstrFromGroupID, string bstrToGroupID)
            {
                FarmDb.Query("SELECT RemoveGroupMember(@p1, @p0, true), AddGroupMember(@p2, @p0, true)", Id, Guid.Parse(bstrFromGroupID), Guid.Parse(bstrToGroupID));
            }
        }

        private class Session : IProxyGWSession
        {
            public Guid Id;

            public void deleteSession()
            {
                FarmDb.Query("DELETE FROM PrxSession WHERE SessionId = @p0", Id);
            }
        }

        private class ActiveRecording : IProxyGWActiveRecording, ProxyRecordedSessionMetadata
        {
            private readonly ProxyGWClass m_Gateway;
            private readonly Timer m_Stop;
            private double m_StopTime;

            public ActiveRecording(ProxyGWClass gateway, Guid host)
            {
                m_Gateway = gateway;
                recordedSessionWorkstationID = host.ToString("B").ToUpperInvariant();
                m_Stop = new Timer(_ => endRecording());
            }

            public readonly Guid Id = Guid.NewGuid();
            public string key { get { return Id.ToString(); } }
            public string recordedSessionWorkstationID { get; }
            public ProxyRecordedSessionMetadata metadata { get { return this; } }
            public int status { get { return 0; } }

            /// <summary>Seconds until the recording stops by itself; 0 records until it is ended.</summary>
            public double relativeStopTime
            {
                get { return m_StopTime; }
                set
                {
                    m_StopTime = value;
                    FarmDb.Query("UPDATE PrxActiveRecording SET RelativeStopTime = @p1 WHERE Id = @p0", Id, (decimal)value);
                    m_Stop.Change(value > 0 ? TimeSpan.FromSeconds(value) : Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
                }
            }

            public void endRecording()
            {
                m_Stop.Dispose();
                m_Gateway.EndRecording(this);
            }
        }

        private class GatewaySettings : SettingsBag, IProxyGWSettings4
        {
            private readonly ProxyGWClass m_Gateway;
            private readonly List<PollSchedule> m_PollSchedules = new List<PollSchedule>();
            private readonly List<GroupingRule> m_Rules = new List<GroupingRule>();
            private readonly UserModeProfile m_Custom = new UserModeProfile();

            public GatewaySettings(ProxyGWClass gateway)
            {
                m_Gateway = gateway;
            }

            protected override void Changed(string name)
            {
                m_Gateway.SettingsChanged();
            }

            /// <summary>Every setting of this type library's version is supported.</summary>
            public int this[SupportedGWSettings dispid] { get { return 1; } }

            public IProxySecurity_v9 gatewaySecurity { get; } = new SecurityObject(ProxySecurityType.sectypeGatewayDataServices);
            public IProxySecurity_v9 operationSecurity { get; } = new SecurityObject(ProxySecurityType.sectypeGatewayOperations);
            public IProxySecurity_v9 settingsSecurity { get; } = new SecurityObject(ProxySecurityType.sectypeGatewaySettings);
            public IProxyLicenseSummary licenseSummary { get; } = new LicenseSummary();
            public IProxyVersion gatewayVersion { get; } = new Version();
            public IProxyGWSchedule cleanupSchedule { get; } = new Schedule();

            public string gatewayName { get { return Get(Environment.MachineName); } set { Set(value); } }
            public HostManagementPolicy HostManagementPolicy { get { return Get(HostManagementPolicy.ManageWorkstations); } set { Set(value); } }
            public string recordingDirectory { get { return Get("Recordings"); } set { Set(value); } }
            public int maxRecordedSessionSize { get { return Get(102400); } set { Set(value); } }
            public int maxRecordedSessionDuration { get { return Get(24 * 3600); } set { Set(value); } }
            public int maxRecordedSessionAge { get { return Get(30 * 24 * 3600); } set { Set(value); } }
            public int checkpointBytes { get { return Get(1024 * 1024); } set { Set(value); } }
            public int checkpointSeconds { get { return Get(300); } set { Set(value); } }
            public int minCheckpointBytes { get { return Get(64 * 1024); } set { Set(value); } }
            public int maxHostAge { get { return Get(30); } set { Set(value); } }
            public int maxHostStatusAge { get { return Get(3600); } set { Set(value); } }
            public int auditLogToEventLog { get { return Get(0); } set { Set(value); } }
            public int auditLogToTextFile { get { return Get(0); } set { Set(value); } }
            public int auditOnlyLogFailures { get { return Get(0); } set { Set(value); } }
            public string auditOutputFileName { get { return Get("Audit"); } set { Set(value); } }
            public int auditMaxFileAge { get { return Get(30); } set { Set(value); } }
            public AuditRollover auditFileRollover { get { return Get(AuditRollover.auditFileRolloverDefault); } set { Set(value); } }
            public int auditTransformInterval { get { return Get(5); } set { Set(value); } }
            public int reportUserAuthority { get { return Get(0); } set { Set(value); } }
            public IProxyEncodedCert gatewayCertificate { get { return Get<IProxyEncodedCert>(null); } set { Set(value); } }
            public string localNetworkAddresses { get { return Get(string.Empty); } set { Set(value); } }
            public int overrideHostScrCapSettings { get { return Get(0); } set { Set(value); } }
            public int preferUserModeScrCap { get { return Get(0); } set { Set(value); } }
            public IProxyUserModeProfile currentUserModeProfile { get { return Get<IProxyUserModeProfile>(m_Custom); } set { Set(value); } }
            public int autoLogoutWarningSeconds { get { return Get(3600); } set { Set(value); } }
            public int autoLogoutAdditionalSeconds { get { return Get(300); } set { Set(value); } }
            public int autoInputTimeoutSeconds { get { return Get(3600); } set { Set(value); } }
            public int autoLogoutReconnectSeconds { get { return Get(300); } set { Set(value); } }
            public HostGroupingPolicy globalHostGroupingPolicy { get { return Get(HostGroupingPolicy.hostgrouppolicyManagement); } set { Set(value); } }
            public string globalHostGroupingGroup { get { return Get(AllHostsGroupId); } set { Set(value); } }
            public int cleanEmptyADGroups { get { return Get(0); } set { Set(value); } }
            public string localNetworkAddressExceptions { get { return Get(string.Empty); } set { Set(value); } }
            public string trustedDeviceList { get { return Get(string.Empty); } set { Set(value); } }
            public int autoRecordingEnabled { get { return Get(0); } set { Set(value); } }
            public string autoRecordingGroups { get { return Get(string.Empty); } set { Set(value); } }
            public ProxyUserAccounts autoRecordingUsers { get { return Get(new ProxyUserAccounts()); } set { Set(value); } }
            public string gatewayProtocolInternal { get { return Get("SSL"); } set { Set(value); } }
            public string gatewaySpecifierInternal { get { return Get(Dns.GetHostName()); } set { Set(value); } }
            public string gatewayProtocolExternal { get { return Get("SSL"); } set { Set(value); } }
            public string gatewaySpecifierExternal { get { return Get(string.Empty); } set { Set(value); } }
            public int webConsoleHideInactiveTab { get { return Get(0); } set { Set(value); } }
            public string webConsoleGatewayMessage { get { return Get(string.Empty); } set { Set(value); } }
            public int webConsoleDefaultTableSize { get { return Get(25); } set { Set(value); } }
            public int webConsoleDisplayCustomStyle { get { return Get(0); } set { Set(value); } }
            public string hodStationName { get { return Get(string.Empty); } set { Set(value); } }
            public HostPermission hodPermissionToConnect { get { return Get(HostPermission.permitNone); } set { Set(value); } }
            public int hodPermissionToConnectTimeout { get { return Get(30); } set { Set(value); } }
            public int hodLockWorkstationOnDefault { get { return Get(0); } set { Set(value); } }
            public string hodExtensionTag { get { return Get(string.Empty); } set { Set(value); } }
            public JsonDeliveryMode hodJsonDeliveryMode { get { return Get(JsonDeliveryMode.jsonDeliveryModeFile); } set { Set(value); } }
            public HostServicesEnabledEnum hodHostServicesEnabled { get { return Get(HostServicesEnabledEnum.none); } set { Set(value); } }
            public OnDemandAppsModeEnum onDemandAppsMode { get { return Get(OnDemandAppsModeEnum.odaModeWebConsole); } set { Set(value); } }
            public string onDemandAppsCustomURL { get { return Get(string.Empty); } set { Set(value); } }
            public string hodUserModeProfile { get { return Get("0"); } set { Set(value); } }
            public string hodCustomProfile { get { return Get<string>(null); } set { Set(value); } }
            public int preventDeleteRecordings { get { return Get(0); } set { Set(value); } }
            public string smtpHost { get { return Get(string.Empty); } set { Set(value); } }
            public string smtpFrom { get { return Get(string.Empty); } set { Set(value); } }
            public string smtpUsername { get { return Get(string.Empty); } set { Set(value); } }
            public string smtpPassword { set { Set(value); } }
            public string hodAdditionalGateways { get { return Get(string.Empty); } set { Set(value); } }

            /// <summary>The database the farm's connection string names.</summary>
            public string databaseDriver { get { return "Npgsql"; } }
            public string databaseServer { get { return new NpgsqlConnectionStringBuilder(FarmDb.ConnectionString).Host; } set { throw new COMException("The farm database is set by its installer.", E_INVALIDARG); } }
            public string databaseName { get { return new NpgsqlConnectionStringBuilder(FarmDb.ConnectionString).Database; } }
            public int databaseIsOpen { get { return 1; } }

            public string allLocalNetworkAddresses
            {
                get
                {
                    return string.Join(",", NetworkInterface.GetAllNetworkInterfaces().SelectMany(n => n.GetIPProperties().UnicastAddresses)
                        .Select(a => a.Address.ToString()));
                }
            }

            public IProxyGWPollSchedules getPollSchedules()
            {
                lock (m_PollSchedules)
                {
                    return new Items(m_PollSchedules, s => ((PollSchedule)s).key);
                }
            }

            public string addPollSchedule(string bstrProtocol, string bstrAddress, string bstrMonths, string bstrDaysOfMonth, string bstrDaysOfWeek, string bstrHours, string bstrMinutes)
            {
                var poll = new PollSchedule(m_PollSchedules) { protocol = bstrProtocol, address = bstrAddress };
                IProxyGWSchedule schedule = poll.schedule;
                schedule.months = bstrMonths;
                schedule.daysofmonth = bstrDaysOfMonth;
                schedule.daysofweek = bstrDaysOfWeek;
                schedule.hours = bstrHours;
                schedule.minutes = bstrMinutes;
                lock (m_PollSchedules)
                {
                    m_PollSchedules.Add(poll);
                }
                return poll.key;
            }

            public IProxyGWHostGroupingRule addHostGroupingRule(HostGroupingRuleType ruleType, string bstrContent, string bstrGroup)
            {
                var rule = new GroupingRule(m_Rules) { ruleType = ruleType, content = bstrContent, group = bstrGroup };
                lock (m_Rules)
                {
                    m_Rules.Add(rule);
                }
                return rule;
            }

            public IProxyGWHostGroupingRules getHostGroupingRules()
            {
                lock (m_Rules)
                {
                    return new Items(m_Rules, r => ((GroupingRule)r).key);
                }
            }

            /// <summary>No listener is run by this stand-in.</summary>
            public IProxyProtocolDescriptors getProtocols() { return new Items(new object[0]); }

            public IProxyUserModeProfiles getUserModeProfiles() { return new Items(new object[] { m_Custom }, p => ((UserModeProfile)p).profileKey); }

            /// <summary>Sends the message through the SMTP server set.</summary>
            public void TestSMTPSettings(string bstrTo, string bstrSubject, string bstrBody)
            {
                using (var client = new SmtpClient(smtpHost))
                {
                    if (smtpUsername.Length > 0)
                    {
                        client.Credentials = new NetworkCredential(smtpUsername, Get(string.Empty, nameof(smtpPassword)));
                    }
                    client.Send(smtpFrom, bstrTo, bstrSubject, bstrBody);
                }
            }

            /// <summary>No alert rule fires here, so none is held to drop.</summary>
            public void InvalidateTriggerRules() { }
        }
    }
}
