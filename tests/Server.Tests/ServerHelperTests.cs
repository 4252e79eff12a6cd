/*
 * Calls the installer's certificate, IIS, application pool, HTTP.SYS and account helpers directly
 * on the test machine and checks what they leave behind: certificates in the store, IIS bindings
 * and pools, registry values and URL reservations. TestMsi stands in for the installer session; it
 * answers message boxes with its Answer and records their text in Dialogs. Tests share the "Server
 * machine" collection, since they all change the same machine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Web.Administration;
using Microsoft.Win32;
using ProxyHelperManaged;
using PrxCertificateLib;
using Xunit;

namespace Server.Tests
{
    /// <summary>
    /// The setup helpers' certificate, IIS and HTTP.SYS jobs, as the installer calls them.
    /// </summary>
    [Collection("Server machine")]
    public class ServerHelperTests
    {
        readonly ServerMachine machine;

        public ServerHelperTests(ServerMachine Machine)
        {
            machine = Machine;
        }

        [Fact]
        public void SharedCertificateIsMadeOnceFoundByFqdnAndBoundToTheSitesHttpsPorts()
        {
            machine.NewWebSite();
            machine.ForgetCommonCertificate();
            // Eight hex digits of a new GUID make a name that no certificate from an earlier run
            // can match.
            string fqdn = "gw-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".test.local";
            var helper = new CommonHelper(new TestMsi());

            helper.CreateOrRegisterCommonCertificate(fqdn, "Proxy test");
            // The new certificate's hash is stored in the common product configuration, and its
            // thumbprint must match the certificate found by name.
            byte[] hash = new CommonProductConfiguration(true).CertificateHash;
            CertificateInfo made = new CertificateUtils().FindMatchingCertificates(fqdn).Single(c => c.MatchingFQDN);
            Assert.Equal(helper.ByteArrayToThumbPrintString(hash), made.Thumbprint);
            Assert.True(made.HasPrivateKey && made.CanBeUsed);
            Assert.Equal("Proxy test", made.FriendlyName);
            Assert.True(new CertificateUtils().GetCertificateX509(made.Thumbprint).HasPrivateKey);

            // A second call with the same name finds the registered certificate and makes none:
            // still only one certificate matches.
            helper.CreateOrRegisterCommonCertificate(fqdn, "Proxy test");
            Assert.Single(new CertificateUtils().FindMatchingCertificates(fqdn), c => c.MatchingFQDN);

            // The ports are one comma-separated string. Afterwards the site has exactly these two
            // bindings, so the site's earlier binding is gone and both use the shared
            // certificate's hash.
            helper.UpdateWebSiteToHttps("Proxy Web", "443,8443", "#10");
            Binding[] bindings = new ServerManager().Sites["Proxy Web"].Bindings.ToArray();
            Assert.Equal(new[] { 443, 8443 }, bindings.Select(b => b.EndPoint.Port));
            Assert.All(bindings, b => Assert.Equal("https", b.Protocol));
            Assert.All(bindings, b => Assert.Equal(hash, b.CertificateHash));
        }

        [Fact]
        public void AWebSiteErrorGoesOnAfterOkAndAbortsAfterCancel()
        {
            machine.NewWebSite();
            var msi = new TestMsi { Answer = MessageResult.IDOK };
            // With OK as the answer, a missing site shows one box naming it and the call returns
            // normally.
            new CommonHelper(msi).UpdateWebSiteToHttps("No Such Site", "443", "#10");
            Assert.Contains("No Such Site", msi.Dialogs.Single());

            msi = new TestMsi { Answer = MessageResult.IDCANCEL };
            // With Cancel the same error ends the call with an exception.
            Assert.ThrowsAny<Exception>(() => new CommonHelper(msi).UpdateWebSiteToHttps("No Such Site", "443", "#10"));
        }

        [Fact]
        public void TheIisVersionPicksTheConfigurationAndItsRequiredComponents()
        {
            Assert.IsType<IISCfg7>(IISCfg.CreateInstance(new TestMsi(), "#7"));
            Assert.IsType<IISCfg8>(IISCfg.CreateInstance(new TestMsi(), "#10"));
            // "#7" gives IISCfg7 and "#10" gives IISCfg8, while "#6" is below every supported
            // version.
            Assert.Throws<NotSupportedException>(() => IISCfg.CreateInstance(new TestMsi(), "#6"));

            Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Services\W3SVC\Parameters").SetValue("MajorVersion", 7);
            // With no version given, the W3SVC MajorVersion value written just above decides, here
            // 7.
            IISCfg iis = IISCfg.CreateInstance(new TestMsi(), null);
            Assert.IsType<IISCfg7>(iis);

            RegistryKey components = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\InetStp\Components");
            foreach (string name in new[] { IISCfg7.COMPONENT_ASPNET, IISCfg7.COMPONENT_STATICCONTENT })
            {
                components.SetValue(name, 1);
            }
            List<string> missing;
            Assert.False(iis.VerifyRequiredComponents(out missing));
            // Two of the four required components are registered, so the check fails and lists the
            // other two in this order.
            Assert.Equal(new[] { IISCfg7.COMPONENT_MANAGEMENTCONSOLE, IISCfg7.COMPONENT_HTTPREDIRECTION }, missing);
        }

        [Fact]
        public void PoolsAreRenamedWithTheirApplicationsAndTheIdentityManagersPoolSuspends()
        {
            machine.NewWebSite();
            IISCfg iis = IISCfg.CreateInstance(new TestMsi(), "#10");
            // Renaming removes the old pool and moves the site's root application to the new name.
            iis.RenameAppPool("ProxyPool", "WebPool");
            var server = new ServerManager();
            Assert.Null(server.ApplicationPools["ProxyPool"]);
            Assert.Equal("WebPool", server.Sites["Proxy Web"].Applications["/"].ApplicationPoolName);

            new CommonHelper(new TestMsi()).CreateOrUpdateAppPool(CommonHelper.PRODUCT_PIM, "IdentityPool", "#10", "svc", "pw");
            // The pool is read from the IIS configuration file named by PROXY_IIS_CONFIG.
            XElement pool = XDocument.Load(Environment.GetEnvironmentVariable("PROXY_IIS_CONFIG")).Descendants("add").Single(e => (string)e.Attribute("name") == "IdentityPool");
            XElement processModel = pool.Element("processModel");
            // The Identity Manager's pool suspends rather than stops, with a zero idle timeout,
            // starts always running and runs as the given account.
            Assert.Equal("Suspend", (string)processModel.Attribute("idleTimeoutAction"));
            Assert.Equal(TimeSpan.Zero, TimeSpan.Parse((string)processModel.Attribute("idleTimeout")));
            Assert.Equal("svc", (string)processModel.Attribute("userName"));
            Assert.Equal("AlwaysRunning", (string)pool.Attribute("startMode"));
        }

        [Fact]
        public void UrlReservationsAreAddedFoundByPathAndRemoved()
        {
            var api = new HttpSysAPIUtils();
            string url = "https://+:443/ws/gws/";
            Assert.Equal(0u, api.AddURL(url, @"NT SERVICE\ProxyGatewayService", true, false, true));
            // Adding the same URL again with the last flag false returns 183 instead of 0; the
            // same add with the fourth flag set succeeds.
            Assert.Equal(183u, api.AddURL(url, @"NT SERVICE\ProxyGatewayService", true, false, false));
            Assert.Equal(0u, api.AddURL(url, @"NT SERVICE\ProxyGatewayService", true, true, true));

            var found = new List<string>();
            // The path is given in another case and still finds the reservation.
            api.QueryURLsForPath("/WS/gws/", found);
            Assert.Equal(new[] { url }, found);

            Assert.Equal(0u, api.RemoveURL(url));
            // The second remove returns 2 once the reservation is gone.
            Assert.Equal(2u, api.RemoveURL(url));
        }

        [Fact]
        public void APrincipalNameBecomesTheDomainFormAndABadOneIsRefused()
        {
            var helper = new CommonHelper(new TestMsi());
            Assert.Equal(@"CORP\jane", helper.UserIdentity2SamAccountName("jane@corp.example.com", "pw"));
            Assert.Equal(@"CORP\jane", helper.UserIdentity2SamAccountName(@"CORP\jane", "pw"));
            // A principal name with no domain part is refused with a "Failed to convert" message.
            Assert.Contains("Failed to convert", Assert.ThrowsAny<Exception>(() => helper.UserIdentity2SamAccountName("jane@", "pw")).Message);
        }
    }
}
