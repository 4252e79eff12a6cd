/*
 * Inserts two recorded sessions on one workstation and reads them through the session data
 * manager: by search criteria, by id and as a list of ids.
 */
using System;
using System.Linq;
using Proxy.Data;
using Proxy.Entity.Web;
using Xunit;

namespace Data.Tests
{
    /// <summary>
    /// Recorded sessions.
    /// </summary>
    [Collection("farm")]
    public class SessionTests
    {
        readonly FarmDatabase farm;

        public SessionTests(FarmDatabase farm)
        {
            this.farm = farm;
        }

        [Fact]
        public void SessionsAreSearchedByHostAndDuration()
        {
            Guid host = Guid.NewGuid(), shortOne = Guid.NewGuid(), longOne = Guid.NewGuid();
            farm.Execute("INSERT INTO PrxWorkstation (WorkstationId, StationName) VALUES (@p0, 'ses-host')", host);
            farm.Execute("INSERT INTO PrxSession (SessionId, WorkstationId, StartTime, Duration, SizeBytes) VALUES " +
                "(@p0, @p2, '2026-01-01 10:00', 5000, 2048000), (@p1, @p2, '2026-01-01 11:00', 90000, 1000)", shortOne, longOne, host);
            using (var sessions = new PrxSessionDataManager(farm.ConnectionString))
            {
                // Searches on the workstation with StartRecSpan 60 and a two-hour local time
                // offset.
                var criteria = new UserSessionSearchCriteria { WorkstationId = host.ToString(), StartRecSpan = 60, LocalTimeOffset = TimeSpan.FromHours(2), DateTimeFormat = "G" };
                var found = sessions.GetSessionForCriteria(criteria, 0, out int total).Single();
                // Durations are stored as 5000 and 90000 and only the second matches; it reads
                // back as 90, the stored value divided by 1000.
                Assert.Equal((1, longOne, 90d), (total, found.SessionId, found.Duration));

                var byId = sessions.GetSessionById(shortOne, TimeSpan.Zero, "G");
                // 2048000 bytes divided by 1024 is 2000, shown as "2000 KB".
                Assert.Equal("2000 KB", byId.SizeBytesDisplay);
                // An unknown id gives null instead of throwing.
                Assert.Null(sessions.GetSessionById(Guid.NewGuid(), TimeSpan.Zero, "G"));
                // The 10:00 session is expected before the 11:00 one.
                Assert.Equal(new[] { shortOne, longOne }, sessions.GetAllSessionId(host));
            }
        }
    }
}
