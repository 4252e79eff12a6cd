using System;
using System.Diagnostics;
using System.IO;
using Npgsql;
using Xunit;

namespace Data.Tests
{
    /// <summary>
    /// One farm database for the data tests, installed by ProxyDbInstallerCmd on the PostgreSQL test
    /// server (PROXY_TEST_PGHOST, PGPORT, PGUSER, PGPASSWORD; .ci/pg-start) and dropped at the end.
    /// Tests keep apart by using their own ids and names.
    /// </summary>
    public class FarmDatabase : IDisposable
    {
        static readonly string Host = Environment.GetEnvironmentVariable("PROXY_TEST_PGHOST") ?? "127.0.0.1";
        static readonly string Port = Environment.GetEnvironmentVariable("PROXY_TEST_PGPORT") ?? "5432";
        static readonly string User = Environment.GetEnvironmentVariable("PROXY_TEST_PGUSER") ?? "postgres";
        static readonly string Password = Environment.GetEnvironmentVariable("PROXY_TEST_PGPASSWORD") ?? "proxytest";

        public readonly string Name = "datatest_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        /// <summary>
        /// The data layer's connection string, in the entity form the configuration file holds.
        /// </summary>
        public readonly string ConnectionString;

        public FarmDatabase()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProxyDbInstallerCmd.exe");
            var psi = new ProcessStartInfo("mono", string.Format("'{0}' install {1},{2} {3} /sqlauth /username {4} /password {5}", exe, Host, Port, Name, User, Password))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            psi.EnvironmentVariables["HOME"] = Path.GetTempPath();
            using (var process = Process.Start(psi))
            {
                string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                if (!process.WaitForExit(60000) || process.ExitCode != 0)
                {
                    throw new InvalidOperationException("ProxyDbInstallerCmd failed: " + output);
                }
            }
            ConnectionString = "metadata=res://*/ProxyDb.csdl|res://*/ProxyDb.ssdl|res://*/ProxyDb.msl;provider=Npgsql;provider connection string=\"" + Provider(Name) + "\"";
        }

        static string Provider(string database)
        {
            return new NpgsqlConnectionStringBuilder { Host = Host, Port = int.Parse(Port), Username = User, Password = Password, Database = database, Pooling = false }.ConnectionString;
        }

        /// <summary>
        /// Test data the managers only read (hosts, sessions, audit, live state).
        /// </summary>
        public void Execute(string sql, params object[] values)
        {
            using (var conn = new NpgsqlConnection(Provider(Name)))
            {
                conn.Open();
                var cmd = new NpgsqlCommand(sql, conn);
                for (int i = 0; i < values.Length; i++)
                {
                    cmd.Parameters.AddWithValue("p" + i, values[i]);
                }
                cmd.ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            using (var conn = new NpgsqlConnection(Provider("postgres")))
            {
                conn.Open();
                new NpgsqlCommand("DROP DATABASE IF EXISTS " + Name, conn).ExecuteNonQuery();
            }
        }
    }

    [CollectionDefinition("farm")]
    public class FarmCollection : ICollectionFixture<FarmDatabase>
    {
    }
}
