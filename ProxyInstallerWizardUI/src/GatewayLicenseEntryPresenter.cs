/*
 * Runs the gateway license page. The constructor fills the view from the model, and SaveState
 * copies the keys and trial flag back. Validate either checks the trial allowance or checks all
 * entered keys, and throws to reject the page.
 */
using System;
using System.Threading.Tasks;

namespace ProxyInstallerWizardUI
{
    class GatewayLicenseEntryPresenter : WizardPagePresenter
    {
        private IGWSystemInstallationModel gwModel;
        private ILicenseEntryView view;
        private INotificationView notificationView;

        public GatewayLicenseEntryPresenter(ILicenseEntryView View, INotificationView NotificationView, IGWSystemInstallationModel GWModel) : base()
        {
            PageName = "Gateway Licenses";
            PageDescription = "Enter Gateway license(s) or select 14 Day Trial Installation.";

            notificationView = NotificationView;
            gwModel = GWModel;
            view = View;

            // Prefilling from the model means that coming back to this page shows the earlier
            // entries.
            view.LicenseKeys = gwModel.GatewayLicenseKeys;
            view.isTrialInstall = gwModel.isTrialLicenseSelected;
        }

        public override Task SaveState()
        {
            return Task.Factory.StartNew(() =>
            {
                gwModel.GatewayLicenseKeys = view.LicenseKeys;
                gwModel.isTrialLicenseSelected = view.isTrialInstall;
            });
        }

        public override async Task Validate()
        {
            await Task.Factory.StartNew(() =>
            {
                // Choosing trial skips the key check. The page passes only if the helper allows a
                // trial, and otherwise it throws.
                if (view.isTrialInstall)
                {
                    if (ProxyWixHelperGlue.License_Is30DayAllowed()) // TRUE if within 30 days
                    {
                        return;
                    }
                    else
                    {
                        throw new Exception("Trial installation is not allowed; your trial period on this machine is expired.");
                    }
                }

                // All keys are joined with commas and checked in one call. A false result rejects
                // the page.
                if (! ProxyWixHelperGlue.License_CheckAllLicenseKeys(String.Join(",", view.LicenseKeys)))
                {
                    throw new Exception("License(s) are not sufficient to install product.");
                }
            });
        }
    }
}
