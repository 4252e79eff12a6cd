using System;
using System.Diagnostics;
using System.IO;
using Npgsql;

namespace Database.Tests
{
    /// <summary>
    /// The PostgreSQL server the tests use (.ci/pg-start starts it): PROXY_TEST_PGHOST (127.0.0.1),
    /// PROXY_TEST_PGPORT (5432), PROXY_TEST_PGUSER (postgres), PROXY_TEST_PGPASSWORD (proxytest).
    /// The host is a name or address: the installer reads an argument starting with "/" as a
    /// switch, so a socket folder can't be its server argument.
    /// </summary>
    static class TestServer
    {
        public static readonly string Host = Environment.GetEnvironmentVariable("PROXY_TEST_PGHOST") ?? "127.0.0.1";
        public static readonly string Port = Environment.GetEnvironmentVariable("PROXY_TEST_PGPORT") ?? "5432";
        public static readonly string User = Environment.GetEnvironmentVariable("PROXY_TEST_PGUSER") ?? "postgres";
        public static readonly string Password = Environment.GetEnvironmentVariable("PROXY_TEST_PGPASSWORD") ?? "proxytest";

        /// <summary>
        /// The server argument of the installer: "host,port".
        /// </summary>
        public static string Server
        {
            get { return Host + "," + Port; }
        }

        public static string NewDatabaseName()
        {
            return "dbtest_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        public static NpgsqlConnection Open(string Database)
        {
            var csb = new NpgsqlConnectionStringBuilder { Host = Host, Port = int.Parse(Port), Username = User, Password = Password, Database = Database, Pooling = false };
            var conn = new NpgsqlConnection(csb.ConnectionString);
            conn.Open();
            return conn;
        }

        /// <summary>
        /// Fails the test with a plain message when the server is not there.
        /// </summary>
        public static void CheckReachable()
        {
            try
            {
                Open("postgres").Dispose();
            }
            catch (Exception e)
            {
                throw new InvalidOperationException(string.Format("The PostgreSQL test server at {0}:{1} (login {2}) can't be reached: {3}. Start it with .ci/pg-start.", Host, Port, User, e.Message), e);
            }
        }

        public static object Scalar(string Database, string Sql)
        {
            using (var conn = Open(Database))
            {
                return new NpgsqlCommand(Sql, conn).ExecuteScalar();
            }
        }

        public static void Execute(string Database, string Sql)
        {
            using (var conn = Open(Database))
            {
                new NpgsqlCommand(Sql, conn).ExecuteNonQuery();
            }
        }

        public static bool DatabaseExists(string Name)
        {
            using (var conn = Open("postgres"))
            {
                var cmd = new NpgsqlCommand("SELECT count(*) FROM pg_database WHERE datname = @name", conn);
                cmd.Parameters.AddWithValue("name", Name);
                return (long)cmd.ExecuteScalar() > 0;
            }
        }

        /// <summary>
        /// Test database names are made by NewDatabaseName, so they need no quoting.
        /// </summary>
        public static void DropDatabase(string Name)
        {
            Execute("postgres", "DROP DATABASE IF EXISTS " + Name);
        }

        /// <summary>
        /// Runs ProxyDbInstallerCmd under mono with its own HOME, so its log file never meets
        /// another run's. With a Password the program runs on a terminal (script), which gets the
        /// password once the prompt is shown.
        /// </summary>
        public static int RunInstaller(out string Output, string Password, params string[] Args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProxyDbInstallerCmd.exe");
            string home = Path.Combine(Path.GetTempPath(), "dbtests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            string commandLine = "'" + exe + "' '" + string.Join("' '", Args) + "'";
            var psi = new ProcessStartInfo
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            if (Password == null)
            {
                psi.FileName = "mono";
                psi.Arguments = commandLine;
            }
            else
            {
                psi.FileName = "script";
                psi.Arguments = "-qec \"mono " + commandLine + "\" /dev/null";
            }
            psi.EnvironmentVariables["HOME"] = home;
            using (var process = Process.Start(psi))
            {
                var stderr = process.StandardError.ReadToEndAsync();
                var output = new System.Text.StringBuilder();
                if (Password != null)
                {
                    while (!output.ToString().Contains("Password:"))
                    {
                        int c = process.StandardOutput.Read();
                        if (c < 0)
                        {
                            break;
                        }
                        output.Append((char)c);
                    }
                    System.Threading.Thread.Sleep(500);
                    process.StandardInput.Write(Password + "\r");
                    process.StandardInput.Flush();
                }
                output.Append(process.StandardOutput.ReadToEnd());
                if (!process.WaitForExit(60000))
                {
                    process.Kill();
                    throw new TimeoutException("ProxyDbInstallerCmd did not end: " + output);
                }
                Output = output.ToString() + stderr.Result;
                Directory.Delete(home, true);
                return process.ExitCode;
            }
        }
    }
}
