namespace ProxyDbHelper
{
    /// <summary>
    /// Windows: the login named after the account running the program, its password taken from
    /// the password file that PGPASSFILE names. Sql: the given username and password. The number
    /// is what is stored (0 and 1); the other names are the installers' spellings of the same two,
    /// and WINDOWS_EXPLICIT a named account's own login.
    /// </summary>
    public enum SqlAuthenticationType
    {
        Windows,
        Sql,
        WINDOWS_EXPLICIT,
        WindowsAuthentication = Windows,
        WindowsIntegratedAuthentication = Windows,
        IntegratedSecurity = Windows,
        WINDOWS_AS_SERVICE_ACCT = Windows,
        SqlAuthentication = Sql,
        NATIVE = Sql
    }
}
