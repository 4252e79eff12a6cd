namespace ProxyDbHelper
{
    /// <summary>
    /// Where the farm database is and how to log in. SqlAuthentication is "1" for a SQL login and
    /// anything else for Windows authentication.
    /// </summary>
    public class PrxDbConnectionInfo
    {
        internal string SqlServerAndInstance;
        internal string SqlDatabaseName;
        internal SqlAuthenticationType AuthType;
        internal string SqlUsername;
        internal string SqlPassword;

        public PrxDbConnectionInfo(string SqlServerAndInstance, string SqlDatabaseName, string SqlAuthentication, string SqlUsername, string SqlPassword)
        {
            this.SqlServerAndInstance = SqlServerAndInstance;
            this.SqlDatabaseName = SqlDatabaseName;
            this.AuthType = (SqlAuthentication == "1") ? SqlAuthenticationType.Sql : SqlAuthenticationType.Windows;
            this.SqlUsername = SqlUsername;
            this.SqlPassword = SqlPassword;
        }
    }
}
