using System;
using System.Text;
using Npgsql;
using Proxy.Log;

namespace ProxyDbHelper
{
    /// <summary>
    /// Server-level checks and connections. PostgreSQL stands in for SQL Server: the server is
    /// "host" or "host,port", or a socket folder such as /tmp.
    /// </summary>
    public static partial class Util
    {
        /// <summary>
        /// Npgsql stands in for SQL Server Management Objects; its version is returned, so the
        /// result is never empty.
        /// </summary>
        public static string VerifyValidSqlSMO()
        {
            return typeof(NpgsqlConnection).Assembly.GetName().Version.ToString();
        }

        /// <summary>
        /// A valid name is 1 to 63 bytes (the PostgreSQL limit) of letters, digits and
        /// underscores, not starting with a digit. An invalid name throws ArgumentException when
        /// ThrowOnError is set and returns false otherwise.
        /// </summary>
        public static bool ValidateDatabaseName(string DbName, bool ThrowOnError)
        {
            string error = null;
            if (string.IsNullOrEmpty(DbName))
            {
                error = "The database name is empty.";
            }
            else if (Encoding.UTF8.GetByteCount(DbName) > 63)
            {
                error = string.Format("The database name '{0}' is longer than 63 bytes.", DbName);
            }
            else if (char.IsDigit(DbName[0]))
            {
                error = string.Format("The database name '{0}' starts with a digit.", DbName);
            }
            else
            {
                foreach (char c in DbName)
                {
                    if (!char.IsLetterOrDigit(c) && c != '_')
                    {
                        error = string.Format("The database name '{0}' contains the character '{1}'; only letters, digits and underscores are allowed.", DbName, c);
                        break;
                    }
                }
            }

            if (error == null)
            {
                return true;
            }
            if (ThrowOnError)
            {
                throw new ArgumentException(error);
            }
            return false;
        }

        /// <summary>
        /// True when the database does not exist or holds no tables.
        /// </summary>
        public static bool ValidateEmptyDatabaseNoSMO(string SqlServerAndInstance, string SqlDatabaseName, SqlAuthenticationType AuthType, string SqlUsername, string SqlPassword)
        {
            if (!DatabaseExists(SqlServerAndInstance, SqlDatabaseName, AuthType, SqlUsername, SqlPassword))
            {
                return true;
            }
            using (NpgsqlConnection conn = OpenConnection(SqlServerAndInstance, SqlDatabaseName, AuthType, SqlUsername, SqlPassword))
            {
                return CountTables(conn, null) == 0;
            }
        }

        /// <summary>
        /// Makes AccountToGrant a login (with AccountToGrantPassword when one is given) if it is
        /// not one yet, and lets it read and write every table of the farm database.
        /// </summary>
        public static void CheckGrantUserDbPermissionsNoSMO(PrxDbConnectionInfo DbConnectionInfo, string AccountToGrant, string AccountToGrantPassword)
        {
            using (NpgsqlConnection conn = OpenConnection(DbConnectionInfo.SqlServerAndInstance, DbConnectionInfo.SqlDatabaseName, DbConnectionInfo.AuthType, DbConnectionInfo.SqlUsername, DbConnectionInfo.SqlPassword))
            {
                NpgsqlCommand exists = new NpgsqlCommand("SELECT count(*) FROM pg_roles WHERE rolname = @role", conn);
                exists.Parameters.AddWithValue("role", AccountToGrant);
                if ((long)exists.ExecuteScalar() == 0)
                {
                    LogManager.SymeVio.WriteInfo("Creating login {0}", AccountToGrant);
                    if (string.IsNullOrEmpty(AccountToGrantPassword))
                    {
                        ExecuteFormatted(conn, "SELECT format('CREATE ROLE %I LOGIN', @role)", AccountToGrant, null);
                    }
                    else
                    {
                        ExecuteFormatted(conn, "SELECT format('CREATE ROLE %I LOGIN PASSWORD %L', @role, @password)", AccountToGrant, AccountToGrantPassword);
                    }
                }
                LogManager.SymeVio.WriteInfo("Granting {0} access to database {1}", AccountToGrant, DbConnectionInfo.SqlDatabaseName);
                ExecuteFormatted(conn, "SELECT format('GRANT CONNECT ON DATABASE %I TO %I', current_database(), @role)", AccountToGrant, null);
                ExecuteFormatted(conn, "SELECT format('GRANT USAGE ON SCHEMA public TO %I', @role)", AccountToGrant, null);
                ExecuteFormatted(conn, "SELECT format('GRANT SELECT, INSERT, UPDATE, DELETE ON ALL TABLES IN SCHEMA public TO %I', @role)", AccountToGrant, null);
            }
        }

        /// <summary>
        /// Names can't be parameters of a statement, so the server builds the statement from the
        /// parameters (format quotes them) and the result is run.
        /// </summary>
        internal static void ExecuteFormatted(NpgsqlConnection Conn, string FormatQuery, string Role, string Password)
        {
            NpgsqlCommand format = new NpgsqlCommand(FormatQuery, Conn);
            format.Parameters.AddWithValue("role", Role);
            if (Password != null)
            {
                format.Parameters.AddWithValue("password", Password);
            }
            string statement = (string)format.ExecuteScalar();
            new NpgsqlCommand(statement, Conn).ExecuteNonQuery();
        }

        internal static bool DatabaseExists(string SqlServerAndInstance, string SqlDatabaseName, SqlAuthenticationType AuthType, string SqlUsername, string SqlPassword)
        {
            using (NpgsqlConnection conn = OpenConnection(SqlServerAndInstance, "postgres", AuthType, SqlUsername, SqlPassword))
            {
                NpgsqlCommand cmd = new NpgsqlCommand("SELECT count(*) FROM pg_database WHERE datname = @name", conn);
                cmd.Parameters.AddWithValue("name", SqlDatabaseName);
                return (long)cmd.ExecuteScalar() > 0;
            }
        }

        /// <summary>
        /// Counts the tables of the public schema; with a TableName only that one.
        /// </summary>
        internal static long CountTables(NpgsqlConnection Conn, string TableName)
        {
            NpgsqlCommand cmd = new NpgsqlCommand("SELECT count(*) FROM information_schema.tables WHERE table_schema = 'public' AND (@name::text IS NULL OR table_name = @name)", Conn);
            cmd.Parameters.AddWithValue("name", (object)TableName ?? DBNull.Value);
            return (long)cmd.ExecuteScalar();
        }

        /// <summary>
        /// Pooling is off so that no idle connection keeps a database from being dropped. A refused
        /// login throws ProxySqlLoginFailed.
        /// </summary>
        internal static NpgsqlConnection OpenConnection(string SqlServerAndInstance, string DatabaseName, SqlAuthenticationType AuthType, string SqlUsername, string SqlPassword)
        {
            NpgsqlConnectionStringBuilder csb = new NpgsqlConnectionStringBuilder();
            string[] hostAndPort = SqlServerAndInstance.Split(',');
            csb.Host = hostAndPort[0].Trim();
            if (hostAndPort.Length > 1)
            {
                csb.Port = int.Parse(hostAndPort[1].Trim());
            }
            csb.Database = DatabaseName;
            csb.Pooling = false;
            if (AuthType == SqlAuthenticationType.Sql)
            {
                csb.Username = SqlUsername;
                csb.Password = SqlPassword;
            }
            NpgsqlConnection conn = new NpgsqlConnection(csb.ConnectionString);
            try
            {
                conn.Open();
            }
            catch (PostgresException e) when (e.SqlState == "28P01" || e.SqlState == "28000")
            {
                throw new ProxySqlLoginFailed(e.Message, e);
            }
            return conn;
        }
    }
}
