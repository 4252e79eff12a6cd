/*
 * Names the chooser popup to open: SQL database or SQL server.
 */
namespace ProxyInstallerWizardUI
{
    public enum PopupPages
    {
        SqlDatabasePicker,
        SqlServerPicker
    }
}
