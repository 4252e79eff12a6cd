/*
 * Presents the wizard's welcome page by setting only its name and description. It stores the view,
 * notification view and model but subscribes to no view events and overrides no page behaviour of
 * its own.
 */
using Proxy.Log;

namespace ProxyInstallerWizardUI
{
    public class WelcomePresenter : WizardPagePresenter
    {
        private IGWSystemInstallationModel model;
        private IWizardPageView view;

        private INotificationView notificationView;

        public WelcomePresenter(IWizardPageView View, INotificationView NotificationView, IGWSystemInstallationModel Model)
        {
            this.PageName = "Installer";
            this.PageDescription = "Welcome to the bundle installer.";
            this.model = Model;
            this.view = View;
            this.notificationView = NotificationView;


        }

    }
}
