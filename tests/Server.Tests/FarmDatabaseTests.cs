/*
 * Each test gets a new farm database from ServerMachine.NewFarmDatabase in the constructor, and
 * Dispose drops it. xUnit builds one instance per test, so no test sees another's rows. The tests
 * call CommonHelper with a TestMsi whose Properties serve as installer properties, then read the
 * results back through FarmDbInfo or from those properties.
 */
using System;
using System.Linq;
using Database.Tests;
using ProxyDbHelper;
using ProxyHelperManaged;
using ProxyInterface;
using Xunit;

namespace Server.Tests
{
    /// <summary>
    /// The setup helpers' farm database jobs, on a database installed by ProxyDbInstallerCmd.
    /// </summary>
    [Collection("Server machine")]
    public class FarmDatabaseTests : IDisposable
    {
        readonly ServerMachine machine;
        readonly string db;
        readonly PrxDbConnectionInfo connection;

        public FarmDatabaseTests(ServerMachine Machine)
        {
            machine = Machine;
            connection = ServerMachine.NewFarmDatabase(out db);
        }

        public void Dispose()
        {
            TestServer.DropDatabase(db);
        }

        [Fact]
        public void TheFarmDatabaseIsValidatedAndThisMachinesComponentEntryWritten()
        {
            // This machine's workstation GUID, which the component entry must carry.
            Guid workstation = new ProxyWorkstationId().GetWorkstationId(true);
            var msi = new TestMsi();
            msi.Properties["PROXY_WORKSTATION_ID"] = "w=" + workstation;
            var helper = new CommonHelper(msi);

            // A valid database sets PROXY_FARM_DB_VALID to its schema version, 1003714.
            helper.ValidateFarmDatabase(connection, "0");
            Assert.Equal("1003714", msi.Properties["PROXY_FARM_DB_VALID"]);

            helper.SetDbComponentEntry(connection, "10.1", "0", CommonHelper.PRODUCT_GATEWAY, "svc");
            // A second call from the same workstation updates the one entry: Single() must find
            // one row, now at version 10.2, with a null run-as account stored as "".
            helper.SetDbComponentEntry(connection, "10.2", "0", CommonHelper.PRODUCT_GATEWAY, null);
            PrxComponent entry = new FarmDbInfo(connection).GetComponentTable(0).Single();
            Assert.Equal(workstation, entry.WorkstationId);
            Assert.Equal(HelperUtils.GetMachineFQDN(), entry.ServerName);
            Assert.Equal("10.2", entry.Version);
            Assert.Equal("", entry.RunAs);

            var other = new TestMsi();
            other.Properties["PROXY_WORKSTATION_ID"] = Guid.NewGuid().ToString();
            other.Properties["PROXY_EMSG_FOUND_ANOTHER_INSTANCE"] = "another gateway uses this database";
            // A different workstation ID makes validation fail. The valid property is emptied and
            // the text of PROXY_EMSG_FOUND_ANOTHER_INSTANCE is copied into GenericErrorMessage.
            new CommonHelper(other).ValidateFarmDatabase(connection, "0");
            Assert.Equal("", other.Properties["PROXY_FARM_DB_VALID"]);
            Assert.Equal("another gateway uses this database", other.Properties["GenericErrorMessage"]);

            helper.RemoveDbComponentEntry(connection, "0");
            // After removal the table read with -1 must be empty.
            Assert.Empty(new FarmDbInfo(connection).GetComponentTable(-1));
        }

        [Fact]
        public void TheGatewayCertificateProtocolAndOnDemandAccessReachTheDatabase()
        {
            // The shared machine's common certificate is cleared before one is created or
            // registered for gws.test.local.
            machine.ForgetCommonCertificate();
            var helper = new CommonHelper(new TestMsi());
            helper.CreateOrRegisterCommonCertificate("gws.test.local", "");
            // The expected thumbprint is taken from the certificate hash in the product
            // configuration.
            string thumbprint = helper.ByteArrayToThumbPrintString(new CommonProductConfiguration(true).CertificateHash);

            helper.SetGatewaySSLCertificate(connection);
            helper.ConfigureGatewaySSLProtocol(8443, true, connection);
            // The second call, disabled with port 0, leaves SSL disabled but keeps the earlier
            // port 8443.
            helper.ConfigureGatewaySSLProtocol(0, false, connection);
            helper.SetOnDemandApplicationAccess(connection, OnDemandApplicationAccessType.OnDemandViaWebConsole);

            var farm = new FarmDbInfo(connection);
            farm.GetGatewayCertificate(out string fqdn, out string storedThumbprint, out DateTime created, out DateTime expires, out string password, out string type);
            Assert.Equal("gws.test.local", fqdn);
            Assert.Equal(thumbprint, storedThumbprint);
            Assert.Equal("1", type);
            // The certificate must be valid for more than 364 days after its creation.
            Assert.True(expires > created.AddDays(364));
            farm.GetGatewayProtocolSetting("SSL", out bool enabled, out ushort port, out int mode, out int modeHost, out string restrictions, out string restrictionsHost);
            Assert.False(enabled);
            Assert.Equal(8443, port);
            // OnDemandViaWebConsole is stored as "1".
            Assert.Equal("1", farm.GetGatewaySetting("OnDemandApplicationAccess"));
        }

        [Fact]
        public void CompatibilityIsCheckedPerProductAndARefusedLoginIsNamed()
        {
            var msi = new TestMsi();
            var helper = new CommonHelper(msi);
            // A fresh database must pass the check for each of the three products.
            foreach (string product in new[] { CommonHelper.PRODUCT_GATEWAY, CommonHelper.PRODUCT_WEBCONSOLE, CommonHelper.PRODUCT_PIM })
            {
                msi.Properties["CURRENTPRODUCT"] = product;
                helper.CheckCompatibleDatabase(connection);
                Assert.False(msi.Properties.ContainsKey("CHECK_COMPAT_DB_ERROR"), product);
            }

            // Raising CompatibleVersionIdentityManager to 1003800 makes the next check fail.
            // CURRENTPRODUCT still holds PRODUCT_PIM from the last loop pass.
            TestServer.Execute(db, "UPDATE PrxConfiguration SET ConfigValue = '1003800' WHERE ConfigKey = 'CompatibleVersionIdentityManager'");
            helper.CheckCompatibleDatabase(connection);
            Assert.StartsWith("Please install with a newer version", msi.Properties["CHECK_COMPAT_DB_ERROR"]);
            Assert.Equal(1003800, new FarmDbInfo(connection).GetComponentCompatibleVersion(ComponentType.PROXY_COMPONENT_PROXY_IDENTITY_MANAGER));

            // Same database with a wrong password, so the check reports that the login has no
            // access.
            helper.CheckCompatibleDatabase(new PrxDbConnectionInfo(TestServer.Server, db, "1", TestServer.User, "wrong"));
            Assert.StartsWith("The logged in user does not have access", msi.Properties["CHECK_COMPAT_DB_ERROR"]);
        }
    }
}
