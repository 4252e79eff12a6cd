/*
 * Seeds the farm database with one row of each live-state kind (host service, concurrent user,
 * master, client, host connection and recording), linked by shared GUIDs and identity 41, then
 * reads them back through the active data manager. Host rights come from a token: the token is
 * fetched for a new SID and shown to see nothing. It is then granted host and session security on
 * the seeded workstation before the host-filtered readers are called. The asserts check filtering
 * by identity, token and host key, and every by-id lookup.
 */
using System;
using System.Linq;
using Proxy.Data;
using Xunit;

namespace Data.Tests
{
    /// <summary>
    /// The live state readers: hosts, masters, clients, host connections, recordings and licensed
    /// users.
    /// </summary>
    [Collection("farm")]
    public class ActiveTests
    {
        readonly FarmDatabase farm;

        public ActiveTests(FarmDatabase farm)
        {
            this.farm = farm;
        }

        [Fact]
        public void LiveStateIsReadForTheUserAndHost()
        {
            // Fresh GUIDs keep these rows apart from other tests' rows in the shared farm
            // database.
            Guid host = Guid.NewGuid(), gateway = Guid.NewGuid(), user = Guid.NewGuid(), master = Guid.NewGuid(), client = Guid.NewGuid(),
                recording = Guid.NewGuid(), connection = Guid.NewGuid(), service = Guid.NewGuid(), process = Guid.NewGuid();
            // The host key is the workstation id as text, so rows keyed by HostKey and rows keyed
            // by WorkstationId both point at the same host.
            string key = host.ToString();
            farm.Execute("INSERT INTO PrxWorkstation (WorkstationId, StationName) VALUES (@p0, 'live-host')", host);
            farm.Execute("INSERT INTO PrxActiveHost (Id, GatewayId, HostKey, EnumService, StartTime) VALUES (@p0, @p1, @p2, 2, now())", service, gateway, key);
            // The master and the client below both point at this concurrent user through
            // ConcurrentId, and the master and the recording carry its identity 41.
            farm.Execute("INSERT INTO PrxConcurrentUser (ConcurrentId, GatewayId, AuthenticatedUser, StartTime, IdentityId) VALUES (@p0, @p1, 'live-user', now(), 41)", user, gateway);
            farm.Execute("INSERT INTO PrxActiveMaster (Id, GatewayId, ProcessId, HostKey, MasterKey, Port, RC, StartTime, IdentityId, ConcurrentId) " +
                "VALUES (@p0, @p1, @p2, @p3, 'mk', 5500, true, now(), 41, @p4)", master, gateway, process, key, user);
            farm.Execute("INSERT INTO PrxActiveClient (Id, GatewayId, ProcessId, ApplicationName, StartTime, IdentityId, ConcurrentId) " +
                "VALUES (@p0, @p1, @p2, 'Web Console', now(), 42, @p3)", client, gateway, process, user);
            farm.Execute("INSERT INTO PrxActiveHostConnection (Id, GatewayId, WorkstationId, Port, IsControlConnection, StartTime) VALUES (@p0, @p1, @p2, 5500, true, now())", connection, gateway, host);
            farm.Execute("INSERT INTO PrxActiveRecording (Id, GatewayId, ProcessId, HostKey, WorkstationId, StartTime, IdentityId) VALUES (@p0, @p1, @p2, @p3, @p4, now(), 41)", recording, gateway, process, key, host);
            using (var dm = new ProxyDataManager(farm.ConnectionString))
            using (var active = new PrxActiveDataManager(farm.ConnectionString))
            {
                // A token sees the hosts it has rights on.
                string sid = "S-1-5-" + Guid.NewGuid().ToString("N");
                int token = dm.GetTokenId(sid);
                // The new token has no rights yet, so not even the seeded host is listed.
                Assert.Empty(active.GetActiveHostData(token, 1, 100, null, out int total, TimeSpan.Zero, "G"));
                // The account is saved under the token's SID, so the host and session rights
                // granted next apply to that token.
                int identity = dm.SaveAccount("live", sid, "TEST", Proxy.Common.Enums.ProxyAccountType.acctypeUser, null);
                dm.SaveHostHostSecurity(identity, 1, host, true);
                dm.SaveHostSessionSecurity(identity, 1, host, true);

                var masters = active.GetActiveHostData(token, 1, 100, null, out total, TimeSpan.Zero, "G");
                Assert.Equal("live-host", masters.Single(m => m.HostKey == key).HostName);

                // Without client rights a user sees only its own clients; masters stay listed.
                var clients = active.GetActiveClientData(41, false, true, 1, 100, null, out total, TimeSpan.Zero, "G");
                // The client belongs to identity 42, so identity 41 without client rights must not
                // see it, while its own master stays in the list.
                Assert.DoesNotContain(clients, c => c.Id == client);
                Assert.Contains(clients, c => c.Id == master);

                var concurrent = active.GetActiveConcurrentData(1, 100, null, out total, TimeSpan.Zero, "G").Single(u => u.ConcurrentId == user);
                // Three values are compared as one tuple: the two connection images and one
                // connected host for this user.
                Assert.Equal(("pwc", "prc", 1), (concurrent.WCGatewayConnectionImage, concurrent.GatewayRCConnectionImage, concurrent.ConnectedHostCount));
                var detail = active.GetActiveConcurrentDetailData(1, 10, out total, TimeSpan.Zero, user, 0, true, true, "G");
                // The user's master and client both carry its ConcurrentId, giving a total of two
                // detail rows.
                Assert.Equal((2, 1), (total, detail.First().TotalDataServiceCount));
                Assert.Equal((1, 1), (active.GetActiveConcurrentUserById(user).GatewayDataServices, active.GetActiveConcurrentUserById(user).MasterConnectionServices));

                Assert.Contains(active.GetActiveRecordings(41, false, 1, 100, null, out total, TimeSpan.Zero, token, key, "G"), r => r.Id == recording);
                Assert.Equal(host, active.GetActiveRecordingById(recording).WorkstationId);
                Assert.Equal("mk", active.GetActiveMasterServices(token, "mk", process, TimeSpan.Zero, "G").Single().MasterKey);
                Assert.Equal(5500, active.GetActiveMasterById(master).Port);
                Assert.Single(active.GetActiveHostServices(key, TimeSpan.Zero, "G"));
                Assert.Equal(key, active.GetActiveHostById(service).HostKey);
                Assert.Equal(gateway, active.GetActiveClientById(client).GatewayId);
                // The lookup takes the workstation id and a control-connection flag. Only a
                // control connection was seeded, so asking for a non-control one gives null.
                Assert.Equal(host, active.GetActiveHostConnectionById(host, true).WorkstationId);
                Assert.Null(active.GetActiveHostConnectionById(host, false));
                Assert.Contains(active.GetActiveHostConnectionData(token, 1, 100, null, out total, TimeSpan.Zero, true, "G"), c => c.Id == connection);
                // An outbound control connection is still listed as a control connection.
                farm.Execute("UPDATE PrxActiveHostConnection SET IsInbound = false WHERE Id = @p0", connection);
                // IsInbound is changed after the insert to check that the control flag is read
                // independently of direction.
                Assert.True(active.GetActiveHostConnectionData(token, 1, 100, null, out total, TimeSpan.Zero, true, "G").Single(c => c.Id == connection).IsControlConnection);
            }
        }
    }
}
