/*
 * Runs the system information collector's IIS and database reporting on this machine. It writes
 * through ReportFile, a small IPrxReportFile that appends plain lines to a file named after the
 * test's database. The tests then search that text for exact lines, indents and newlines included.
 * Each test gets a fresh farm database from the shared "Server machine" fixture and drops it
 * afterwards.
 */
using System;
using System.IO;
using Database.Tests;
using ProxyDbHelper;
using ProxyHelperManaged;
using Proxy.Utility.PrxSysInfoNetLib;
using Xunit;

namespace Server.Tests
{
    /// <summary>
    /// The system information report's IIS and database sections, written to a report file.
    /// </summary>
    [Collection("Server machine")]
    public class SysInfoTests : IDisposable
    {
        readonly ServerMachine machine;
        readonly string db;
        readonly PrxDbConnectionInfo connection;
        readonly string reportPath;

        public SysInfoTests(ServerMachine Machine)
        {
            machine = Machine;
            // A new database for each test; the report file takes its name, so no two tests write
            // to the same file.
            connection = ServerMachine.NewFarmDatabase(out db);
            reportPath = Path.Combine(machine.Root, db + ".txt");
        }

        public void Dispose()
        {
            // The report's connections are pooled.
            Npgsql.NpgsqlConnection.ClearAllPools();
            // Dropping happens after the pools are cleared, so no idle pooled connection still
            // holds the database.
            TestServer.DropDatabase(db);
        }

        /// <summary>
        /// The system information tool's report file: one "label: value" line each, indented.
        /// </summary>
        class ReportFile : IPrxReportFile
        {
            readonly string path;

            public ReportFile(string Path)
            {
                path = Path;
            }

            void Write(int Indent, string Text)
            {
                // Appends and never truncates, so one file gathers every section written to it.
                // Indent becomes that many spaces, e.g. 4 gives "    BindingInformation: *:80:".
                File.AppendAllText(path, new string(' ', Indent) + Text + "\n");
            }

            public void OutputMinorHeading(string Label) { Write(0, "== " + Label + " =="); }
            public void OutputSectionHeading(string Annotation, string Label, int Indent = 0) { Write(Indent, "[" + Annotation + "] " + Label); }
            public void OutputMessage(string Label) { Write(0, Label); }
            public void OutputString(string Label, string Value, int Indent = 0) { Write(Indent, Label + ": " + Value); }
            public void OutputBoolean(string Label, bool Value, int Indent = 0) { Write(Indent, Label + ": " + Value); }
            public void OutputLong(string Label, int Value, int Indent = 0) { Write(Indent, Label + ": " + Value); }
        }

        [Fact]
        public void TheIisAndDatabaseSectionsAreWritten()
        {
            // NewWebSite returns the web root, under which the pim application's folder already
            // exists.
            string web = machine.NewWebSite();
            // Forms authentication is turned on for /pim only. That gives one application reported
            // with Forms Auth True and another with False.
            File.WriteAllText(Path.Combine(web, "pim", "web.config"), "<configuration><system.web><authentication mode=\"Forms\" /></system.web></configuration>");
            // Registers the Identity Manager component, number 2, at version 10.1 with account
            // svc, so the database section has a component to list.
            new CommonHelper(new TestMsi()).SetDbComponentEntry(connection, "10.1", "2", CommonHelper.PRODUCT_PIM, "svc");

            var report = new ReportFile(reportPath);
            var sysInfo = new PrxSysInfoNet();
            sysInfo.DoIISReporting(report);
            // The database is read with the test server's own user and password; the 1 is passed
            // as the call requires.
            sysInfo.DoSQLReporting(report, TestServer.Server, db, 1, TestServer.User, TestServer.Password);

            string text = File.ReadAllText(reportPath);
            Assert.Contains("  Name: ProxyPool\n", text);
            Assert.Contains("  State: Started\n", text);
            Assert.Contains("  PeriodicRestart (Minutes): 1740\n", text);
            Assert.Contains("    BindingInformation: *:80:\n", text);
            Assert.Contains("    Path: /pim\n    ApplicationPoolName: PimPool\n", text);
            Assert.Contains("      Anonymous Auth: True\n      Forms Auth: True\n      Basic Auth: False\n", text);
            Assert.Contains("      Anonymous Auth: True\n      Forms Auth: False\n", text);
            Assert.Contains("    ServerName: " + HelperUtils.GetMachineFQDN() + "\n", text);
            Assert.Contains("  SchemaVersion: 1003714\n", text);
            // A new farm database has no value for these two settings, so they are listed empty.
            Assert.Contains("  IdentityManagerRoot: \n", text);
            Assert.Contains("  GatewaySpecifierInternal: \n", text);
            // Connection Status appears only when the connection fails, as the next test shows.
            Assert.DoesNotContain("Connection Status", text);
        }

        [Fact]
        public void AWrongPasswordIsReportedAsTheConnectionStatus()
        {
            // Same database, but with a wrong password.
            new PrxSysInfoNet().DoSQLReporting(new ReportFile(reportPath), TestServer.Server, db, 1, TestServer.User, "wrong");
            string text = File.ReadAllText(reportPath);
            // The password is masked in the report.
            Assert.Contains("  Password: **********\n", text);
            // The status carries the error returned for the failed login.
            Assert.Contains("  Connection Status: Exception occurred: 28P01: password authentication failed", text);
            // No component section is written, since the database could not be read.
            Assert.DoesNotContain("PrxComponent", text);
        }
    }
}
