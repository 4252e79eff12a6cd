/*
 * Page that only displays a message set by its presenter.
 */
namespace ProxyInstallerWizardUI
{
    public interface ITextPageView: IWizardPageView
    {
        string Message { set; }
    }
}
