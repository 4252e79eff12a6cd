/*
 * Moves one setting, OnDemandApplicationAccess, between model and view: Load fills the view from
 * the model and SaveState writes the view's value back, each on a worker task. No Validate is
 * defined in this class, so the view's value is saved as entered.
 */
using System;
using System.Threading.Tasks;

namespace ProxyInstallerWizardUI
{
    class OnDemandApplicationConfigurationPresenter : WizardPagePresenter
    {
        private IGWSystemInstallationModel model;
        private IOnDemandApplicationConfigurationView view;
        private INotificationView notificationView;

        public OnDemandApplicationConfigurationPresenter
            (
            IOnDemandApplicationConfigurationView View,
            INotificationView NotificationView,
            IGWSystemInstallationModel Model)
        {
            PageName = "On Demand Application Access";
            PageDescription = @"Configure site used to access On Demand applications.";
            this.model = Model;
            this.view = View;
            this.notificationView = NotificationView;
        }

        public override async Task Load()
        {
            await Task.Factory.StartNew(
                           () =>
                           {
                               // Runs on every Load, so returning to the page shows the model's
                               // value and replaces unsaved edits in the view.
                               view.OnDemandApplicationAccess = model.OnDemandApplicationAccess;
                           }
            );
        }

        public override async Task SaveState()
        {
            await Task.Factory.StartNew(
                           () =>
                           {
                               model.OnDemandApplicationAccess = view.OnDemandApplicationAccess;
                           }
            );
        }
    }
}
