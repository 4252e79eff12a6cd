/*
 * Error ending page; WizardWasCanceled and ErrorMessage are set-only inputs.
 */
namespace ProxyInstallerWizardUI
{
    public interface IFinishWithErrorView: IWizardPageView
    {
        bool WizardWasCanceled { set; }
        string ErrorMessage { set; }
    }
}
