/*
 * Page for SQL server, database and credentials; the two browse events let the presenter open a
 * chooser for the server or the database.
 */
using System;
using ProxyDbHelper;

namespace ProxyInstallerWizardUI
{
    public interface IDatabaseParamsView: IWizardPageView
    {
        string SQLServerAndInstance { get; set; }
        string SQLDatabase { get; set; }
        SqlAuthenticationType AuthenticationType { get; set; }
        string Username { get; set; }
        string Password { get; set; }
        event EventHandler RequestDatabaseServerBrowse;
        event EventHandler RequestDatabaseBrowse;
    }
}
