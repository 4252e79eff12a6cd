/*
 * Drives the server configuration wizard's real window against a machine made up by the
 * installers' own helpers. Each test gets a fresh farm database, web site, certificate and
 * registry values from InstallServer, and a newly shown MainForm. The tests move through the
 * wizard by calling each page's Next handler directly. They find controls by walking the window's
 * control tree and read list views as "label: value" rows. Afterwards they check what the wizard
 * wrote to the farm database, IIS, the registry and HTTP.SYS. GlobalState holds the proposed
 * configuration, which the pages share and the tests read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Database.Tests;
using Microsoft.Web.Administration;
using Microsoft.Win32;
using ProxyDbHelper;
using ProxyHelperManaged;
using PrxCertificateLib;
using ServerConfigCheck;
using ServerConfigCheck.Pages;
using Xunit;

namespace Server.Tests
{
    /// <summary>
    /// The configuration wizard (051) in its window, on a server its installers set up: the farm
    /// database by ProxyDbInstallerCmd, then the setup helpers' certificate, web site, gateway and
    /// component entries for the name old.test.local, and the products' registry values. No
    /// dotted name resolves on a test machine but an address, so 127.0.0.1 is the new name.
    /// </summary>
    [Collection("Server machine")]
    public class ServerConfigCheckTests : IDisposable
    {
        /// <summary>
        /// Used both as the name typed on the DNS page and as the common name and alternative name
        /// of the certificate the tests make, so the wizard's certificate list can match the two.
        /// </summary>
        const string NewName = "127.0.0.1";
        /// <summary>
        /// Shared by every class in the "Server machine" collection, so these tests never run
        /// beside the others that reconfigure the same IIS, certificate store and registry.
        /// </summary>
        readonly ServerMachine machine;
        /// <summary>
        /// Name of this test's farm database, filled in by InstallServer and dropped in Dispose.
        /// </summary>
        readonly string db;
        readonly PrxDbConnectionInfo connection;
        /// <summary>
        /// A new window for each test, since xUnit builds a new instance of the class for every
        /// test.
        /// </summary>
        readonly MainForm form;

        /// <summary>
        /// The install must come before the window is built: the first test reads the current
        /// configuration list right after Show, with no step between.
        /// </summary>
        public ServerConfigCheckTests(ServerMachine Machine)
        {
            machine = Machine;
            connection = InstallServer(machine, out db);
            form = new MainForm();
            form.Show();
        }

        /// <summary>
        /// Runs after each test. The web site, certificate and registry values stay behind; the
        /// next InstallServer remakes or overwrites them.
        /// </summary>
        public void Dispose()
        {
            form.Dispose();
            TestServer.DropDatabase(db);
        }

        /// <summary>
        /// Identity Manager, the Web Console (one web site, HTTPS on 443, and on 8443 with no
        /// certificate) and the Gateway Server (SSL on 443) installed on this machine against a new farm database. The programs log in
        /// as this machine's account: a login of that name, its password in PGPASSFILE's file.
        /// </summary>
        public static PrxDbConnectionInfo InstallServer(ServerMachine Machine, out string Database)
        {
            // Database comes back as the new database's name, which the registry entries below
            // point at.
            PrxDbConnectionInfo connection = ServerMachine.NewFarmDatabase(out Database);
            Machine.NewWebSite();
            Machine.ForgetCommonCertificate();
            // With MajorVersion 10 here, IISCfg.CreateInstance given no version reads this value
            // and picks the IIS 8+ configuration, as ServerHelperTests shows for version 7.
            Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Services\W3SVC\Parameters").SetValue("MajorVersion", 10);
            var helper = new CommonHelper(new TestMsi());
            // The friendly name "Proxy" is the one shown in parentheses in the listed IIS binding
            // row.
            helper.CreateOrRegisterCommonCertificate("old.test.local", "Proxy");
            helper.UpdateWebSiteToHttps("Proxy Web", "443", "#10");
            // The 8443 binding gets a null certificate, which the first page lists as "HTTPS on
            // 8443 with no SSL certificate".
            IISCfg.CreateInstance(new TestMsi(), "#10").AddWebSitePortBinding("Proxy Web", "https", 8443, null);
            helper.SetGatewaySSLCertificate(connection);
            helper.ConfigureGatewaySSLProtocol(443, true, connection);
            // The current Windows user gets database rights under TestServer.Password, so the
            // programs can log in with this machine's account.
            helper.CheckGrantUserDbPermissions(connection, Environment.UserName, TestServer.Password);
            string passwords = Path.Combine(Machine.Root, "pgpass");
            // In the standard PGPASSFILE format host:port:database:user:password, the three
            // asterisks match any host, port and database, so every connection by this user finds
            // its password here.
            File.WriteAllText(passwords, "*:*:*:" + Environment.UserName + ":" + TestServer.Password + "\n");
            Environment.SetEnvironmentVariable("PGPASSFILE", passwords);

            string products = CommonHelper.REGKEY_SOFTWARE_PROXYV10_HKLM + "\\";
            // Each triple is a product name, its component number and its registry path under the
            // products key: gateway 0, Web Console 1, Identity Manager 2.
            foreach (var product in new[] { new[] { CommonHelper.PRODUCT_GATEWAY, "0", CommonHelper.PROXYV10_GWS_REG_PATH },
                new[] { CommonHelper.PRODUCT_WEBCONSOLE, "1", CommonHelper.PROXYV10_WC_REG_PATH }, new[] { CommonHelper.PRODUCT_PIM, "2", CommonHelper.PROXYV10_PIM_REG_PATH } })
            {
                // Version 10.3.714 is what the first page reports as the Web Console's installed
                // version.
                helper.SetDbComponentEntry(connection, "10.3.714", product[1], product[0], null);
                helper.UpdateFQDNEntry(product[0], "old.test.local", connection, new List<long> { 443 });
                // The product's key is removed first, and no error is raised if it is missing, so
                // nothing left from an earlier test survives. The object on the next line is not
                // kept: only the values its property setters leave on the key matter.
                Registry.LocalMachine.DeleteSubKeyTree(products + product[2], false);
                new ServerProductConfiguration(products + product[2], false) { SqlInstance = TestServer.Server, SqlDatabase = Database };
                // Records the site "Proxy Web", the secure port 443 and the application pool
                // ProxyPool for the product. The wizard later rewrites the port list as
                // SecureSitePort.
                helper.SaveSecureSiteParams(products + product[2], "Proxy Web", new List<long> { 443 }, "ProxyPool");
            }
            // CreateSubKey opens the key if it already exists, so the two calls for "Settings"
            // below write into the same subkey.
            RegistryKey gateway = Registry.LocalMachine.CreateSubKey(products + CommonHelper.PROXYV10_GWS_REG_PATH);
            gateway.SetValue("SSLPort", "443");
            gateway.CreateSubKey("Settings").SetValue("DatabaseServer", TestServer.Server);
            gateway.CreateSubKey("Settings").SetValue("DatabaseName", Database);
            return connection;
        }

        /// <summary>
        /// The page the window shows.
        /// </summary>
        T Page<T>() where T : UserControl
        {
            // Single throws unless exactly one control in the window is a wizard page, and IsType
            // fails if it is not a T. Each call therefore also checks which page the wizard is on.
            return Assert.IsType<T>(Controls(form).Single(c => c is IWizardPageInterface));
        }

        static IEnumerable<Control> Controls(Control Parent)
        {
            // Flattens the whole control tree depth-first, each parent before its children. It is
            // evaluated again on every call, so it always sees the page currently shown.
            return Parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));
        }

        static T Find<T>(Control Parent, string Name) where T : Control
        {
            // The name must be unique among all descendants, or Single throws; the cast throws if
            // the control is of another type.
            return (T)Controls(Parent).Single(c => c.Name == Name);
        }

        static string[] Rows(Control Page, string List)
        {
            // Joins each item's text and its first sub-item's text, e.g. "SQL Server Database" and
            // the database name become "SQL Server Database: <db>".
            return Find<ListView>(Page, List).Items.Cast<ListViewItem>().Select(i => i.Text + ": " + i.SubItems[1].Text).ToArray();
        }

        [Fact]
        public void TheCurrentConfigurationIsReadAndListed()
        {
            // Nothing is clicked: the list is already filled when the window has just been shown.
            string[] rows = Rows(Page<CurrentConfigurationPage>(), "listVw");
            Assert.Contains("SQL Server Database: " + db, rows);
            Assert.Contains("Web Console: installed (version: 10.3.714)", rows);
            Assert.Contains("Identity Manager URL: https://old.test.local/pim/", rows);
            Assert.Contains("Web Console URL (external): https://old.test.local/", rows);
            Assert.Contains("IIS Web Site Binding: HTTPS on 443 with certificate for 'old.test.local' (Proxy)", rows);
            Assert.Contains("IIS Web Site Binding: HTTPS on 8443 with no SSL certificate", rows);
            // The gateway row comes from the certificate and SSL port written to the farm database
            // by SetGatewaySSLCertificate and ConfigureGatewaySSLProtocol.
            Assert.Contains("Gateway Server Binding: SSL port 443; SSL certificate 'old.test.local' (old.test.local)", rows);
        }

        [Fact]
        public void ANewNamePortsAndCertificateAreConfirmedAndApplied()
        {
            // Made before the wizard starts, as a self-signed certificate with the new name as its
            // subject and alternative name, friendly name "New", 2048 bits, 365 days. The
            // certificate page is passed without a choice, yet the change list names this
            // certificate, so the page offers it on its own.
            string thumbprint = new CertificateUtils().CreateSelfSignedCertificate(DistinguishedName(NewName), new List<string> { NewName }, "New", false,
                CertificateUtils.ProviderType.MS_ENHANCED_PROV, 2048, 365);

            Next(Page<CurrentConfigurationPage>());
            Find<TextBox>(Page<PreferredDNSPage>(), "txtFQDN").Text = NewName;
            Next(Page<PreferredDNSPage>());
            // The ports are typed with a space after the comma; the registry value checked at the
            // end holds "443,8443".
            Find<TextBox>(Page<PortSelectionPage>(), "txtWebPorts").Text = "443, 8443";
            Find<TextBox>(Page<PortSelectionPage>(), "txtGwsPort").Text = "4443";
            Next(Page<PortSelectionPage>());
            Next(Page<CertificateSelectionPage>());
            // With web ports 443 and 8443 the external Web Console URL is proposed on 8443, while
            // the Identity Manager root below carries no port.
            Assert.Equal("https://127.0.0.1:8443/", Find<TextBox>(Page<URLConfirmationPage>(), "txtWCexternal").Text);
            Next(Page<URLConfirmationPage>());

            // The change list is built from the proposed configuration when the confirm page is
            // shown, before anything is applied.
            string[] changes = Rows(Page<ConfirmChangesPage>(), "lvChangeRequests");
            Assert.Contains("Database: Setting 'IdentityManagerRoot' will be set to 'https://127.0.0.1/pim/'", changes);
            Assert.Contains("IIS Certificate: Select certificate '127.0.0.1' (New) on IIS port 8443", changes);
            Assert.Contains("GWS SSL Port: Gateway Server SSL listening port is 4443", changes);
            Next(Page<ConfirmChangesPage>());
            // From here the changes run while the test pumps window messages. That lets the page
            // work and write its results on the UI thread.
            ExecuteChangesPage running = Page<ExecuteChangesPage>();
            TextBox results = Find<TextBox>(running, "txtResults");
            // Waits at most 600 × 50 ms, about 30 seconds. A run that never finishes only ends the
            // loop, and the checks below then fail.
            for (int i = 0; i < 600 && !results.Text.Contains("Configuration complete!"); i++)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(50);
            }
            Assert.DoesNotContain("Exception", results.Text);

            var farm = new FarmDbInfo(connection);
            Assert.Equal("https://127.0.0.1/pim/", farm.GetPIMSetting("IdentityManagerRoot"));
            Assert.Equal("https://127.0.0.1:8443/", farm.GetPIMSetting("WebConsoleRootExternal"));
            // Only the port is checked; the other outputs are required by the call's signature.
            farm.GetGatewayProtocolSetting("SSL", out bool enabled, out ushort port, out int mode, out int modeHost, out string restrictions, out string restrictionsHost);
            Assert.Equal(4443, port);
            farm.GetGatewayCertificate(out string fqdn, out string gatewayThumbprint, out DateTime created, out DateTime expires, out string password, out string type);
            Assert.Equal(thumbprint, gatewayThumbprint, StringComparer.OrdinalIgnoreCase);
            Microsoft.Web.Administration.Binding[] bindings = new ServerManager().Sites["Proxy Web"].Bindings.Where(b => b.Protocol == "https").ToArray();
            Assert.Equal(new[] { 443, 8443 }, bindings.Select(b => b.EndPoint.Port));
            // Both HTTPS bindings now carry the new certificate, including 443, which held the
            // old.test.local one before.
            Assert.All(bindings, b => Assert.Equal(thumbprint, ProxyServerConfigUtil.IISConfigHelper.ByteArrayToThumbprintString(b.CertificateHash), StringComparer.OrdinalIgnoreCase));
            Assert.Equal("443,8443", Registry.LocalMachine.OpenSubKey(CommonHelper.REGKEY_SOFTWARE_PROXYV10_HKLM + "\\" + CommonHelper.PROXYV10_PIM_REG_PATH).GetValue("SecureSitePort"));
            var reservations = new List<string>();
            // The reservations for the gateway's /ws/gws/ path follow the web ports 443 and 8443,
            // not the gateway port 4443; they are sorted before comparison.
            new HttpSysAPIUtils().QueryURLsForPath("/ws/gws/", reservations);
            Assert.Equal(new[] { "https://+:443/ws/gws/", "https://+:8443/ws/gws/" }, reservations.OrderBy(r => r));
        }

        /// <summary>
        /// "Launch Wizard" runs the certificate wizard beside the program for the new name: the
        /// reloaded list holds its certificate, which can be picked.
        /// </summary>
        [Fact]
        public void TheCertificateWizardMakesACertificateForTheNewNameThatIsListedAndTaken()
        {
            Next(Page<CurrentConfigurationPage>());
            Find<TextBox>(Page<PreferredDNSPage>(), "txtFQDN").Text = NewName;
            Next(Page<PreferredDNSPage>());
            // The port page is left as it is filled in.
            Next(Page<PortSelectionPage>());
            CertificateSelectionPage page = Page<CertificateSelectionPage>();
            // A failed launch shows a message box, whose loop runs this timer: it closes the box.
            using (var timer = new System.Windows.Forms.Timer { Interval = 1000, Enabled = true })
            {
                // Setting DialogResult on a modal form closes it, so any box left open by the
                // launch ends with Abort.
                timer.Tick += (s, e) => System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f => f.DialogResult = DialogResult.Abort);
                // PerformClick runs the handler synchronously. The timer is disposed once it
                // returns, so it only covers boxes shown during the click.
                Find<Button>(page, "generateButton").PerformClick();
            }
            // Items without a CertificateInfo tag are skipped by the null-conditional check.
            // Single fails unless exactly one listed certificate has the new name.
            Find<ListView>(page, "availableCertificatesEntry").Items.Cast<ListViewItem>().Single(i => (i.Tag as CertificateInfo)?.CommonName == NewName).Selected = true;
            Next(page);
            // GlobalState is static, so the page's choice can be read without going through the
            // window.
            Assert.Equal(NewName, GlobalState._proposedConfiguration.newCertificateSelection.CommonName);
        }

        /// <summary>
        /// The gateway SDK's report helper runs the system information collector beside it on this
        /// server: it reports completion, and GetReports lists the report of the IIS site and the
        /// farm database the registry names.
        /// </summary>
        [Fact]
        public void TheSystemInformationReportIsMadeAndListed()
        {
            // Stands on its own: the report helper reads the registry and database set up by the
            // constructor, not the window.
            var reports = new Proxy.SDK.WCReportHelper();
            using (var completed = new ManualResetEventSlim())
            {
                // Completion is taken from the available-reports flag in the event's flags, tested
                // bit by bit. Other changes are ignored.
                reports.ReportChangedEvent += (s, e) => { if ((e.Flags & (int)Proxy.SDK.WCReportProperty.wcreportpropAvailableReports) != 0) completed.Set(); };
                reports.BeginSysInfoReport();
                // Fails the test if the report is not ready within 60 seconds.
                Assert.True(completed.Wait(60000));
            }
            // Reports from other runs may be present, so this one is picked by the line naming
            // this test's database. It is deleted once read.
            var report = reports.GetReports().Single(r => r.GetContents().Contains("  Database: " + db + "\n"));
            string text = report.GetContents();
            File.Delete(report.Filename);
            Assert.Contains("[Web Site] \n  Name: Proxy Web\n", text);
            Assert.Contains("    ServerName: " + HelperUtils.GetMachineFQDN() + "\n", text);
            // The text names no connection status, so the report's database connection did not
            // fail.
            Assert.DoesNotContain("Connection Status", text);
        }

        [Fact]
        public void AnInvalidDnsNameIsRefusedOnItsPage()
        {
            Next(Page<CurrentConfigurationPage>());
            PreferredDNSPage page = Page<PreferredDNSPage>();
            Find<TextBox>(page, "txtFQDN").Text = "nodots";
            // A name with no dot is refused before any lookup, with a message saying why.
            Assert.Contains("at least one dot", Assert.ThrowsAny<Exception>(() => Next(page)).Message);
            // The .invalid top-level domain is reserved and never resolves, so this name is
            // refused for another reason than its dots.
            Find<TextBox>(page, "txtFQDN").Text = "no-such-host.invalid";
            Assert.ThrowsAny<Exception>(() => Next(page));
            Assert.Same(page, Page<PreferredDNSPage>());
            // Refused names are never stored: the proposed name is still the one from the install.
            Assert.Equal("old.test.local", GlobalState._proposedConfiguration.fqdn);
        }

        /// <summary>
        /// Calls the page's handler directly, so a page that refuses throws into the test, and the
        /// wizard moves on only when it returns.
        /// </summary>
        static void Next(UserControl Page)
        {
            ((IWizardPageInterface)Page).OnWizardPageNextButton();
        }

        static CERTENROLLLib.CX500DistinguishedName DistinguishedName(string Name)
        {
            // A CertEnroll distinguished name object holding "CN=" and the given name, as the
            // certificate maker takes it.
            var name = new CERTENROLLLib.CX500DistinguishedName();
            name.Encode("CN=" + Name);
            return name;
        }
    }
}
