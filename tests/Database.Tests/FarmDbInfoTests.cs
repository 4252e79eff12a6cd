/*
 * Each test gets its own database, installed by running the installer in the constructor. xUnit
 * creates a new instance per test, and Dispose drops that database along with the extra login. The
 * tests use the FarmDbInfo helper on it to rewrite components, read and write PIM and gateway
 * settings, and work as a login granted rights by the setup helper.
 */
using System;
using System.Linq;
using Npgsql;
using ProxyDbHelper;
using Xunit;

namespace Database.Tests
{
    /// <summary>
    /// The farm tables as the installer, the configuration checker and the setup helpers read and
    /// write them, on a database installed by ProxyDbInstallerCmd.
    /// </summary>
    public class FarmDbInfoTests : IDisposable
    {
        readonly string db = TestServer.NewDatabaseName();
        /// <summary>
        /// A random suffix keeps the role name unique; Dispose drops it whether or not a test
        /// created it.
        /// </summary>
        readonly string login = "dbtest_login_" + Guid.NewGuid().ToString("N").Substring(0, 8);
        readonly PrxDbConnectionInfo connection;

        public FarmDbInfoTests()
        {
            TestServer.CheckReachable();
            // Exit code 0 means the install succeeded; any other code stops the test here.
            Assert.Equal(0, TestServer.RunInstaller(out string output, null, "install", TestServer.Server, db, "/sqlauth", "/username", TestServer.User, "/password", TestServer.Password));
            connection = new PrxDbConnectionInfo(TestServer.Server, db, "1", TestServer.User, TestServer.Password);
        }

        public void Dispose()
        {
            TestServer.DropDatabase(db);
            TestServer.Execute("postgres", "DROP ROLE IF EXISTS " + login);
        }

        [Fact]
        public void ComponentsAreReadByTypeAndRewrittenPerWorkstationAndType()
        {
            var farm = new FarmDbInfo(connection);
            Guid workstation = Guid.NewGuid();
            farm.SetComponentTable(new PrxComponent { WorkstationId = workstation, ComponentType = (int)PrxComponent.ComponentTypeEnum.GatewayService, ServerName = "gw.local", Version = "10.1", InstalledDate = new DateTime(2026, 1, 2) });
            // Both components share one workstation, so their rows differ only by type.
            farm.SetComponentTable(new PrxComponent { WorkstationId = workstation, ComponentType = (int)PrxComponent.ComponentTypeEnum.IdentityManager, ServerName = "old.local" });

            PrxComponent pim = farm.GetComponentTable((int)PrxComponent.ComponentTypeEnum.IdentityManager).Single();
            pim.ServerName = "pim.local";
            // Writing back a component read from the table rewrites it: listing every type with -1
            // still gives two rows, one with the new name.
            farm.SetComponentTable(pim);

            Assert.Equal(new[] { "gw.local", "pim.local" }, farm.GetComponentTable(-1).Select(c => c.ServerName).OrderBy(n => n));
            // Deleting by workstation and gateway type leaves only the PIM row.
            farm.DeleteComponent(workstation, (int)PrxComponent.ComponentTypeEnum.GatewayService);
            Assert.Equal("pim.local", farm.GetComponentTable(-1).Single().ServerName);
        }

        [Fact]
        public void SettingsStartEmptyAndAMissingOneThrows()
        {
            var farm = new FarmDbInfo(TestServer.Server, db, "1", TestServer.User, TestServer.Password);
            Assert.Equal("", farm.GetPIMSetting("IdentityManagerRoot"));
            farm.SetGatewaySetting("GatewaySpecifierInternal", "gw.local");
            Assert.Equal("gw.local", farm.GetGatewaySetting("GatewaySpecifierInternal"));
            // Assert.Throws needs exactly Exception here, not a subclass.
            Assert.Throws<Exception>(() => farm.GetPIMSetting("NoSuchSetting"));
        }

        [Fact]
        public void GrantedLoginCanReadAndWriteTheFarmTables()
        {
            // The password holds a single quote, and the login must still connect with it below.
            Util.CheckGrantUserDbPermissionsNoSMO(connection, login, "s3cret'pw");
            var asLogin = new FarmDbInfo(TestServer.Server, db, "1", login, "s3cret'pw");
            asLogin.SetPIMSetting("IdentityManagerRoot", "https://farm/pim/");
            // Reading the schema version shows that the login can read PrxConfiguration.
            Assert.Equal(1003714, asLogin.GetSchemaVersion());
            Assert.Equal("https://farm/pim/", asLogin.GetPIMSetting("IdentityManagerRoot"));
        }
    }
}
