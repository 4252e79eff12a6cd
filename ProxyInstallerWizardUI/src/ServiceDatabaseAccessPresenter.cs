/*
 * Defines a wizard page for how services authenticate to the database. It sets only the page name
 * and description. SaveState and Validate each finish an empty task, so this page writes nothing
 * to the model and never fails validation.
 */
using ProxyDbHelper;
using ProxyHelperManaged;
using System;
using System.Threading.Tasks;

namespace ProxyInstallerWizardUI
{
    class ServiceDatabaseAccessPresenter : WizardPagePresenter
    {
        IGWSystemInstallationModel model;
        IServiceDatabaseAccessView view;
        INotificationView notificationView;

        public ServiceDatabaseAccessPresenter(IServiceDatabaseAccessView View, INotificationView NotificationView, IGWSystemInstallationModel Model)
        {
            PageName = "Service Access to Database";
            PageDescription = "Enter what authentication credentials the product services use to access the database";
            model = Model;
            view = View;
            notificationView = NotificationView;
        }
        
        public override Task SaveState()
        {
            return Task.Factory.StartNew(() =>
            {

            });
        }
        /// <summary>
        /// Always succeeds, so the wizard can move past this page whatever the view holds.
        /// </summary>
        public override async Task Validate()
        {
            await Task.Factory.StartNew(() =>
            {

            });
        }
    }
}
