/*
 * Runs the gateway SDK's managers and the security library against a real farm database.
 * GatewayFarm is the class fixture, shared by every test in GatewayJobTests. It installs a
 * FarmDatabase, points this assembly's ProxyDbEntities connection string at it, gives the machine
 * account store a file of its own through PROXY_ACCOUNTS, and creates and imports a service
 * account. xUnit makes a new GatewayJobTests for each test, so each test signs in again through
 * the fixture. Each test then drives groups, hosts, settings, poll schedules, recordings,
 * permissions, service users or licences through GatewayManager, and reads the results back
 * through the data managers.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Security.AccessControl;
using System.Threading;
using Data.Tests;
using Proxy.Common.Enums;
using Proxy.Data;
using Proxy.Entity.Security;
using Proxy.Entity.Web;
using Proxy.PrxException;
using Proxy.SDK;
using Proxy.Security;
using Xunit;

namespace Gateway.Tests
{
    /// <summary>
    /// A farm database named in this test assembly's configuration (as a web front end's names it),
    /// a machine account store of its own, and a service account imported into the database.
    /// </summary>
    public class GatewayFarm : IDisposable
    {
        /// <summary>
        /// The field initialiser runs before the constructor body, so the database is installed
        /// before the configuration is rewritten to point at it.
        /// </summary>
        public readonly FarmDatabase Farm = new FarmDatabase();
        /// <summary>
        /// The random eight-character suffix keeps the account name apart from other runs on the
        /// same machine; SignIn and ReachHost both log in with this one password.
        /// </summary>
        public readonly string Account = "svc" + Guid.NewGuid().ToString("N").Substring(0, 8), Password = "Pa55-word";
        public readonly string Sid;
        public readonly int Identity;

        public GatewayFarm()
        {
            // Opens this test assembly's own .config file by path, so the connection string can be
            // changed on disk for the run.
            var config = ConfigurationManager.OpenMappedExeConfiguration(
                new ExeConfigurationFileMap { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile }, ConfigurationUserLevel.None);
            // The existing entry is removed first so the Add below replaces it instead of adding a
            // second entry with the same name.
            config.ConnectionStrings.ConnectionStrings.Remove("ProxyDbEntities");
            config.ConnectionStrings.ConnectionStrings.Add(new ConnectionStringSettings("ProxyDbEntities", Farm.ConnectionString));
            config.Save(ConfigurationSaveMode.Modified);
            // Without the refresh, ConfigurationManager would go on serving the connectionStrings
            // section it had already cached, not the one just saved.
            ConfigurationManager.RefreshSection("connectionStrings");
            // The account file is named after the farm database, so each fixture has its own file;
            // Dispose deletes it.
            Environment.SetEnvironmentVariable("PROXY_ACCOUNTS", Path.Combine(Path.GetTempPath(), Farm.Name + ".accounts"));

            var users = new ServiceUserManager();
            users.CheckProxyGroup();
            // An empty string is the success result; any other text is the error message.
            Assert.Equal(string.Empty, users.CreateServiceUser("Service", Account, Password, "svc@example.com", "555", true));
            // The SID is looked up in the "account@machine" form.
            Sid = users.GetLoginUserSid(Account + "@" + Environment.MachineName);
            // The identity returned here is what a successful sign-in must report as IdentityId in
            // the first test.
            Identity = new ProxyDataManager().SaveAccount(Account, Sid, Environment.MachineName, ProxyAccountType.User);
        }

        /// <summary>Signs in to the gateway as the given account; the error text when it fails.</summary>
        public GatewayManager SignIn(string account, out string error)
        {
            // Both handlers are attached before the connect call, so an event raised during the
            // call is not lost.
            var gateway = new GatewayManager();
            string failure = null;
            using (var done = new ManualResetEvent(false))
            {
                gateway.ProxyConnectSucceededEvent += (s, e) => done.Set();
                // Only the failure handler sets the captured message, so error stays null after a
                // successful sign-in.
                gateway.ProxyConnectFailedEvent += (s, e) => { failure = e.Message; done.Set(); };
                gateway.ConnectToGatewayByName("SSL", "localhost", account, Password, "127.0.0.1", "test");
                // The wait is asserted, so a gateway that raises neither event fails the test
                // after 30 seconds instead of hanging it.
                Assert.True(done.WaitOne(30000));
            }
            error = failure;
            // The manager is returned even when the sign-in failed; callers look at error to tell
            // the two cases apart.
            return gateway;
        }

        /// <summary>A new host, reached through the gateway (which records it).</summary>
        public HostManager ReachHost(Guid id)
        {
            var host = new HostManager();
            using (var done = new ManualResetEvent(false))
            {
                host.ProxyConnectSucceededEvent += (s, e) => done.Set();
                // The new host's Guid is passed as its name, so later calls can find it by
                // id.toString().
                host.ConnectToHost("SSL", "localhost", id.ToString(), Account, Password);
                Assert.True(done.WaitOne(30000));
            }
            return host;
        }

        public void Dispose()
        {
            File.Delete(Path.Combine(Path.GetTempPath(), Farm.Name + ".accounts"));
            // The account file is deleted before the database is dropped; File.Delete does not
            // throw when the file is missing.
            Farm.Dispose();
        }
    }

    /// <summary>
    /// The gateway SDK's and the security library's jobs, as a web front end runs them, on the
    /// gateway service's stand-in and a farm database.
    /// </summary>
    public class GatewayJobTests : IClassFixture<GatewayFarm>
    {
        const string Locale = "en-US";
        readonly GatewayFarm farm;
        readonly GatewayManager gateway;

        public GatewayJobTests(GatewayFarm farm)
        {
            this.farm = farm;
            string error;
            // Every test starts from a fresh sign-in made in this constructor; a failed sign-in
            // fails the test before its body runs.
            gateway = farm.SignIn(farm.Account, out error);
            Assert.Null(error);
        }

        [Fact]
        public void AnImportedAccountSignsInWithTheGatewaysRightsListsAndAnUnknownOneIsDenied()
        {
            Assert.Equal(GateWayConnectedState.Connected, gateway.ConnectedState);
            Assert.Equal(farm.Identity, gateway.IdentityId);
            Assert.Equal(new ProxyDataManager().GetTokenId(farm.Sid), gateway.TokenId);
            Assert.Equal("All Hosts", gateway.m_AllHostGroupName);
            // Eighteen rights lists are expected from the gateway, and the general settings list
            // must end with "Full control".
            Assert.Equal(18, gateway.GatewayRightsList.Count);
            Assert.Equal("Full control", gateway.GatewayRightsList["sectypeGatewaySettingsGeneral"].Values.Last());

            string error;
            // "nobody" was never imported, so the failure text must say that only imported
            // accounts can sign in.
            farm.SignIn("nobody", out error);
            Assert.Contains("has been imported into the system", error);
        }

        [Fact]
        public void ASignInRejectsAGatewayCertificateWithErrors()
        {
            var signIn = new GatewayManager();
            var service = new GatewayCalls();
            // Reflection swaps the manager's private gateway field for GatewayCalls' transparent
            // proxy. The sign-in call below then lands in Invoke rather than in the gateway
            // service.
            typeof(GatewayManager).GetField("m_ProxyGW", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(signIn, service.GetTransparentProxy());
            signIn.ConnectToGatewayByName("SSL", "localhost", farm.Account, farm.Password, "127.0.0.1", "test");
            // The certificate-error object passed as the fourth argument must tell the service to
            // reject a certificate with errors.
            Assert.Equal(ProxySDKv10.CertErrorAction.certReject, service.CertError.action);
        }

        /// <summary>The gateway service as a sign-in calls it, keeping the certificate policy it is handed.</summary>
        class GatewayCalls : RealProxy
        {
            /// <summary>
            /// Stays null unless connectToGatewayByName has been called.
            /// </summary>
            public ProxySDKv10.IProxyCertError CertError;

            /// <summary>
            /// The transparent proxy is typed as ProxySDKv10.ProxyGW, so it can be stored in a
            /// field of that type.
            /// </summary>
            public GatewayCalls() : base(typeof(ProxySDKv10.ProxyGW)) { }

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                if (call.MethodName == "connectToGatewayByName")
                {
                    // The certificate-error policy is the fourth argument, at index 3.
                    CertError = (ProxySDKv10.IProxyCertError)call.Args[3];
                }
                // Every call, not just the sign-in, returns at once with a null return value and
                // no out arguments.
                return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void GroupsAndTheirMembersAreKeptInTheFarmDatabase()
        {
            Guid host = Guid.NewGuid();
            farm.ReachHost(host);
            // The new group is placed under the all-hosts group.
            Guid group = gateway.AddGroup("Lab", "lab hosts", Guid.Parse(GatewayManager.m_AllHostGroupId), GroupType.groupTypeNormal);
            gateway.UpdateGroup(group, "Lab 2", "lab hosts", true);
            gateway.AddGroupMember(host.ToString(), group);
            var groups = new PrxGroupDataManager();
            // The update is visible only through the data manager. Single also proves that the
            // host is a member of exactly one group.
            UserGroup stored = groups.GetGroupForHost(0, host, true).Single();
            Assert.Equal(("Lab 2", "lab hosts"), (stored.GroupName, stored.GroupDescription));

            gateway.RemoveGroupMember(host.ToString(), group);
            Assert.Empty(groups.GetGroupForHost(0, host, true));
            gateway.DeleteGroup(group);
            // After the delete, an administrator's lookup of the group finds nothing.
            Assert.Empty(groups.GetGroup(0, UserCategoryEnum.OrgChartAdministrator, group, true, false));

            var e = Assert.Throws<ProxySDKException>(() => gateway.AddGroup("Orphan", "", Guid.NewGuid(), GroupType.groupTypeNormal));
            // The inner exception carries the data layer's message; the outer ProxySDKException
            // wraps it.
            Assert.StartsWith("Incorrect parent group id", e.InnerException.Message);
        }

        [Fact]
        public void AHostsSettingsAndTheGatewaysHostActionsTakeEffect()
        {
            Guid id = Guid.NewGuid();
            HostManager host = farm.ReachHost(id);
            HostSetting settings = host.GetHostSettings(Locale, "Proxy", id.ToString(), false, "d", "t");
            settings.StationName.Value = "lab-host";
            host.SetHostSettings(settings, Locale, false, HostSettingGroup.Appearance);
            // The setting is read through a second connection to the same host id, so the value
            // must have been stored and not merely kept on the first HostManager.
            Assert.Equal("lab-host", farm.ReachHost(id).GetHostSettings(Locale, "Proxy", id.ToString(), false, "d", "t").StationName.Value);

            var hosts = new PrxHostDataManager();
            gateway.MoveHostToManaged(id.ToString());
            // Moving the host to managed must show in the stored host.
            Assert.True(hosts.GetHostById(id, UserCategoryEnum.OrgChartAdministrator, TimeSpan.Zero, "d", 0, false).IsManaged);
            gateway.DeleteHost(id.ToString());
            // A deleted host is looked up as null, not thrown as an error.
            Assert.Null(hosts.GetHostById(id, UserCategoryEnum.OrgChartAdministrator, TimeSpan.Zero, "d", 0, false));
        }

        [Fact]
        public void GatewaySettingsAndPollSchedulesAreWrittenAndReadBack()
        {
            ProxySetting settings = gateway.GetSettings(Locale, "Proxy");
            settings.GatewayName.Value = "lab-gateway";
            gateway.SetGatewaysettings(settings, SettingGroup.PublicSettings);
            // The new name is read back through a fresh GetSettings call, not from the object that
            // was changed.
            Assert.Equal("lab-gateway", gateway.GetSettings(Locale, "Proxy").GatewayName.Value);

            gateway.AddPollingSchedule(new GatewayPollSchedule
            {
                Protocol = "TCP", Address = "10.1.0.0/24",
                PollSchedule = new GatewaySchedule { Months = "*", DaysOfMonth = "*", DaysOfWeek = "*", Hours = "2", Minutes = "15" },
            });
            // Single holds only while no other test in this class adds a polling schedule to the
            // shared farm.
            GatewayPollSchedule schedule = gateway.GetPollingSchedules(Locale).Single();
            Assert.Equal(("10.1.0.0/24", "2", "15"), (schedule.Address, schedule.PollSchedule.Hours, schedule.PollSchedule.Minutes));
            // Schedules are removed by the Key the gateway gave them, which is read back here.
            gateway.RemovePollingSchedule(schedule.Key);
            Assert.Empty(gateway.GetPollingSchedules(Locale));
        }

        [Fact]
        public void ARecordingIsListedUntilItIsStopped()
        {
            Guid host = Guid.NewGuid();
            farm.ReachHost(host);
            // StartRecording returns the recording's id as a string; the same text is used to stop
            // it.
            string recording = gateway.StartRecording(5, host.ToString(), "tag");
            var live = new PrxActiveDataManager();
            // The 5 passed to StartRecording is read back as a RelativeStopTime of 300.
            Assert.Equal(300, live.GetActiveRecordingById(Guid.Parse(recording)).RelativeStopTime);
            gateway.StopRecording(recording);
            Assert.Null(live.GetActiveRecordingById(Guid.Parse(recording)));
            // Recording a host the gateway never recorded throws.
            Assert.Throws<ProxySDKException>(() => gateway.StartRecording(5, Guid.NewGuid().ToString(), "tag"));
        }

        [Fact]
        public void GatewayGroupAndHostPermissionsAreStoredAndReadBack()
        {
            var security = new ProxySecurityManager(gateway.GatewayRightsList);
            // An access mask of 3 is stored for the signed-in account with DataState.New, so
            // SetGatewaySecurity writes it as a new entry.
            var data = new GatewayDataRights(3, -1, farm.Account, farm.Sid, Environment.MachineName, ProxyAccountType.User) { CurrentState = DataState.New };
            security.SetGatewaySecurity(new ProxyGatewaySecurity { DataRights = data }, true, false, false);
            // The permission is read back by account, SID, token and identity, the same values the
            // sign-in produced.
            Assert.Equal(3, security.GetGatewayPermission(farm.Account, farm.Sid, 0, gateway.TokenId, gateway.IdentityId).DataMaxAccess);

            Guid group = gateway.AddGroup("Secured", "", Guid.Parse(GatewayManager.m_AllHostGroupId), GroupType.groupTypeNormal);
            // Empty host and session rights collections are passed, so only the group rights entry
            // is written.
            security.SetGroupSecurity(new GroupSecurity(group)
            {
                GroupRights = new GroupRightsCollection { new GroupRights(1, farm.Identity, farm.Account, farm.Sid, "", ProxyAccountType.User, false, Guid.Empty, null) { CurrentState = DataState.New } },
                HostRights = new HostRightsCollection(),
                SessionRights = new SessionRightsCollection(),
            }, group, true, true, false, false);
            // The group permission for the account must come back as the mask of 1 that was
            // stored.
            Assert.Equal(1, security.GetGroupPermissionForUser(group, farm.Account, farm.Sid, 0, gateway.TokenId, farm.Identity, "").GroupMaxAccess);

            Guid id = Guid.NewGuid();
            HostManager host = farm.ReachHost(id);
            // A host must first be reached through the gateway, so the gateway records it before
            // rights can be set on it.
            security.SetHostSecurity(new HostSecurity(id)
            {
                HostRights = new WksHostRightsCollection { new WksHostRights(7, farm.Identity, farm.Account, farm.Sid, "", ProxyAccountType.User, false, Guid.Empty, null) { CurrentState = DataState.New } },
                SessionRights = new WksSessionRightsCollection(),
            }, id, true, true, false);
            int total;
            // The host rights must be read back holding the mask of 7 that was stored.
            Assert.Equal(7, security.GetHostSecurity(1, 10, null, id, Locale, out total).HostRights.Single().AccessMask);

            var hostSecurity = new ProxyHostSecurityManager(host);
            // Rights on the host itself go through ProxyHostSecurityManager on the HostManager,
            // marked Created rather than New; only the admin rights collection holds an entry.
            hostSecurity.SetRemoteHostSecurity(new RemoteHostSecurity
            {
                HostAdminRights = new HostAdminRightsCollection { new HostAdminRights(2, farm.Identity, farm.Account, farm.Sid, ProxyAccountType.User, false, Guid.Empty, null, PropagationType.None, AceType.AccessAllowed, null) { CurrentState = DataState.Created } },
                HostServiceRights = new HostServiceRightsCollection(),
                HostSettingsRights = new HostSettingsRightsCollection(),
            }, false, false, false, false, true, true);
            // The admin rights for the account's SID are read back from the host with the mask of
            // 2.
            Assert.Equal(2, hostSecurity.GetRemoteSecurityForUser(farm.Sid, Locale).Single().HostAdminRights.AccessMask);

            hostSecurity.SetTSUsersSecurity(new TSUsersSecurity
            {
                TSUsersRights = new TSUsersRightsCollection { new TSUsersRights(1, farm.Identity, farm.Account, farm.Sid, ProxyAccountType.User, false, Guid.Empty, null, PropagationType.None, AceType.AccessAllowed, null) { CurrentState = DataState.Created } },
            }, true, true);
            // The terminal services user entry must read back under the account's name.
            Assert.Equal(farm.Account, hostSecurity.GetTSUsersSecurity(Locale).TSUsersRights.Single().AccountName);
        }

        [Fact]
        public void AServiceUserIsCreatedOnceAndListed()
        {
            var users = new ServiceUserManager();
            // The first call makes svc2 as "Second", disabled.
            Assert.Equal(string.Empty, users.CreateServiceUser("Second", "svc2", "pw", "a@b", "1", false));
            // Creating the same login again also reports success, but the read-back below keeps
            // the first call's display name and disabled state.
            Assert.Equal(string.Empty, users.CreateServiceUser("Second again", "svc2", "pw", "a@b", "1", true));
            ServiceUser user = users.GetProxyServiceUsers().Single(u => u.ServiceUserSAMName == "svc2");
            // The email and phone arguments are stored together as one description: "a@b" and "1"
            // become "a@b|1".
            Assert.Equal(("Second", "a@b|1", false), (user.ServiceUserDisplayName, user.ServiceUserDescription, user.ServiceUserAccountEnabled));
            Assert.Equal("svc2", users.GetProxyServiceUserBySID(user.ServiceUserSID).ServiceUserSAMName);
        }

        [Fact]
        public void TheFirstServiceUserOnAFreshMachineIsPutInTheProxyGroup()
        {
            // The fixture's account file is saved so that it can be restored; the fresh file
            // stands for a machine with no service users yet.
            string accounts = Environment.GetEnvironmentVariable("PROXY_ACCOUNTS"), fresh = Path.Combine(Path.GetTempPath(), farm.Farm.Name + ".fresh.accounts");
            Environment.SetEnvironmentVariable("PROXY_ACCOUNTS", fresh);
            try
            {
                var users = new ServiceUserManager();
                Assert.Equal(string.Empty, users.CreateServiceUser("First", "svc3", "pw", "a@b", "1", true));
                // Single proves that the fresh account file lists only svc3, none of the fixture's
                // accounts.
                Assert.Equal("svc3", users.GetProxyServiceUsers().Single().ServiceUserSAMName);
            }
            finally
            {
                // The fixture's account file is restored in finally, so a failed assertion does
                // not leave later tests on the fresh file.
                Environment.SetEnvironmentVariable("PROXY_ACCOUNTS", accounts);
                File.Delete(fresh);
            }
        }

        [Fact]
        public void NoLicenceIsValidAndALicenceAddedIsRefused()
        {
            // The farm has no licence installed, so the licence is invalid, allows no managed
            // hosts and lists no keys.
            GatewayLicense licence = gateway.GetLicenses(true);
            Assert.False(licence.IsLicenseValid);
            Assert.Equal(0, licence.MaxManagedHostsCount);
            Assert.Empty(licence.LicenseKeys);
            var e = Assert.Throws<ProxySDKException>(() => gateway.AddLicense("AAAA-BBBB-CCCC"));
            // The cast must be unchecked because the HRESULT constant is larger than int.MaxValue.
            Assert.Equal(unchecked((int)0x80040112), e.PrxHResult);
        }
    }
}
