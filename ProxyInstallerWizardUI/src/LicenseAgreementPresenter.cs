/*
 * Backs the license page: the constructor copies the model's acceptance flag into the view,
 * SaveState copies the view's flag back, and Validate fails with a message while the agreement is
 * not accepted. Both run on worker tasks, so Validate's exception surfaces when the returned task
 * is awaited.
 */
using System;
using System.Threading.Tasks;

namespace ProxyInstallerWizardUI
{
    class LicenseAgreementPresenter : WizardPagePresenter
    {
        IGWSystemInstallationModel gwModel;
        ILicenseAgreementView view;
        INotificationView notificationView;

        public LicenseAgreementPresenter(ILicenseAgreementView View, INotificationView NotificationView, IGWSystemInstallationModel GWModel)
        {
            PageName = "License Agreement";
            PageDescription = @"Please read the following license agreement carefully.";
            notificationView = NotificationView;
            gwModel = GWModel;
            view = View;
            view.licenseAgreementAccepted = gwModel.licenseAgreementAccepted;
        }

        public override Task SaveState()
        {
            return Task.Factory.StartNew(
                           () =>
                           {
                               gwModel.licenseAgreementAccepted = view.licenseAgreementAccepted;
                           }
            );
        }

        /// <summary>
        /// Only reads the view; acceptance reaches the model through SaveState alone.
        /// </summary>
        public override async Task Validate()
        {
            await Task.Factory.StartNew(
                           () =>
                           {
                               if (!view.licenseAgreementAccepted)
                               {
                                   throw new Exception("You must accept the license agreement in order to continue.");
                               }
                           }
            );
        }
    }
}
