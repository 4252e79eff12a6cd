/*
 * Creates, upgrades or drops a farm database on a PostgreSQL server through Npgsql, reporting each
 * step to the log and to ProgressMessage subscribers. The constructor fixes the mode and
 * connection settings, SetParameter collects values for the schema script, and Run then takes one
 * path. Install creates the database from the server's postgres database when it is missing and
 * refuses a non-empty one. Upgrade compares the version stored in PrxConfiguration with
 * SchemaVersion, and Remove checks that a farm schema is present before dropping it. Install and
 * Upgrade end in RunSchemaScript, so SetParameter calls must come before Run to reach the script.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Npgsql;
using Proxy.Log;

namespace ProxyDbHelper
{
    /// <summary>
    /// Installs, upgrades or removes the farm database. The schema is the embedded Schema.sql and DataFunctions.sql;
    /// SetParameter values and the schema version reach it as statement parameters.
    /// </summary>
    public class DatabaseInstaller
    {
        /// <summary>
        /// Chosen in the constructor; Run takes the matching path.
        /// </summary>
        public enum Mode
        {
            Install,
            Upgrade,
            Remove
        }

        /// <summary>
        /// The schema version Schema.sql installs and upgrades to.
        /// </summary>
        private const long SchemaVersion = 1003714;

        public event EventHandler<string> ProgressMessage;

        private Mode mode;
        private string sqlServerAndInstance;
        private string sqlDatabaseName;
        private SqlAuthenticationType authType;
        private string sqlUsername;
        private string sqlPassword;
        /// <summary>
        /// Statement parameters for Schema.sql, keyed by parameter name.
        /// </summary>
        private Dictionary<string, string> parameters = new Dictionary<string, string>();

        public DatabaseInstaller(Mode InstallMode, string SqlServerAndInstance, string SqlDatabaseName, SqlAuthenticationType AuthType, string SqlUsername, string SqlPassword)
        {
            this.mode = InstallMode;
            this.sqlServerAndInstance = SqlServerAndInstance;
            this.sqlDatabaseName = SqlDatabaseName;
            this.authType = AuthType;
            this.sqlUsername = SqlUsername;
            this.sqlPassword = SqlPassword;
        }

        public void SetParameter(string Name, string Value)
        {
            // Indexer assignment, so a repeated name replaces the earlier value instead of
            // throwing.
            parameters[Name] = Value;
        }

        public void Run()
        {
            switch (mode)
            {
            case Mode.Install:
                Install();
                break;
            case Mode.Upgrade:
                Upgrade();
                break;
            case Mode.Remove:
                Remove();
                break;
            }
            // Reached only when the chosen path did not throw, including an Upgrade that found
            // nothing to do; every failure leaves Run by exception.
            Progress("Done.");
        }

        /// <summary>
        /// Creates the database when it is missing; an existing one must hold no tables.
        /// </summary>
        private void Install()
        {
            Progress(string.Format("Connecting to {0}", sqlServerAndInstance));
            if (!Util.DatabaseExists(sqlServerAndInstance, sqlDatabaseName, authType, sqlUsername, sqlPassword))
            {
                Progress(string.Format("Creating database {0}", sqlDatabaseName));
                // CREATE DATABASE runs from the server's postgres database, since the target does
                // not exist yet.
                using (NpgsqlConnection conn = Util.OpenConnection(sqlServerAndInstance, "postgres", authType, sqlUsername, sqlPassword))
                {
                    NpgsqlCommand format = new NpgsqlCommand("SELECT format('CREATE DATABASE %I', @name::text)", conn);
                    format.Parameters.AddWithValue("name", sqlDatabaseName);
                    new NpgsqlCommand((string)format.ExecuteScalar(), conn).ExecuteNonQuery();
                }
            }
            else if (!Util.ValidateEmptyDatabaseNoSMO(sqlServerAndInstance, sqlDatabaseName, authType, sqlUsername, sqlPassword))
            {
                // An existing database is used only when it is empty, so the farm schema is never
                // laid over other tables.
                throw new Exception(string.Format("Database {0} already exists and is not empty.", sqlDatabaseName));
            }
            Progress(string.Format("Installing schema version {0}", SchemaVersion));
            RunSchemaScript();
        }

        /// <summary>
        /// An older schema is brought to SchemaVersion; the current one is left alone and a newer
        /// one is refused.
        /// </summary>
        private void Upgrade()
        {
            Progress(string.Format("Connecting to {0}", sqlServerAndInstance));
            long installed = ReadInstalledVersion();
            // Equal versions stop here without running the script.
            if (installed == SchemaVersion)
            {
                Progress(string.Format("Database schema is already at version {0}; nothing to upgrade.", installed));
                return;
            }
            // A database newer than this installer is refused rather than rewritten with older
            // scripts.
            if (installed > SchemaVersion)
            {
                throw new Exception(string.Format("Database {0} has schema version {1}, newer than version {2} of this installer.", sqlDatabaseName, installed, SchemaVersion));
            }
            // Every lower version runs the same Schema.sql; nothing here depends on how far behind
            // it is.
            Progress(string.Format("Upgrading schema version {0} to {1}", installed, SchemaVersion));
            RunSchemaScript();
        }

        private void Remove()
        {
            Progress(string.Format("Connecting to {0}", sqlServerAndInstance));
            // The value is unused: the call throws unless the database exists and holds a farm
            // schema, so only a farm database is dropped.
            ReadInstalledVersion();
            Progress(string.Format("Removing database {0}", sqlDatabaseName));
            // PostgreSQL can't drop the database a session is connected to, so the DROP runs from
            // postgres.
            using (NpgsqlConnection conn = Util.OpenConnection(sqlServerAndInstance, "postgres", authType, sqlUsername, sqlPassword))
            {
                NpgsqlCommand format = new NpgsqlCommand("SELECT format('DROP DATABASE %I', @name::text)", conn);
                format.Parameters.AddWithValue("name", sqlDatabaseName);
                new NpgsqlCommand((string)format.ExecuteScalar(), conn).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Throws unless the database exists and holds a farm schema with a version.
        /// </summary>
        private long ReadInstalledVersion()
        {
            if (!Util.DatabaseExists(sqlServerAndInstance, sqlDatabaseName, authType, sqlUsername, sqlPassword))
            {
                throw new Exception(string.Format("Database {0} does not exist.", sqlDatabaseName));
            }
            string version = "";
            using (NpgsqlConnection conn = Util.OpenConnection(sqlServerAndInstance, sqlDatabaseName, authType, sqlUsername, sqlPassword))
            {
                // Without a PrxConfiguration table no version is read, and the parse below fails
                // with the not-a-farm error.
                if (Util.CountTables(conn, "prxconfiguration") > 0)
                {
                    version = FarmDbInfo.ReadConfigItem(conn, "SchemaVersion");
                }
            }
            long installed;
            // TryParse turns a missing or non-numeric version into the farm-schema error rather
            // than a FormatException.
            if (!long.TryParse(version, out installed))
            {
                throw new Exception(string.Format("Database {0} does not contain a valid farm schema.", sqlDatabaseName));
            }
            LogManager.SymeVio.WriteInfo("Database {0} has schema version {1}", sqlDatabaseName, installed);
            return installed;
        }

        /// <summary>
        /// Runs Schema.sql, then DataFunctions.sql (the data layer's tables and functions), in one
        /// transaction, so a failure leaves the database as it was.
        /// </summary>
        private void RunSchemaScript()
        {
            // Read before the connection opens, so a missing resource fails before any transaction
            // starts.
            string script = ReadScript("ProxyDbHelper.Schema.sql");
            using (NpgsqlConnection conn = Util.OpenConnection(sqlServerAndInstance, sqlDatabaseName, authType, sqlUsername, sqlPassword))
            using (NpgsqlTransaction transaction = conn.BeginTransaction())
            {
                // Schema.sql runs as one command carrying every SetParameter value plus
                // SchemaVersion as text.
                NpgsqlCommand cmd = new NpgsqlCommand(script, conn, transaction);
                foreach (KeyValuePair<string, string> parameter in parameters)
                {
                    cmd.Parameters.AddWithValue(parameter.Key, parameter.Value);
                }
                cmd.Parameters.AddWithValue("SchemaVersion", SchemaVersion.ToString());
                cmd.ExecuteNonQuery();
                // DataFunctions.sql gets no parameters and runs in the same transaction, after the
                // schema.
                new NpgsqlCommand(ReadScript("ProxyDbHelper.DataFunctions.sql"), conn, transaction).ExecuteNonQuery();
                // Nothing is kept unless both scripts succeed; leaving the using block without
                // Commit rolls the transaction back.
                transaction.Commit();
            }
            LogManager.SymeVio.WriteInfo("Database {0} is at schema version {1}", sqlDatabaseName, SchemaVersion);
        }

        private static string ReadScript(string Name)
        {
            // The name is the resource name with its namespace; a missing resource gives a null
            // stream, and StreamReader then throws ArgumentNullException.
            using (Stream stream = typeof(DatabaseInstaller).Assembly.GetManifestResourceStream(Name))
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        private void Progress(string Message)
        {
            // Logged first, then raised; with no subscribers only the log sees the message.
            LogManager.SymeVio.WriteInfo("{0}", Message);
            if (ProgressMessage != null)
            {
                ProgressMessage(this, Message);
            }
        }
    }
}
