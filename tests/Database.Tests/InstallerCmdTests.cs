/*
 * Runs the installer program as a process against the PostgreSQL test server, giving each test a
 * fresh database name that Dispose drops. The tests cover install, installorupgrade on a current
 * and on an older schema, upgrade of a newer schema, and remove. They also cover failure cases: a
 * non-empty database, a missing farm schema, a wrong password, an unknown host and a bad switch.
 * Each checks the exit code, the console output and the database state left behind, and the last
 * one feeds the password to the prompt that "*" brings up.
 */
using System;
using Xunit;

namespace Database.Tests
{
    /// <summary>
    /// Runs ProxyDbInstallerCmd against the PostgreSQL test server, each test on a database of its
    /// own.
    /// </summary>
    public class InstallerCmdTests : IDisposable
    {
        readonly string db = TestServer.NewDatabaseName();

        public InstallerCmdTests()
        {
            // Runs for each test, before any database work.
            TestServer.CheckReachable();
        }

        public void Dispose()
        {
            // Runs after every test, including those that expect no database to have been created.
            TestServer.DropDatabase(db);
        }

        /// <summary>
        /// Runs one command with SQL authentication against this test's database, where a null
        /// password means the server's real one; the null second argument is the prompt input,
        /// which only the prompt test supplies.
        /// </summary>
        int Run(out string output, string command, string password = null)
        {
            return TestServer.RunInstaller(out output, null, command, TestServer.Server, db, "/sqlauth", "/username", TestServer.User, "/password", password ?? TestServer.Password);
        }

        static string SchemaVersion(string database)
        {
            // The version is stored as text in PrxConfiguration.
            return (string)TestServer.Scalar(database, "SELECT ConfigValue FROM PrxConfiguration WHERE ConfigKey = 'SchemaVersion'");
        }

        static long FarmTableCount(string database)
        {
            // PostgreSQL folds unquoted names to lower case, so the catalog is searched with
            // lower-case names; count(*) is bigint, hence the cast to long, and 5 means the full
            // set of farm tables.
            return (long)TestServer.Scalar(database, "SELECT count(*) FROM information_schema.tables WHERE table_schema = 'public' AND table_name IN ('prxconfiguration', 'prxcomponent', 'prxpimsetting', 'prxgatewaysetting', 'prxgatewayprotstatus')");
        }

        [Fact]
        public void InstallCreatesDatabaseWithTablesAndSchemaVersion()
        {
            Assert.Equal(0, Run(out string output, "install"));
            Assert.Equal(5, FarmTableCount(db));
            Assert.Equal("1003714", SchemaVersion(db));
        }

        [Fact]
        public void InstallOrUpgradeLeavesCurrentSchemaAlone()
        {
            Assert.Equal(0, Run(out string output, "install"));
            // A setting changed after install must survive installorupgrade, showing that a
            // current schema is left untouched.
            TestServer.Execute(db, "UPDATE PrxPIMSetting SET SettingValue = 'https://farm/pim/' WHERE SettingName = 'IdentityManagerRoot'");
            Assert.Equal(0, Run(out output, "installorupgrade"));
            Assert.Contains("already at version 1003714", output);
            Assert.Equal("https://farm/pim/", TestServer.Scalar(db, "SELECT SettingValue FROM PrxPIMSetting WHERE SettingName = 'IdentityManagerRoot'"));
        }

        [Fact]
        public void InstallOrUpgradeUpgradesOlderSchema()
        {
            // Builds an older farm by hand: only PrxConfiguration, with an older SchemaVersion and
            // one other key.
            TestServer.Execute("postgres", "CREATE DATABASE " + db);
            TestServer.Execute(db, "CREATE TABLE PrxConfiguration (ConfigKey varchar(128) PRIMARY KEY, ConfigValue text); " +
                "INSERT INTO PrxConfiguration VALUES ('SchemaVersion', '1003000'), ('SecretCertThumbprint', 'AB12')");
            Assert.Equal(0, Run(out string output, "installorupgrade"));
            Assert.Contains("Upgrading schema version 1003000 to 1003714", output);
            Assert.Equal(5, FarmTableCount(db));
            Assert.Equal("1003714", SchemaVersion(db));
            // The upgrade keeps existing configuration values.
            Assert.Equal("AB12", TestServer.Scalar(db, "SELECT ConfigValue FROM PrxConfiguration WHERE ConfigKey = 'SecretCertThumbprint'"));
        }

        [Fact]
        public void UpgradeRefusesNewerSchema()
        {
            Assert.Equal(0, Run(out string output, "install"));
            TestServer.Execute(db, "UPDATE PrxConfiguration SET ConfigValue = '1009999' WHERE ConfigKey = 'SchemaVersion'");
            // Exit code 1, and the stored version is left as it was.
            Assert.Equal(1, Run(out output, "upgrade"));
            Assert.Contains("newer than version 1003714", output);
            Assert.Equal("1009999", SchemaVersion(db));
        }

        [Fact]
        public void InstallRefusesDatabaseThatIsNotEmpty()
        {
            TestServer.Execute("postgres", "CREATE DATABASE " + db);
            TestServer.Execute(db, "CREATE TABLE Other (Id int)");
            Assert.Equal(1, Run(out string output, "install"));
            Assert.Contains("is not empty", output);
            // Install fails without creating farm tables; 0L matches the long returned by
            // FarmTableCount.
            Assert.Equal(0L, FarmTableCount(db));
        }

        [Fact]
        public void RemoveDropsDatabase()
        {
            Assert.Equal(0, Run(out string output, "install"));
            Assert.Equal(0, Run(out output, "remove"));
            Assert.False(TestServer.DatabaseExists(db));
        }

        [Fact]
        public void RemoveRefusesDatabaseWithoutFarmSchema()
        {
            TestServer.Execute("postgres", "CREATE DATABASE " + db);
            // A database without the farm schema is not dropped.
            Assert.Equal(1, Run(out string output, "remove"));
            Assert.Contains("does not contain a valid farm schema", output);
            Assert.True(TestServer.DatabaseExists(db));
        }

        [Fact]
        public void WrongPasswordEndsWithErrorAndExitCode1()
        {
            Assert.Equal(1, Run(out string output, "install", "not-the-password"));
            Assert.Contains("password authentication failed", output);
            // Authentication fails before any database is created.
            Assert.False(TestServer.DatabaseExists(db));
        }

        [Fact]
        public void UnknownServerEndsWithErrorAndExitCode1()
        {
            // RunInstaller is called directly because Run always targets the test server.
            Assert.Equal(1, TestServer.RunInstaller(out string output, null, "install", "nosuchhost.invalid", db, "/sqlauth", "/username", TestServer.User, "/password", TestServer.Password));
            Assert.Contains("Error during execution", output);
            Assert.Contains("Could not resolve host 'nosuchhost.invalid'", output);
        }

        [Fact]
        public void BadCommandLinePrintsUsageAndExitCode1()
        {
            // No credentials are given, and the unknown switch alone ends the run with the usage
            // text.
            Assert.Equal(1, TestServer.RunInstaller(out string output, null, "install", TestServer.Server, db, "/verbose"));
            Assert.Contains("Unknown switch /verbose specified", output);
            Assert.Contains("Usage:", output);
        }

        [Fact]
        public void PasswordStarPromptsForPassword()
        {
            // The password goes in as prompt input and "*" as the switch value; the prompt must
            // appear and the password must not be echoed into the output.
            Assert.Equal(0, TestServer.RunInstaller(out string output, TestServer.Password, "install", TestServer.Server, db, "/sqlauth", "/username", TestServer.User, "/password", "*"));
            Assert.Contains("Password:", output);
            Assert.DoesNotContain(TestServer.Password, output);
            Assert.Equal("1003714", SchemaVersion(db));
        }
    }
}
