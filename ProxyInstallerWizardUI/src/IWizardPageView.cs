/*
 * Contract every wizard page meets; WizardController uses NotificationView, and the page itself
 * goes to ShowWizardPage.
 */
namespace ProxyInstallerWizardUI
{
    public interface IWizardPageView
    {
        object NativeUIObject { get; }
        INotificationView NotificationView { get; }
        void EnableUI(bool Enable);
        void ResetDefaultFocus();
    }
}
