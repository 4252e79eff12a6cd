/*
 * Mode-selection page; three write-only flags let the presenter narrow the choices and mark SQL
 * Express as present.
 */
namespace ProxyInstallerWizardUI
{
    public interface IFeatureSelectionView: IWizardPageView
    {
        InstallationModeEnum InstallationMode { get; set; }
        bool InstallSqlExpress { get; set; }
        bool SQLExpressAlreadyPresent { set; }
        bool RestrictSelectionToExisting { set; }
        bool RestrictSelectionToNewAdvanced { set; }
    }
}
