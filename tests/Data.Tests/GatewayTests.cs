/*
 * Checks the gateway data manager's view of gateway components and their login protocols, using
 * rows inserted straight into the shared farm database. Also checks that the token id of a SID
 * list depends only on the set of SIDs.
 */
using System;
using System.Linq;
using Proxy.Data;
using Proxy.PrxException;
using Xunit;

namespace Data.Tests
{
    /// <summary>
    /// Gateways, the protocols users log in on, and the gateway statistics.
    /// </summary>
    [Collection("farm")]
    public class GatewayTests
    {
        readonly FarmDatabase farm;

        public GatewayTests(FarmDatabase farm)
        {
            this.farm = farm;
        }

        [Fact]
        public void GatewaysAndTheirProtocolsAreRead()
        {
            Guid gateway = Guid.NewGuid();
            farm.Execute("INSERT INTO PrxComponent (ComponentId, ComponentType, ServerName, RunAs, ComponentVersion) VALUES (@p0, 0, 'gw1', 'svc', '9.0')", gateway);
            // Protocol rows may already exist from another test in the farm collection, so
            // conflicts are ignored.
            farm.Execute("INSERT INTO PrxGatewayProtStatus (ProtocolName, ActualPort, ProtocolStatus) VALUES ('TCP', 2303, 1), ('HTTP', 80, 0) ON CONFLICT DO NOTHING");
            using (var gateways = new PrxGatewayDataManager(farm.ConnectionString))
            {
                var read = gateways.GetGateway(gateway);
                // No display name was inserted, and the server name is expected in its place.
                Assert.Equal(("gw1", "gw1", "svc", "9.0"), (read.DisplayName, read.ServerName, read.RunAs, read.GatewayVersion));
                Assert.Throws<ProxyDataException>(() => gateways.GetGateway(Guid.NewGuid()));

                var logins = gateways.GetLoginGateway().Where(l => l.GatewayId == gateway).ToList();
                // Entries come in ProtocolOrder; ProtocolStatus 1 reads as enabled and 0 as
                // disabled.
                Assert.Equal(new[] { ("HTTP", 80, false, 1), ("TCP", 2303, true, 2) }, logins.Select(l => (l.ProtocolName, l.Port, l.IsEnabled, l.ProtocolOrder)));

                // The active recordings statistic appears only when the flag is true.
                var stats = gateways.GetGatewayStatistics(false);
                Assert.DoesNotContain(stats, s => s.SettingDescription == "Number of active recordings");
                Assert.Contains(gateways.GetGatewayStatistics(true), s => s.SettingDescription == "Number of active recordings");
            }
        }

        [Fact]
        public void TokenOfSameSidsInAnyOrderIsTheSame()
        {
            using (var dm = new ProxyDataManager(farm.ConnectionString))
            {
                // Order, blanks around a SID and a repeated SID all give the same token.
                Assert.Equal(dm.GetTokenId("S-1-2,S-1-3"), dm.GetTokenId("S-1-3, S-1-2,S-1-3"));
                // A list holding no SID at all fails.
                Assert.ThrowsAny<Exception>(() => dm.GetTokenId(" , "));
            }
        }
    }
}
