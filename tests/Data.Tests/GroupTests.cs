/*
 * Builds a three-level group tree under a fresh top group and puts one workstation in the middle
 * group. It then checks how the group data manager reports levels, children and host counts, how
 * membership is counted and removed, and that a group cannot be moved under its own descendant.
 */
using System;
using System.Linq;
using Proxy.Data;
using Proxy.PrxException;
using Xunit;

namespace Data.Tests
{
    /// <summary>
    /// The group tree and its hosts.
    /// </summary>
    [Collection("farm")]
    public class GroupTests
    {
        readonly FarmDatabase farm;

        public GroupTests(FarmDatabase farm)
        {
            this.farm = farm;
        }

        [Fact]
        public void GroupTreeIsReadLevelByLevelWithItsHosts()
        {
            Guid top = Guid.NewGuid(), middle = Guid.NewGuid(), bottom = Guid.NewGuid(), host = Guid.NewGuid();
            farm.Execute("INSERT INTO PrxWorkstation (WorkstationId, StationName) VALUES (@p0, 'grp-host')", host);
            using (var groups = new PrxGroupDataManager(farm.ConnectionString))
            using (var hosts = new PrxHostDataManager(farm.ConnectionString))
            {
                groups.InsertGroup(top, Guid.Empty, "top", "", 0, true);
                groups.InsertGroup(middle, top, "middle", "", 0, true);
                groups.InsertGroup(bottom, middle, "bottom", "", 0, true);
                groups.AddGroupMember(middle, host);

                // Read from top and sorted by Level, top itself is left out: middle is level 1
                // with a child and one host, and bottom is level 2 with neither.
                var tree = groups.GetGroupForUser(0, 0, "Level", null, null, top, null, false, false);
                Assert.Equal(new[] { ("middle", 1, true, 1), ("bottom", 2, false, 0) },
                    tree.Select(g => (g.GroupName, g.Level, g.HasChildren, g.HostCount)));
                // The 1 limits the read to level 1, leaving only middle.
                Assert.Single(groups.GetGroupForUser(0, 0, null, null, null, top, 1, false, false));
                Assert.Equal(middle, groups.GetGroupForHost(0, host, false).Single().GroupId);
                // The host data manager sees the membership that the group data manager added.
                Assert.Equal(1, hosts.MembershipCount(host));

                groups.RemoveGroupMember(middle, host);
                Assert.Equal(0, hosts.MembershipCount(host));
                // Moving top under bottom, which is its own descendant, is refused.
                Assert.Throws<ProxyDataException>(() => groups.UpdateGroup(top, bottom, "top", "", 0, true));
            }
        }
    }
}
