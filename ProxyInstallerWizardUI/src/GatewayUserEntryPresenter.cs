using System;
using System.Threading.Tasks;

namespace ProxyInstallerWizardUI
{
    /// <summary>
    /// Collects the gateway service account, reusing the password of the same account already
    /// entered for PIM or the Web Console.
    /// </summary>
    public class GatewayUserEntryPresenter : WizardPagePresenter
    {
        private IGWSystemInstallationModel model;
        private IWindowsUserEntryView view;
        private INotificationView notificationView;
        

        public GatewayUserEntryPresenter(IWindowsUserEntryView View, INotificationView NotificationView, IGWSystemInstallationModel Model) : base()
        {
            PageName = "Gateway Service Account";
            PageDescription = "Enter the user account under which the Gateway service will run.";

            model = Model;
            view = View;
            notificationView = NotificationView;

            view.Username = model.GatewayUserAccount;
            view.Password = model.GatewayUserPassword;

            // Both checks can match; the Web Console password is applied last, so it wins over the
            // PIM one.
            if (!model.GatewayUserIsSet && model.PIMUserIsSet && model.GatewayUserAccount == model.PIMUserAccount)
            {   // if PIM user is set and GW is not, then on GW page use same password as for PIM user
                view.Password = model.PIMUserPassword;
            }

            if (!model.GatewayUserIsSet && model.WebConsoleUserIsSet && model.GatewayUserAccount == model.WebConsoleUserAccount)
            {   // if WC user is set and GW is not, then on GW page use same password as for WC user
                view.Password = model.WebConsoleUserPassword;
            }
        }

        public override async Task SaveState()
        {
            await Task.Factory.StartNew(() =>
            {
                model.GatewayUserAccount = view.Username;
                model.GatewayUserPassword = view.Password;
                // Marks the account as set, so a later rebuild of this page keeps the saved
                // password instead of copying one from another page.
                model.GatewayUserIsSet = true;
            });
        }

        public override async Task Validate()
        {
            await Task.Factory.StartNew(() =>
            {
                notificationView.ShowBusyMessage("");     // "" needed to stop annoying blinking during quick processing

                String errorMessage;
                // By the checks below, 0 means failure with a message, a negative value means the
                // user cancelled, and a positive value means success.
                int hr = ProxyWixHelperGlue.Account_ProcessUserAccount(0, 
                    view.Username,
                    view.Password,
                    notificationView.WindowHandle,
                    out errorMessage);

                if (hr == 0)
                {
                    throw new Exception(errorMessage);
                }
                else if (hr < 0)
                {
                    throw new Exception("Create service account cancelled");
                }
            });
        }
    }
}
