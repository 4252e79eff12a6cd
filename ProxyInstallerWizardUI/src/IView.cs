/*
 * Base for windows that expose an INotificationView for dialogs and busy messages.
 */
namespace ProxyInstallerWizardUI
{
    public interface IView
    {
        INotificationView NotificationView { get; }
    }
}
