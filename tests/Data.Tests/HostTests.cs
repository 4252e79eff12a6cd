/*
 * Builds a group with three managed workstations and pages through them with the host data
 * manager's search criteria. The checks cover total count, sort order, the fallback for an unknown
 * sort, the station name filter, and lookups by id and by name.
 */
using System;
using System.Linq;
using Proxy.Common.Enums;
using Proxy.Data;
using Proxy.Entity.Web;
using Xunit;

namespace Data.Tests
{
    /// <summary>
    /// Host search, sorting and paging.
    /// </summary>
    [Collection("farm")]
    public class HostTests
    {
        readonly FarmDatabase farm;

        public HostTests(FarmDatabase farm)
        {
            this.farm = farm;
        }

        [Fact]
        public void HostsOfAGroupArePagedInSortOrder()
        {
            Guid group = Guid.NewGuid();
            using (var groups = new PrxGroupDataManager(farm.ConnectionString))
            using (var hosts = new PrxHostDataManager(farm.ConnectionString))
            {
                groups.InsertGroup(group, Guid.Empty, "paging", "", 0, true);
                foreach (string name in new[] { "pg-b", "pg-a", "pg-c" })
                {
                    Guid id = Guid.NewGuid();
                    farm.Execute("INSERT INTO PrxWorkstation (WorkstationId, StationName, IsManaged) VALUES (@p0, @p1, true)", id, name);
                    groups.AddGroupMember(group, id);
                }
                // Three hosts sorted descending give pg-c and pg-b on page 1, and pg-a alone on
                // page 2 of two rows, while total still counts all three.
                var criteria = new UserHostSearchCriteria { GroupId = group, PageNumber = 2, RowsPerPage = 2, SortExpression = "StationName DESC", DisplayAllActiveRecording = true };

                var page = hosts.GetHostForGroup(criteria, out int total);
                Assert.Equal(3, total);
                Assert.Equal("pg-a", page.Single().StationName);

                // An unknown sort column falls back to the station name, ascending.
                criteria.SortExpression = "StationName; DROP TABLE PrxWorkstation";
                criteria.PageNumber = 1;
                // Sorted ascending, page 1 of two rows is pg-a then pg-b.
                Assert.Equal(new[] { "pg-a", "pg-b" }, hosts.GetHostForGroup(criteria, out total).Select(h => h.StationName));

                criteria.StationName = "pg-c";
                Guid c = hosts.GetHostForGroup(criteria, out total).Single().HostId;
                Assert.Equal("pg-c", hosts.GetHostById(c, UserCategoryEnum.OrgChartAdministrator, TimeSpan.Zero, "G", 0, false).StationName);
                // The lookup by name matches pg-c despite the different case.
                Assert.Single(hosts.GetHostByStationName("PG-C", UserCategoryEnum.OrgChartAdministrator, TimeSpan.Zero, "G", 0, true));
                // A WorkstationId that is not a GUID makes the search throw.
                Assert.Throws<FormatException>(() => hosts.GetHostForGroup(new UserHostSearchCriteria { WorkstationId = "x" }, out total));
            }
        }
    }
}
