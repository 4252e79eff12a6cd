// Example of the gateway SDK (047) and its security library (048), as a web front end calls them,
// against a farm database made by ProxyDbInstallerCmd (003) and named in GatewayExample.exe.config.
// It makes a service account, imports it into the farm database, signs in to the gateway as it and
// runs the jobs named (all when none).
using System;
using System.Linq;
using System.Threading;
using Proxy.Common.Enums;
using Proxy.Data;
using Proxy.Entity.Active;
using Proxy.Entity.Security;
using Proxy.Entity.Web;
using Proxy.PrxException;
using Proxy.SDK;
using Proxy.Security;

namespace GatewayExample
{
    internal static class Program
    {
        private const string Locale = "en-US";
        private static readonly (string Name, Action Run)[] Jobs =
        {
            ("groups", Groups), ("settings", Settings), ("schedules", Schedules), ("recordings", Recordings),
            ("permissions", Permissions), ("licence", Licence), ("alerts", Alerts), ("hosts", Hosts), ("report", Report),
        };
        private static readonly Guid HostId = Guid.NewGuid();
        private static string s_Account, s_Password, s_Sid;
        private static int s_Identity;
        private static GatewayManager s_Gateway;
        private static HostManager s_Host;

        /// <summary>
        /// Returns 0 once every chosen job has run and 1 on a usage error or any exception; the
        /// static fields are filled in here, before any job runs, so each job can take the gateway
        /// sign-in, the account's SID and its identity as given.
        /// </summary>
        private static int Main(string[] args)
        {
            // The first two arguments are the account and password; every later argument must name
            // a job. For example "svc pw groups foo" fails on foo, while "svc pw" passes and runs
            // all jobs.
            if (args.Length < 2 || args.Skip(2).Any(job => !Jobs.Any(j => j.Name == job)))
            {
                Console.Error.WriteLine("usage: GatewayExample.exe <account> <password> [" + string.Join("|", Jobs.Select(j => j.Name)) + "]...");
                return 1;
            }
            s_Account = args[0];
            s_Password = args[1];
            try
            {
                var users = new ServiceUserManager();
                users.CheckProxyGroup();
                // The call gives back its error as text, where an empty string means success; any
                // other text is thrown so that the catch below ends Main with 1.
                string error = users.CreateServiceUser("Gateway example", s_Account, s_Password, "admin@example.com", "555-0100", true);
                if (error.Length > 0)
                {
                    throw new Exception(error);
                }
                // The SID is looked up by the name account@machine; together with the identity it
                // feeds the rights entries and GetTokenId in the Permissions job.
                s_Sid = users.GetLoginUserSid(s_Account + "@" + Environment.MachineName);
                Console.WriteLine("service users: " + string.Join(", ", users.GetProxyServiceUsers().Select(u => u.ServiceUserSAMName + " " + u.ServiceUserSID)));
                // SaveAccount returns a number, which is kept as s_Identity and passed to every
                // rights entry and permission query that Permissions builds.
                s_Identity = new ProxyDataManager().SaveAccount(s_Account, s_Sid, Environment.MachineName, ProxyAccountType.User);

                s_Gateway = new GatewayManager();
                // The success and failure handlers are added before the connect call starts, so an
                // answer that arrives during the call is still seen. A failure's message ends up
                // in the catch below.
                Wait(done => { s_Gateway.ProxyConnectSucceededEvent += (s, e) => done(null); s_Gateway.ProxyConnectFailedEvent += (s, e) => done(e.Message); },
                    () => s_Gateway.ConnectToGatewayByName("SSL", "localhost", s_Account, s_Password, "127.0.0.1", "example"));
                Console.WriteLine("signed in to {0} as {1}: {2} rights lists", s_Gateway.GatewayName, s_Gateway.AccountName, s_Gateway.GatewayRightsList.Count);

                // With only the account and password, every job runs. Otherwise only the named
                // jobs run, each once and in the order of Jobs, whatever order the arguments were
                // given in.
                foreach (var job in Jobs.Where(j => args.Length == 2 || args.Contains(j.Name)))
                {
                    Console.WriteLine("== " + job.Name);
                    job.Run();
                }
                // This is reached only when every job finished; an exception skips the disconnect
                // and goes straight to the catch.
                s_Gateway.DisConnectFromGateway();
                return 0;
            }
            catch (Exception e)
            {
                // When the exception wraps another, the wrapped cause's message is printed instead
                // of the outer one.
                Console.Error.WriteLine((e.InnerException ?? e).Message);
                return 1;
            }
        }

        /// <summary>Starts a connection and waits for its event; a failure's text is thrown.</summary>
        private static void Wait(Action<Action<string>> subscribe, Action start)
        {
            // This stays null on success, because the success handler passes null.
            string failure = null;
            using (var done = new ManualResetEvent(false))
            {
                // The callback stores the text before it sets the event, so the waiting thread
                // reads failure only after it has been written.
                subscribe(text => { failure = text; done.Set(); });
                start();
                // The call fails when 30 seconds pass with no event, which gives the "No answer"
                // text, or when the event carried a text. A null text means success.
                if (!done.WaitOne(30000) || failure != null)
                {
                    throw new Exception(failure ?? "No answer from the gateway.");
                }
            }
        }

        /// <summary>The host the jobs use, reached through the gateway (which records it).</summary>
        private static HostManager Host()
        {
            // The first call connects and later calls reuse the same manager. s_Host is assigned
            // only after Wait returns, so a failed connect leaves it null and the next call tries
            // again.
            if (s_Host == null)
            {
                var host = new HostManager();
                Wait(done => { host.ProxyConnectSucceededEvent += (s, e) => done(null); host.ProxyConnectFailedEvent += (s, e) => done(e.Message); },
                    () => host.ConnectToHost("SSL", "localhost", HostId.ToString(), s_Account, s_Password));
                s_Host = host;
            }
            return s_Host;
        }

        private static void Groups()
        {
            // Calling Host() first makes sure the host connection exists before HostId is added to
            // a group.
            string hostKey = Host().HostKey;
            // The group is made under the all-hosts group, and its Guid is the key for the update,
            // member and delete calls that follow.
            Guid group = s_Gateway.AddGroup("Example group", "made by the example", Guid.Parse(GatewayManager.m_AllHostGroupId), GroupType.groupTypeNormal);
            s_Gateway.UpdateGroup(group, "Example group", "renamed by the example", true);
            s_Gateway.AddGroupMember(HostId.ToString(), group);
            // The membership is read back through the data layer, not the gateway; the group shows
            // its renamed description here.
            Console.WriteLine("host {0} is in: {1}", hostKey, string.Join(", ", new PrxGroupDataManager().GetGroupForHost(0, HostId, true).Select(g => g.GroupName + " (" + g.GroupDescription + ")")));
            s_Gateway.RemoveGroupMember(HostId.ToString(), group);
            s_Gateway.DeleteGroup(group);
            // This listing is taken after the delete, so the example group should no longer
            // appear.
            Console.WriteLine("groups now: " + string.Join(", ", new PrxGroupDataManager().GetGroup(0, UserCategoryEnum.OrgChartAdministrator, null, true, false).Select(g => g.GroupName)));
            try
            {
                // The parent Guid is new, so it matches no group. The refusal arrives as a
                // ProxySDKException, and its inner exception's message is printed.
                s_Gateway.AddGroup("Orphan", string.Empty, Guid.NewGuid(), GroupType.groupTypeNormal);
            }
            catch (ProxySDKException e)
            {
                Console.WriteLine("a group under an unknown group: " + e.InnerException.Message);
            }
        }

        private static void Settings()
        {
            // The settings are read, one value is changed on the returned object, and the object
            // is written back as public settings. They are then read again, so the printout shows
            // what was stored.
            ProxySetting settings = s_Gateway.GetSettings(Locale, "Proxy");
            Console.WriteLine("gateway name: " + settings.GatewayName.Value);
            settings.GatewayName.Value = "example-gw";
            s_Gateway.SetGatewaysettings(settings, SettingGroup.PublicSettings);
            Console.WriteLine("gateway name now: " + s_Gateway.GetSettings(Locale, "Proxy").GatewayName.Value);
        }

        private static void Schedules()
        {
            // The schedule fields are text: "*" for months and days of month, days of week 1-5,
            // hour 6 and minute 30.
            s_Gateway.AddPollingSchedule(new GatewayPollSchedule
            {
                Protocol = "TCP", Address = "10.0.0.0/24",
                PollSchedule = new GatewaySchedule { Months = "*", DaysOfMonth = "*", DaysOfWeek = "1-5", Hours = "6", Minutes = "30" },
            });
            // Single requires this to be the only polling schedule. It throws if there are none or
            // several, for example when a schedule was left behind by an earlier run that stopped
            // before its remove.
            GatewayPollSchedule schedule = s_Gateway.GetPollingSchedules(Locale).Single();
            Console.WriteLine("poll schedule {0}: {1} {2} at {3}:{4} on days {5}", schedule.Key, schedule.Protocol, schedule.Address,
                schedule.PollSchedule.Hours, schedule.PollSchedule.Minutes, schedule.PollSchedule.DaysOfWeek);
            // The schedule is removed by the Key the gateway gave it, so the count printed next
            // should be one lower.
            s_Gateway.RemovePollingSchedule(schedule.Key);
            Console.WriteLine("poll schedules now: " + s_Gateway.GetPollingSchedules(Locale).Count);
        }

        private static void Recordings()
        {
            // Called only to make sure the host is connected before a recording of HostId starts.
            Host();
            // The returned id is a Guid in text form. The stop time of 5 is changed to 10 before
            // the database is read, so the printed RelativeStopTime shows the adjusted value.
            string recording = s_Gateway.StartRecording(5, HostId.ToString(), "example");
            s_Gateway.AdjustRecording(10, recording);
            RecordingData live = new PrxActiveDataManager().GetActiveRecordingById(Guid.Parse(recording));
            Console.WriteLine("recording {0} of host {1}, stops after {2} s, started by {3}", live.Id, live.HostKey, live.RelativeStopTime, live.StartedBy);
            s_Gateway.StopRecording(recording);
            // The active recording is looked up again after the stop; this prints whether any
            // entry is still found.
            Console.WriteLine("still recording: " + (new PrxActiveDataManager().GetActiveRecordingById(Guid.Parse(recording)) != null));
        }

        private static void Permissions()
        {
            // The security manager is built from the rights lists the gateway returned at sign-in.
            var security = new ProxySecurityManager(s_Gateway.GatewayRightsList);
            int total;

            // The gateway's own data permission, for the account signed in.
            var data = new GatewayDataRights(3, s_Identity, s_Account, s_Sid, Environment.MachineName, ProxyAccountType.User) { CurrentState = DataState.New };
            security.SetGatewaySecurity(new ProxyGatewaySecurity { DataRights = data }, true, false, false);
            // The token id is looked up from the SID and is passed, with the identity, to the
            // permission query.
            int token = new ProxyDataManager().GetTokenId(s_Sid);
            Console.WriteLine("gateway data access: " + security.GetGatewayPermission(s_Account, s_Sid, (int)s_Gateway.UserCategory, token, s_Identity).DataMaxAccess);

            // A group's permission on its hosts, and a host's own.
            Guid group = s_Gateway.AddGroup("Secured group", string.Empty, Guid.Parse(GatewayManager.m_AllHostGroupId), GroupType.groupTypeNormal);
            security.SetGroupSecurity(new GroupSecurity(group)
            {
                GroupRights = new GroupRightsCollection { new GroupRights(1, s_Identity, s_Account, s_Sid, Environment.MachineName, ProxyAccountType.User, false, Guid.Empty, null) { CurrentState = DataState.New } },
                HostRights = new HostRightsCollection(),
                SessionRights = new SessionRightsCollection(),
            }, group, true, true, false, false);
            // Single requires exactly one group rights entry, the one just set for this account.
            GroupRights groupRights = security.GetGroupSecurity(1, 10, null, group, Locale, out total).GroupRights.Single();
            // GetPermissionText turns the entry's access mask and rights key into readable text in
            // the chosen locale.
            Console.WriteLine("group {0}: {1} has {2}", group, groupRights.AccountName, security.GetPermissionText(groupRights.AccessMask, groupRights.GeneralRightsKey, Locale));

            Host();
            security.SetHostSecurity(new HostSecurity(HostId)
            {
                HostRights = new WksHostRightsCollection { new WksHostRights(7, s_Identity, s_Account, s_Sid, Environment.MachineName, ProxyAccountType.User, false, Guid.Empty, null) { CurrentState = DataState.New } },
                SessionRights = new WksSessionRightsCollection(),
            }, HostId, true, true, false);
            // Only entries that are not inherited are kept, and Single requires exactly one of
            // them, the entry set just above.
            WksHostRights hostRights = security.GetHostSecurity(1, 10, null, HostId, Locale, out total).HostRights.Single(r => !r.IsInherited);
            Console.WriteLine("host {0}: {1} has mask {2}", HostId, hostRights.AccountName, hostRights.AccessMask);
            // The group is deleted once its rights have been read back; the host was never made a
            // member of it.
            s_Gateway.DeleteGroup(group);

            // The host's own administrators, kept by the host.
            var hostSecurity = new ProxyHostSecurityManager(Host());
            hostSecurity.SetRemoteHostSecurity(new RemoteHostSecurity
            {
                HostAdminRights = new HostAdminRightsCollection { new HostAdminRights(2, s_Identity, s_Account, s_Sid, ProxyAccountType.User, false, Guid.Empty, null, PropagationType.None, System.Security.AccessControl.AceType.AccessAllowed, null) { CurrentState = DataState.Created } },
                HostServiceRights = new HostServiceRightsCollection(),
                HostSettingsRights = new HostSettingsRightsCollection(),
            }, false, false, false, false, true, true);
            // Single requires exactly one administrator entry in what the host returns.
            HostAdminRights admin = hostSecurity.GetRemoteHostSecurity(Locale, false, false, true).HostAdminRights.Single();
            Console.WriteLine("host administrators: {0} with mask {1}", admin.AccountName, admin.AccessMask);
        }

        private static void Licence()
        {
            GatewayLicense licence = s_Gateway.GetLicenses(true);
            Console.WriteLine("licence valid: {0}, managed hosts: {1}, keys: {2}", licence.IsLicenseValid, licence.MaxManagedHostsCount, licence.LicenseKeys.Count);
            try
            {
                // The key is made up, and any refusal arrives as a ProxySDKException. Its HRESULT
                // prints as eight hex digits, so 42 would show as 0x0000002A.
                s_Gateway.AddLicense("EXAMPLE-LICENCE-KEY");
            }
            catch (ProxySDKException e)
            {
                Console.WriteLine("adding a licence: {0} 0x{1:X8} {2}", e.Message, e.PrxHResult, e.PrxErrorInfo);
            }
        }

        private static void Alerts()
        {
            // For each collection the helper supports, this prints the collection's display name
            // and the display names of its actions.
            var alerts = new AlertHelper(Locale);
            foreach (ProxySDKv10.GatewayCollection collection in alerts.SupportedCollections)
            {
                Console.WriteLine("{0}: {1}", alerts.CollectionDisplayName(collection),
                    string.Join(", ", alerts.SupportedActions(collection).Select(a => alerts.ActionDisplayName(alerts.ActionName(a)))));
            }
        }

        private static void Hosts()
        {
            HostManager host = Host();
            // The last two arguments are date-time and time format strings; the same ones are used
            // when the settings are read back.
            HostSetting settings = host.GetHostSettings(Locale, "Proxy", HostId.ToString(), false, "yyyy-MM-dd HH:mm", "HH:mm");
            Console.WriteLine("host station name: " + settings.StationName.Value);
            settings.StationName.Value = "example-host";
            host.SetHostSettings(settings, Locale, false, HostSettingGroup.Appearance);
            // The settings are read again after the write, so the printout shows the stored
            // station name.
            Console.WriteLine("host station name now: " + host.GetHostSettings(Locale, "Proxy", HostId.ToString(), false, "yyyy-MM-dd HH:mm", "HH:mm").StationName.Value);

            string key = HostId.ToString();
            // All three calls take the host's id as text, the same key used at connect.
            s_Gateway.MoveHostToManaged(key);
            s_Gateway.QueueHostStatusUpdate(key);
            s_Gateway.SendWOL(key);
            // Whether the host is managed is read through the data layer after the move.
            Console.WriteLine("managed: " + new PrxHostDataManager().GetHostById(HostId, UserCategoryEnum.OrgChartAdministrator, TimeSpan.Zero, "yyyy-MM-dd", 0, false).IsManaged);
            s_Gateway.DeleteHost(key);
            // The lookup is repeated after DeleteHost; this prints whether the host is still
            // found.
            Console.WriteLine("host still recorded: " + (new PrxHostDataManager().GetHostById(HostId, UserCategoryEnum.OrgChartAdministrator, TimeSpan.Zero, "yyyy-MM-dd", 0, false) != null));
        }

        /// <summary>The system information collector run into the reports folder, which is listed.</summary>
        private static void Report()
        {
            var reports = new WCReportHelper();
            // Only the handler is attached, and BeginSysInfoReport is the start action. Events
            // with status 0 that don't flag the available-reports list are ignored, so Wait goes
            // on until the list changes, a status is nonzero, or 30 seconds pass.
            Wait(done => reports.ReportChangedEvent += (s, e) =>
            {
                // Status is checked before the flags, so an event with a nonzero status ends the
                // wait as a failure even if it also flags the reports list.
                if (e.Report.Status != 0)
                {
                    done(string.Format("The system information report failed: 0x{0:X8}", e.Report.Status));
                }
                else if ((e.Flags & (int)WCReportProperty.wcreportpropAvailableReports) != 0)
                {
                    done(null);
                }
            }, reports.BeginSysInfoReport);
            // The reports are listed only after Wait returned without a failure.
            foreach (WCReport report in reports.GetReports())
            {
                Console.WriteLine("{0}: {1} bytes", report.Filename, report.SizeBytes);
            }
        }
    }
}
