/*
 * Shows an existing installation: one EISVComponentInfo2 each for GWS, WC and PIM, the database
 * and bundle schema versions, the SQL location, and per-component UserRequestState choices.
 */
namespace ProxyInstallerWizardUI
{
    public interface IExistingInstallationSummaryView: IWizardPageView
    {
        EISVComponentInfo2 GWSComponent { get; set; }
        EISVComponentInfo2 WCComponent { get; set; }
        EISVComponentInfo2 PIMComponent { get; set; }
        int DBDatabaseSchemaVersion { set; }
        int BundleDatabaseSchemaVersion { set; }
        string SQLServerInstance { set; }
        string SQLDatabase { set; }
        UserRequestState GWSLocalInstallRequested { get; set; }
        UserRequestState WCLocalInstallRequested { get; set; }
        UserRequestState PIMLocalInstallRequested { get; set; }
    }
}
