/*
 * Page that collects one Windows username and password pair.
 */
namespace ProxyInstallerWizardUI
{
    public interface IWindowsUserEntryView : IWizardPageView
    {
        string Username { get; set; }
        string Password { get; set; }
    }
}
