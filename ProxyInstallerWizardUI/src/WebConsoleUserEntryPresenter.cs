using Proxy.Log;
using ProxyDbHelper;
using ProxyHelperManaged;
using System;
using System.Threading.Tasks;

namespace ProxyInstallerWizardUI
{
    public class WebConsoleUserEntryPresenter : WizardPagePresenter
    {
        IGWSystemInstallationModel model;
        IWindowsUserEntryView view;
        INotificationView notificationView;

        /// <summary>
        /// The password is prefilled when the Web Console account matches an account already
        /// entered, so the user need not type it twice.
        /// </summary>
        public WebConsoleUserEntryPresenter(IWindowsUserEntryView View, INotificationView NotificationView, IGWSystemInstallationModel Model)
        {
            PageName = "Web Console Service Account";
            PageDescription = "Enter the user account under which the Web Console service will run.";
            model = Model;
            view = View;
            notificationView = NotificationView;
            view.Username = model.WebConsoleUserAccount;
            view.Password = model.WebConsoleUserPassword;

            // scenario: User Entry had been complete, but, WC User had never been set.
            // If user entered the same PIM user account, populate password from model
            if (!model.WebConsoleUserIsSet && model.PIMUserIsSet && model.WebConsoleUserAccount == model.PIMUserAccount) view.Password = model.PIMUserPassword;
            // scenario: User Entry had been complete, but, WC User had never been set.
            // If user entered the same Gateway user account, populate password from model
            if (!model.WebConsoleUserIsSet && model.GatewayUserIsSet && model.WebConsoleUserAccount == model.GatewayUserAccount) view.Password = model.GatewayUserPassword;
        }
        
        public override async Task SaveState()
        {
            await Task.Factory.StartNew(() =>
            {
                model.WebConsoleUserAccount = view.Username;
                model.WebConsoleUserPassword = view.Password;
                // Marking the account as set lets InternalPreExecute grant it database rights.
                model.WebConsoleUserIsSet = true;
            });
        }
        public override async Task Validate()
        {
            await Task.Factory.StartNew(() =>
            {
                string errorMessage;
                // A return of 0 is an error with a message, a negative value means the user
                // canceled, and a positive value passes.
                int resultCode = ProxyWixHelperGlue.Account_ProcessUserAccount((int)ProxyWixHelperGlue.AccountType.WindowsServiceAccount, view.Username, view.Password, notificationView.WindowHandle, out errorMessage);
                if (resultCode == 0)
                {
                    // error
                    throw new Exception(errorMessage);
                }
                else if (resultCode < 0)
                {
                    // cancel
                    throw new Exception("Create service account operation cancelled.  Please enter the correct or desired account name and password, and try again.");
                }
            });
        }
    }
}
