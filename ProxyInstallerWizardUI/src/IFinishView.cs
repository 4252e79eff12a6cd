/*
 * Final page, told which FinishMessageType and InstallationModeEnum to show.
 */
namespace ProxyInstallerWizardUI
{
    public interface IFinishView : IWizardPageView
    {
        FinishMessageType FinishMessage { set; }
        InstallationModeEnum InstallationMode { set; }
    }
}
