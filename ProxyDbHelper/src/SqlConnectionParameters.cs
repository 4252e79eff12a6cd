namespace ProxyDbHelper
{
    /// <summary>
    /// Where the farm database is and how to log in to it, as the installer collects them.
    /// </summary>
    public class SqlConnectionParameters
    {
        public string SqlServerAndInstance;
        public string SqlDatabaseName;
        public SqlAuthenticationType authType;
        public string authUsername;
        public string authPassword;

        /// <summary>
        /// One spelling for one server, so that saved and found names compare: host and port
        /// trimmed, the host lower-cased, "." and "(local)" as "localhost". Null stays null.
        /// </summary>
        public static string NormalizeSqlServerAndInstanceName(string SqlServerAndInstance)
        {
            if (SqlServerAndInstance == null)
            {
                return null;
            }
            string[] parts = SqlServerAndInstance.Split(',');
            string host = parts[0].Trim().ToLowerInvariant();
            if (host == "." || host == "(local)")
            {
                host = "localhost";
            }
            return parts.Length > 1 ? host + "," + parts[1].Trim() : host;
        }
    }
}
