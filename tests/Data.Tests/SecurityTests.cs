/*
 * Creates a fresh account and token per test through the proxy data manager, saves access masks on
 * the gateway, on groups and on hosts, and reads the effective permissions back. The group test
 * builds a parent group, a child group and a host in the child. It follows how masks spread by
 * propagation type, how a host's own entry replaces the inherited ones, and what survives once the
 * child stops inheriting.
 */
using System;
using System.Linq;
using Proxy.Common.Enums;
using Proxy.Data;
using Xunit;

namespace Data.Tests
{
    /// <summary>
    /// Gateway, group and host rights, written and read the way the security helper calls them.
    /// </summary>
    [Collection("farm")]
    public class SecurityTests
    {
        readonly FarmDatabase farm;

        public SecurityTests(FarmDatabase farm)
        {
            this.farm = farm;
        }

        /// <summary>
        /// A new account and the token of its SID (with a second SID).
        /// </summary>
        (int token, int identity) NewUser(ProxyDataManager dm)
        {
            // "S-1-5-" is six characters long, so the name suffix below is the first eight hex
            // digits of the GUID.
            string sid = "S-1-5-" + Guid.NewGuid().ToString("N");
            int identity = dm.SaveAccount("user" + sid.Substring(6, 8), sid, "TEST", ProxyAccountType.acctypeUser, null);
            // The token covers this SID and a second one.
            return (dm.GetTokenId(sid + ",S-1-1-0"), identity);
        }

        [Fact]
        public void GatewayRightsAreSavedReadAndRemoved()
        {
            using (var dm = new ProxyDataManager(farm.ConnectionString))
            {
                var (token, identity) = NewUser(dm);
                dm.SaveDataSecurity(identity, 3);
                dm.SaveSettingSecurity(identity, 1);
                dm.SaveOperationSecurity(identity, 4);
                // Masks 3, 1 and 4 are saved on the account and read back through the token built
                // from the account's SID.
                dm.GetGatewayPermission(token, 0, out int data, out int setting, out int operation);
                Assert.Equal((3, 1, 4), (data, setting, operation));

                // The paged listing over a wide row range holds the entry with the same three
                // masks.
                var ace = dm.GetGatewaySecurity(0, 99999, null, null, null, out int total).Single(a => a.IdentityId == identity);
                Assert.Equal((3, 1, 4), (ace.DataServicesAccessMask, ace.SettingsAccessMask, ace.OperationsAccessMask));
                Assert.True(total >= 1);

                // Removing only the data services type leaves settings at 1 and operations at 4.
                dm.RemoveSecurity(identity, ProxySecurityType.sectypeGatewayDataServices, null);
                dm.GetGatewayPermission(token, 0, out data, out setting, out operation);
                Assert.Equal((0, 1, 4), (data, setting, operation));
            }
        }

        [Fact]
        public void GroupRightsPropagateToSubGroupsAndHostsUntilInheritanceIsCut()
        {
            Guid parent = Guid.NewGuid(), child = Guid.NewGuid(), host = Guid.NewGuid();
            farm.Execute("INSERT INTO PrxWorkstation (WorkstationId, StationName) VALUES (@p0, 'sec-host')", host);
            using (var groups = new PrxGroupDataManager(farm.ConnectionString))
            using (var dm = new ProxyDataManager(farm.ConnectionString))
            {
                groups.InsertGroup(parent, Guid.Empty, "sec-parent", "", 0, true);
                groups.InsertGroup(child, parent, "sec-child", "", 0, true);
                groups.AddGroupMember(child, host);
                var (token, identity) = NewUser(dm);
                // Group access 1 applies to the parent only, while host access 2 and session
                // access 4 reach sub-groups and hosts.
                dm.SaveGroupGroupSecurity(identity, 1, parent, (byte)PropagationType.ThisObjectOnly, true);
                dm.SaveGroupHostSecurity(identity, 2, parent, (byte)PropagationType.ThisGroupSubGroupsAndHosts, true);
                dm.SaveGroupSessionSecurity(identity, 4, parent, (byte)PropagationType.ThisGroupSubGroupsAndHosts, true);

                // The child therefore gets 0, 2 and 4, and the host in it gets 2 and 4.
                dm.GetGroupPermission(child, token, 0, out int groupAccess, out int hostAccess, out int sessionAccess);
                Assert.Equal((0, 2, 4), (groupAccess, hostAccess, sessionAccess));
                dm.GetHostPermission(host, 0, token, out hostAccess, out sessionAccess);
                Assert.Equal((2, 4), (hostAccess, sessionAccess));
                // The child's single entry is reported as inherited and points at the parent.
                var inherited = dm.GetGroupSecurity(1, 10, "AccountName", child, null, null, out int total).Single();
                Assert.True(inherited.IsInherited);
                Assert.Equal(parent, inherited.ParentId);
                Assert.Single(dm.GetHostSecurity(1, 10, null, null, identity, true, out total));

                // The host's own entry of 8 gives host access 8 and session access 0, so it
                // replaces the inherited masks rather than combining with them.
                dm.SaveHostHostSecurity(identity, 8, host, false);
                dm.GetHostPermission(host, 0, token, out hostAccess, out sessionAccess);
                Assert.Equal((8, 0), (hostAccess, sessionAccess));

                // Cutting inheritance keeps only the entries made the group's own.
                dm.ConvertGroupInheritenceAce(child, ProxySecurityType.sectypeGroupHostAccess);
                groups.SetGroupInheritanceFlag(child, false);
                dm.GetGroupPermission(child, token, 0, out groupAccess, out hostAccess, out sessionAccess);
                // Only the host access type was converted, so its 2 stays, while the session mask
                // 4, still inherited, is lost.
                Assert.Equal((0, 2, 0), (groupAccess, hostAccess, sessionAccess));
            }
        }

        [Fact]
        public void HostRightsOnAnUnknownHostAreRefused()
        {
            using (var dm = new ProxyDataManager(farm.ConnectionString))
            {
                // Saving rights for a host id that no workstation has fails.
                Assert.ThrowsAny<Exception>(() => dm.SaveHostHostSecurity(1, 1, Guid.NewGuid(), true));
            }
        }
    }
}
