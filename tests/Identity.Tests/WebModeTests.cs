/*
 * Runs the library in web mode against a PimSite on a fresh port for every test, since xUnit
 * creates and disposes a class instance per test. Checks that lookups, discovery values and token
 * checks come from the site's answers. Also checks which requests the site received.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Proxy.Identity.PIMInterfaceLib;
using ProxySDKv10;
using Xunit;

namespace Identity.Tests
{
    /// <summary>
    /// Web mode (server URL set): 031 against the site's API and sign-in service (PimSite).
    /// </summary>
    public class WebModeTests : IDisposable
    {
        readonly PimSite site = new PimSite();
        readonly Gateway log = new Gateway();
        readonly PIMInterface pim;

        public WebModeTests()
        {
            // The trailing slash is removed from the server URL, and requests still arrive under
            // /pim/ as Serve expects.
            pim = Gateway.Create(site.Url.TrimEnd('/'), PIMLocalAccessFlags.None, log);
        }

        public void Dispose()
        {
            site.Dispose();
        }

        [Fact]
        public void LookupsGoToTheSiteApiWithTheClientsCredentials()
        {
            Assert.Equal("CORP (corp.test),LAB (lab.test)", pim.accountAuthorities);
            Assert.Equal("CORP (corp.test)", pim.computerAuthorities);
            // The space and flags travel in the query: "al ice" comes back in the name, and Users
            // | Groups arrives as 3, which the site echoes as friendlyName.
            IPIMAccount found = pim.SearchForAccounts("CORP (corp.test)", "al ice", PIMSearchFlags.Users | PIMSearchFlags.Groups, 5).Item(0);
            Assert.Equal(new object[] { "CORP\\al ice", "CORP (corp.test)", "3", "S-1-5-21-1-2-3-500", true },
                new object[] { found.name, found.authority, found.friendlyName, found.accountID, found.isGroup });
            Assert.Equal("CN=WS 01,CN=Computers,DC=corp,DC=test", pim.GetDistinguishedNameForComputer("CORP (corp.test)", "WS 01"));
            Assert.Equal("CN=Staff,DC=corp,DC=test;CN=Lab,DC=corp,DC=test", pim.GetMembershipsForComputer("CORP (corp.test)", "WS01"));
        }

        [Fact]
        public void OperationModeAndSignOnInfoComeFromDiscovery()
        {
            Assert.Equal("domain", pim.GetPIMOperationMode);
            Assert.Equal("True", pim.GetPIMPreferUPNname);
            Assert.Equal("False", pim.GetPIMRequireLDAPS);
            var info = pim.GetPIMSignonInfo().Cast<IProxyNamedValue>().ToDictionary(v => v.name, v => v.value);
            // All six named values come from discovery, and a single discovery request serves
            // every getter in this test.
            Assert.Equal(6, info.Count);
            Assert.Equal(site.Url + "Logon", info["PIMSignonURL"]);
            Assert.Equal("ProxyPIM", info["PIMSignonCookie"]);
            Assert.Single(site.Requests, r => r.StartsWith("core/.well-known"));
        }

        [Fact]
        public void ValidTokenGivesTheAccountAndItsGroups()
        {
            string groups;
            // The current token with an empty refresh token: userinfo accepts it, so no token
            // request is made.
            IPIMAccount account = pim.ValidateToken("access-1", "", out groups);
            Assert.Equal(new[] { "alice@corp.test", "CORP (corp.test)", "Alice Archer", "alice@corp.test", "S-1-5-21-1-2-3-1104" },
                new[] { account.name, account.authority, account.friendlyName, account.emailAddress, account.accountID });
            Assert.Equal("CORP\\Staff", groups);
            Assert.DoesNotContain(site.Requests, r => r.StartsWith("core/connect/token"));
        }

        [Fact]
        public void RefusedAccessTokenIsRenewedWithTheRefreshToken()
        {
            // Makes the site refuse the library's token, forcing a refresh grant.
            site.AccessToken = "access-0";
            string groups;
            Assert.Equal("alice@corp.test", pim.ValidateToken("expired", "refresh-1", out groups).name);
            Assert.Single(site.Requests, r => r == "core/connect/token");

            string refreshOut;
            // Refreshing with the site's current token returns the new pair. The old refresh-1 is
            // then refused, so the last validation throws.
            string access = pim.RefreshToken(site.RefreshToken, out refreshOut);
            Assert.Equal(site.AccessToken, access);
            Assert.Equal(site.RefreshToken, refreshOut);
            Assert.Throws<COMException>(() => pim.ValidateToken("expired", "refresh-1", out groups));
        }
    }
}
