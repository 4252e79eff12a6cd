/*
 * Collects the account the Identity Manager service runs under. The constructor fills the view
 * from the model and, while no PIM account has been saved, reuses the password of a saved web
 * console or gateway account with the same name. Validate passes name and password to a native
 * helper and turns its result into an error; SaveState stores both values and marks the account as
 * set.
 */
using System;
using System.Threading.Tasks;

namespace ProxyInstallerWizardUI
{
    public class PIMUserEntryPresenter : WizardPagePresenter
    {
        private IGWSystemInstallationModel model;
        private IWindowsUserEntryView view;
        private INotificationView notificationView;

        public PIMUserEntryPresenter(IWindowsUserEntryView View, INotificationView NotificationView, IGWSystemInstallationModel Model)
        {
            PageName = "Identity Manager Service Account";
            PageDescription = @"Enter the user account under which the Identity Manager service will run.";
            this.model = Model;
            this.view = View;
            this.notificationView = NotificationView;

            view.Username = model.PIMUserAccount;
            view.Password = model.PIMUserPassword;
            // The gateway check runs second, so when both saved accounts match the name, the
            // gateway password is the one shown.
            if (!model.PIMUserIsSet && model.WebConsoleUserIsSet && (model.PIMUserAccount == model.WebConsoleUserAccount))
            {
                view.Password = model.WebConsoleUserPassword;
            }
            if (!model.PIMUserIsSet && model.GatewayUserIsSet && (model.PIMUserAccount == model.GatewayUserAccount))
            {
                view.Password = model.GatewayUserPassword;
            }
        }

        public override async Task SaveState()
        {
            await Task.Factory.StartNew(
                           () =>
                           {
                               model.PIMUserAccount = view.Username;
                               model.PIMUserPassword = view.Password;
                               // Once set, later constructions of this page no longer borrow
                               // another account's password.
                               model.PIMUserIsSet = true;
                           }
            );
        }

        public override async Task Validate()
        {
            await Task.Factory.StartNew(
                           () =>
                           {
                               notificationView.ShowBusyMessage("");
                               string errMsg;
                               // A result above zero passes, zero fails with the helper's message
                               // and a negative result is reported as a cancel.
                               int res = ProxyWixHelperGlue.Account_ProcessUserAccount(
                                   2,
                                   view.Username,
                                   view.Password,
                                   notificationView.WindowHandle,
                                   out errMsg);
                               if (res == 0)
                               {
                                   throw new Exception(errMsg);
                               }
                               if (res < 0)
                               {
                                   throw new Exception("Create service account cancelled");
                               }
                           }
            );
        }
    }
}
