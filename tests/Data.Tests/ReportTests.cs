/*
 * Seeds events, connections, a recording and a licence event for one unique user, then reads each
 * report for March with paging and filters. The April event checks that the end of the range is
 * applied.
 */
using System;
using System.Linq;
using Proxy.Data;
using Xunit;

namespace Data.Tests
{
    /// <summary>
    /// Event, connection, recording and licence event reports.
    /// </summary>
    [Collection("farm")]
    public class ReportTests
    {
        readonly FarmDatabase farm;

        public ReportTests(FarmDatabase farm)
        {
            this.farm = farm;
        }

        [Fact]
        public void ReportsAreFilteredByTimeAndPaged()
        {
            // Eight hex characters of a GUID keep the user unique across runs in the shared farm.
            string user = "rep" + Guid.NewGuid().ToString("N").Substring(0, 8);
            farm.Execute("INSERT INTO PrxEventData (EventId, ClientUser, StartTime, ConnectTime, EventType, Protocol) VALUES " +
                "(@p1, @p0, '2025-03-01 10:00', '2025-03-01 10:00', 1, 'IP'), (@p2, @p0, '2025-03-02 10:00', '2025-03-02 10:00', 2, 'TCP'), " +
                "(@p3, @p0, '2025-04-01 10:00', '2025-04-01 10:00', 1, 'TCP')", user, Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
            farm.Execute("INSERT INTO PrxConnectionData (ClientUser, BeginTime, ConnectionStatus) VALUES (@p0, '2025-03-01 09:00', true), (@p0, '2025-03-01 09:30', false)", user);
            farm.Execute("INSERT INTO PrxRecordingEvent (ClientUser, AuditTime, Protocol, SessionId) VALUES (@p0, '2025-03-05 09:00', 'IP', 's1')", user);
            farm.Execute("INSERT INTO PrxLicenseEvent (ClientUser, LicenseExceedTime, EventId, UserCategory, MaxLicenseCount) VALUES (@p0, '2025-03-05 09:00', 7, 1, 10)", user);
            DateTime from = new DateTime(2025, 3, 1), to = new DateTime(2025, 3, 31);
            using (var reports = new PrxReportDataManager(farm.ConnectionString))
            {
                // Page 1 of one row, sorted by StartTime descending: the March 1 and March 2
                // events count and April 1 falls outside, so total is 2 and the single row is the
                // March 2 TCP event.
                var events = reports.GetEventData(1, 1, "StartTime DESC", user, null, null, from, to, null, null, "", "", "", out int total, TimeSpan.Zero, "G");
                Assert.Equal(2, total);
                Assert.Equal("TCP", events.Single().Protocol);
                // Filtering on event type "1" leaves the March 1 event, whose stored protocol IP
                // is expected to read back as UDP.
                Assert.Equal("UDP", reports.GetEventData(1, 10, null, user, null, null, from, to, null, null, "1", "", "", out total, TimeSpan.Zero, "G").Single().Protocol);

                // The status filter 1 keeps one of the two connections, one stored true and the
                // other false.
                Assert.Single(reports.GetConnectionData(1, 10, null, user, null, null, from, to, 1, null, out total, TimeSpan.Zero, "G"));
                // The recording was stored with protocol IP and is also expected back as UDP.
                Assert.Equal("UDP", reports.GetRecordingEventData(1, 10, null, user, null, null, null, from, to, out total, TimeSpan.Zero, "gw", "G").Single().Protocol);
                // Licence events are filtered on event id: 7 matches the stored row and 8 matches
                // none.
                Assert.Single(reports.GetLicenseEvent(1, 10, null, user, null, null, from, to, 7, out total, TimeSpan.Zero, "G"));
                Assert.Empty(reports.GetLicenseEvent(1, 10, null, user, null, null, from, to, 8, out total, TimeSpan.Zero, "G"));
            }
        }
    }
}
