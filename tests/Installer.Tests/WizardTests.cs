/*
 * Drives the server bundle's wizard as a user would and checks what it leaves behind: databases,
 * registry keys, layout files and exit codes. Most tests hand a static method to Bundle.Isolated,
 * which runs it in a fresh application domain. Bundle.Argument passes it a database name or
 * folder. Each such method starts a Bundle, waits for pages, fills them and presses buttons, in
 * the order the wizard shows them. Process-wide environment variables (registry path, certificate
 * store) are set before the isolated runs and cleared in finally. The last two tests call
 * presenters directly, with no bundle running.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Database.Tests;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using ProxyDbHelper;
using ProxyHelperManaged;
using ProxyInstallerWizardUI;
using Xunit;

namespace Installer.Tests
{
    /// <summary>
    /// The server bundle's wizard (038) under its bootstrapper (036) and the Burn engine stand-in.
    /// One class: the wizards run one after another.
    /// </summary>
    public class WizardTests
    {
        /// <summary>
        /// Waits for the database page and fills it with the test server's SQL login, then presses
        /// Next. Press does not wait, so the caller must wait for the next page or a message box.
        /// </summary>
        static void EnterDatabase(Bundle Bundle, string Database)
        {
            DatabaseParamsWizardView view = Bundle.Page<DatabaseParamsWizardView>();
            // OnUI needs a result, so the setter block returns a dummy true.
            Bundle.OnUI(() =>
            {
                view.SQLServerAndInstance = TestServer.Server;
                view.SQLDatabase = Database;
                view.AuthenticationType = SqlAuthenticationType.Sql;
                view.Username = TestServer.User;
                view.Password = TestServer.Password;
                return true;
            });
            // Any password on the page is not read back by later checks; only server, database,
            // user and authentication type are compared.
            Bundle.Press("Next");
        }

        /// <summary>
        /// Finds the username and password boxes by control name, searching child controls too, and
        /// returns their Enabled flags in that order. A missing name throws on [0].
        /// </summary>
        static bool[] CredentialBoxesEnabled(Bundle Bundle, DatabaseParamsWizardView View)
        {
            return Bundle.OnUI(() => new[] { "sqlUsernameEntry", "sqlPasswordEntry" }.Select(Name => View.Controls.Find(Name, true)[0].Enabled).ToArray());
        }

        /// <summary>
        /// Same pattern as EnterDatabase: wait for the page, set the mode on the UI thread, press
        /// Next.
        /// </summary>
        static void SelectMode(Bundle Bundle, InstallationModeEnum Mode)
        {
            InstallationModeSelectionView view = Bundle.Page<InstallationModeSelectionView>();
            Bundle.OnUI(() => view.InstallationMode = Mode);
            Bundle.Press("Next");
        }

        /// <summary>
        /// The bundle settings package (033) keeps the database settings in the registry, where
        /// the next start reads them back, until the bundle is removed.
        /// </summary>
        [Fact]
        public void NewDatabaseOnlyCreatesTheFarmDatabaseAndKeepsItsSettingsForTheNextStartUntilRemoved()
        {
            TestServer.CheckReachable();
            string database = TestServer.NewDatabaseName();
            string registry = Path.Combine(Path.GetTempPath(), "installtest-" + Guid.NewGuid().ToString("N"));
            // Environment variables are process-wide, so the bundle domains created by Isolated
            // read the registry from this temporary folder.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
            try
            {
                Bundle.Isolated(NewDatabaseOnly, database);
                // The database must exist and carry the schema version row after the first run.
                Assert.Equal("1003714", TestServer.Scalar(database, "SELECT ConfigValue FROM PrxConfiguration WHERE ConfigKey = 'SchemaVersion'"));
                // The second run only checks that the saved settings come back, and the third
                // removes the bundle.
                Bundle.Isolated(NextStart, database);
                Bundle.Isolated(Remove);
                // The key path is turned into a directory path by lowercasing it and replacing
                // backslashes with slashes. The folder must be gone after removal.
                Assert.False(Directory.Exists(Path.Combine(registry, "LocalMachine",
                    (CommonHelper.REGKEY_SOFTWARE_PROXYV10_HKLM + "/" + CommonHelper.PROXYV10_BUNDLE_REG_PATH).ToLowerInvariant().Replace('\\', '/'))));
            }
            finally
            {
                // Cleared first, so a later test does not read this temporary registry.
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", null);
                TestServer.DropDatabase(database);
                Directory.Delete(registry, true);
            }
        }

        /// <summary>
        /// The first start uses defaults: Windows authentication with the credential boxes
        /// disabled, checked before anything is entered.
        /// </summary>
        static void NewDatabaseOnly()
        {
            using (Bundle bundle = new Bundle())
            {
                SelectMode(bundle, InstallationModeEnum.NewAdvanced);
                DatabaseParamsWizardView view = bundle.Page<DatabaseParamsWizardView>();
                Assert.Equal(SqlAuthenticationType.Windows, bundle.OnUI(() => view.AuthenticationType));
                Assert.Equal(new[] { false, false }, CredentialBoxesEnabled(bundle, view));
                EnterDatabase(bundle, Bundle.Argument);
                // Waiting for the summary page makes sure Next on the database page was accepted
                // before Install is pressed.
                bundle.Page<InstallationSummaryView>();
                bundle.Press("Install");
                bundle.Page<FinishView>();
                bundle.Press("Close");
                Assert.Equal(0, bundle.ExitCode);
            }
        }

        /// <summary>
        /// Nothing is pressed here; Dispose ends the wizard's thread once the restored values have
        /// been checked.
        /// </summary>
        static void NextStart()
        {
            using (Bundle bundle = new Bundle())
            {
                SelectMode(bundle, InstallationModeEnum.NewAdvanced);
                DatabaseParamsWizardView view = bundle.Page<DatabaseParamsWizardView>();
                // Server, database name and user must match what NewDatabaseOnly entered, and SQL
                // authentication must re-enable both credential boxes.
                Assert.Equal(new[] { TestServer.Server, Bundle.Argument, TestServer.User },
                    bundle.OnUI(() => new[] { view.SQLServerAndInstance, view.SQLDatabase, view.Username }));
                Assert.Equal(SqlAuthenticationType.Sql, bundle.OnUI(() => view.AuthenticationType));
                Assert.Equal(new[] { true, true }, CredentialBoxesEnabled(bundle, view));
            }
        }

        static void Remove()
        {
            // The uninstall run opens on the summary page, with no mode selection.
            using (Bundle bundle = new Bundle("/uninstall"))
            {
                bundle.Page<InstallationSummaryView>();
                bundle.Press("Remove");
                bundle.Page<FinishView>();
                bundle.Press("Close");
                Assert.Equal(0, bundle.ExitCode);
            }
        }

        /// <summary>
        /// A second, quiet layout into the same folder ends too and replaces the first one's files.
        /// </summary>
        [Fact]
        public void LayoutWritesTheLayoutIntoTheFolderGiven()
        {
            string folder = Path.Combine(Path.GetTempPath(), "installtest-" + Guid.NewGuid().ToString("N"));
            string file = Path.Combine(folder, "ServerCertificateWizard.exe");
            try
            {
                Bundle.Isolated(Layout, folder);
                // Truncating the layout file to 0 bytes lets the next assertion tell whether the
                // second layout rewrote it.
                File.WriteAllText(file, "");
                Bundle.Isolated(QuietLayout, folder);
                // A non-zero length shows the quiet layout replaced the truncated file.
                Assert.NotEqual(0, new FileInfo(file).Length);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        static void Layout()
        {
            // The Bundle constructor waits for the wizard window, so a layout run must still open
            // one. ExitCode then waits up to the bundle's timeout for the engine to end.
            using (Bundle bundle = new Bundle("/layout", Bundle.Argument))
            {
                Assert.Equal(0, bundle.ExitCode);
            }
            Assert.True(File.Exists(Path.Combine(Bundle.Argument, "ServerCertificateWizard.exe")));
        }

        static void QuietLayout()
        {
            using (Bundle bundle = new Bundle("/layout", Bundle.Argument, "/quiet"))
            {
                Assert.Equal(0, bundle.ExitCode);
            }
        }

        [Fact]
        public void ANonEmptyDatabaseIsRefusedOnTheDatabasePage()
        {
            Bundle.Isolated(NonEmptyDatabase);
        }

        static void NonEmptyDatabase()
        {
            TestServer.CheckReachable();
            string database = TestServer.NewDatabaseName();
            // The database is created through the server's postgres database before any wizard
            // runs.
            TestServer.Execute("postgres", "CREATE DATABASE " + database);
            try
            {
                // One table is enough to make the database non-empty.
                TestServer.Execute(database, "CREATE TABLE other_data (id int)");
                using (Bundle bundle = new Bundle())
                {
                    SelectMode(bundle, InstallationModeEnum.NewAdvanced);
                    EnterDatabase(bundle, database);
                    // Message waits for the box, closes it and returns its text; the page title
                    // staying "Database Information" shows the wizard did not advance.
                    Assert.Contains("not empty", bundle.Message());
                    Assert.Equal("Database Information", bundle.PageName);
                }
            }
            finally
            {
                TestServer.DropDatabase(database);
            }
        }

        /// <summary>
        /// Every page of a quick install is shown in turn; the gateway licence check (the native
        /// helper's stand-in) refuses, so the wizard stays on that page.
        /// </summary>
        [Fact]
        public void QuickInstallWalksThePagesAndStopsAtTheGatewayLicences()
        {
            Bundle.Isolated(QuickInstall);
        }

        static void QuickInstall()
        {
            TestServer.CheckReachable();
            string store = Path.Combine(Path.GetTempPath(), "installtest-" + Guid.NewGuid().ToString("N"));
            // The certificate store path is set before the certificate is made, so both the
            // certificate and the wizard use the temporary store.
            Environment.SetEnvironmentVariable("PROXY_CERTSTORE", store);
            var name = new CERTENROLLLib.CX500DistinguishedName();
            name.Encode("CN=127.0.0.1");
            new PrxCertificateLib.CertificateUtils().CreateSelfSignedCertificate(name, new List<string> { "127.0.0.1" }, "Gateway", true,
                PrxCertificateLib.CertificateUtils.ProviderType.MS_ENHANCED_PROV, 2048, 30);
            List<string> pages = new List<string>();
            try
            {
                using (Bundle bundle = new Bundle())
                {
                    SelectMode(bundle, InstallationModeEnum.NewQuick);
                    EnterDatabase(bundle, TestServer.NewDatabaseName());
                    LicenseAgreementView agreement = bundle.Page<LicenseAgreementView>();
                    // The agreement must be accepted before Next is pressed on this page.
                    bundle.OnUI(() => agreement.licenseAgreementAccepted = true);
                    pages.Add(bundle.PageName);
                    bundle.Press("Next");
                    PreferredFQDNEntryView fqdn = bundle.Page<PreferredFQDNEntryView>();
                    bundle.OnUI(() => fqdn.FQDN = "127.0.0.1");
                    pages.Add(bundle.PageName);
                    bundle.Press("Next");
                    bundle.Page<PortSelectionEntryView>();
                    pages.Add(bundle.PageName);
                    bundle.Press("Next");
                    bundle.Page<CertificateSelectionView>();
                    pages.Add(bundle.PageName);
                    bundle.Press("Next");
                    bundle.Page<OnDemandApplicationConfigurationView>();
                    pages.Add(bundle.PageName);
                    bundle.Press("Next");
                    // The three account pages share one view type, so each wait also matches the
                    // page name. Without it, Page would return the previous account page, still
                    // shown until Next takes effect.
                    foreach (string account in new[] { "Identity Manager", "Web Console", "Gateway" })
                    {
                        bundle.Page<WindowsUserEntryView>(account + " Service Account");
                        pages.Add(bundle.PageName);
                        bundle.Press("Next");
                    }
                    bundle.Page<GatewayLicenseEntryView>();
                    pages.Add(bundle.PageName);
                    bundle.Press("Next");
                    // The licence check refuses, so Next shows this message and the wizard stays
                    // on the licence page.
                    Assert.Equal("License(s) are not sufficient to install product.", bundle.Message());
                    Assert.Equal("Gateway Licenses", bundle.PageName);
                }
                // The recorded titles prove each page was shown in this order, nine in all.
                Assert.Equal(new[] { "License Agreement", "Preferred DNS Name", "Port Selection", "SSL Certificate Selection", "On Demand Application Access",
                    "Identity Manager Service Account", "Web Console Service Account", "Gateway Service Account", "Gateway Licenses" }, pages);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PROXY_CERTSTORE", null);
                Directory.Delete(store, true);
            }
        }

        [Fact]
        public void CancelEndsWithTheCancelCode()
        {
            Bundle.Isolated(Cancel);
        }

        static void Cancel()
        {
            using (Bundle bundle = new Bundle())
            {
                bundle.Page<InstallationModeSelectionView>();
                bundle.Press("Cancel");
                bundle.Page<FinishWithErrorView>();
                bundle.Press("Close");
                // Cancel on the first page leads to the error finish page, and the bundle must end
                // with 1602.
                Assert.Equal(1602, bundle.ExitCode);
            }
        }

        /// <summary>
        /// The installed components page fails to load when the database named is not there;
        /// a cancel after that returns.
        /// </summary>
        [Fact]
        public void CancelReturnsAfterTheInstalledComponentsFailedToLoad()
        {
            TestServer.CheckReachable();
            // The database name is new and never created, so loading the installed components
            // cannot succeed.
            ProxyGWSBundleWizardStateModel model = new ProxyGWSBundleWizardStateModel(null);
            model.Sql = new SqlConnectionParameters { SqlServerAndInstance = TestServer.Server, SqlDatabaseName = TestServer.NewDatabaseName(),
                authType = SqlAuthenticationType.Sql, authUsername = TestServer.User, authPassword = TestServer.Password };
            ExistingInstallationSummaryView view = new ExistingInstallationSummaryView();
            ExistingInstallationSummaryPresenter presenter = new ExistingInstallationSummaryPresenter(view, view, model);
            // Wait wraps the load's failure in an AggregateException.
            Assert.Throws<AggregateException>(() => presenter.Load().Wait());
            // Cancel must still complete, within 10 seconds, after the failed load.
            Assert.True(presenter.Cancel().Wait(TimeSpan.FromSeconds(10)));
        }

        /// <summary>
        /// The bundle settings detected present take their installed version from the bundled
        /// one: its major, minor and build numbers.
        /// </summary>
        [Fact]
        public void DetectionGivesThePresentBundleSettingsTheirBundledVersion()
        {
            ProxyGWSBundleWizardStateModel model = new ProxyGWSBundleWizardStateModel(null);
            model.PackagesInfo[PackageIds.BundleSettings] = new PackageInfo(PackageIds.BundleSettings, "Bundle Settings", "10.3.2");
            DetectionPresenter presenter = new DetectionPresenter(null, null, model);
            // The private detection handler is invoked by reflection with a Present result for the
            // bundle settings package, as the engine would report it.
            typeof(DetectionPresenter).GetMethod("Bootstrapper_DetectPackageComplete", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(presenter,
                new object[] { null, new DetectPackageCompleteEventArgs(PackageIds.BundleSettings, 0, PackageState.Present) });
            // The bundled version "10.3.2" gives the installed version 10.3.2: major 10, minor 3,
            // build 2.
            Assert.Equal(new Version(10, 3, 2), model.PackagesInfo[PackageIds.BundleSettings].InstalledVersion);
        }
    }
}
