namespace ProxyDbHelper
{
    /// <summary>
    /// Windows: the login named after the account running the program, its password taken from
    /// the password file that PGPASSFILE names. Sql: the given username and password.
    /// </summary>
    public enum SqlAuthenticationType
    {
        Windows,
        Sql
    }
}
