/*
 * Handles the preferred fully qualified name for services on this machine. The constructor shows
 * the machine's name as a proposal and the model's current preference as the entry. Validate
 * requires a non-blank name with a dot, then asks DNS to resolve it; a socket error shows a
 * message box and throws ValidationSilentFailException, while success stores the name in
 * validatedFQDN. SaveState writes that field to the model only when it holds a value, so the last
 * validated name is what gets saved.
 */
using System;
using System.Net;
using System.Threading.Tasks;

namespace ProxyInstallerWizardUI
{   
    public class PreferredFQDNPresenter : WizardPagePresenter
    {
        private IPreferredFQDNView view;
        private IGWSystemInstallationModel model;
        private INotificationView notificationView;
        /// <summary>
        /// Holds the last name that resolved in Validate; empty until a validation succeeds.
        /// </summary>
        string validatedFQDN;

        public PreferredFQDNPresenter(IPreferredFQDNView View, INotificationView NotificationView, IGWSystemInstallationModel Model)
        {
            PageName = "Preferred DNS Name";
            PageDescription = @"Enter the preferred fully qualified domain name you would like to use to access services installed on this machine.";
            this.model = Model;
            this.view = View;
            this.notificationView = NotificationView;

            view.FQDNProposed = model.MachineFQDN;
            view.FQDN = model.PreferredFQDN;
        }

        public override async Task SaveState()
        {
            await Task.Factory.StartNew(
                () =>
                {
                    if (!String.IsNullOrEmpty(validatedFQDN))
                    {
                        model.PreferredFQDN = validatedFQDN;
                    }
                }
            );
        }

        public override async Task Validate()
        {
            await Task.Factory.StartNew(
                () =>
                {
                    notificationView.ShowBusyMessage("");

                    // Example: "server" is rejected here, "server.corp" goes on to the DNS lookup.
                    if ((view.FQDN.Trim() == "") ||
                        (view.FQDN.IndexOf('.') < 0))
                    {
                        throw new Exception("Please enter a valid fully qualified domain name, which must include at least one dot.");
                    }


                    try
                    {
                        // The lookup's result is discarded; only whether it throws matters.
                        // Exceptions other than SocketException leave the task unchanged.
                        Dns.GetHostEntry(view.FQDN);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        string msg = "";
                        if (ex.SocketErrorCode == System.Net.Sockets.SocketError.HostNotFound)
                        {
                            msg = "The specified name could not be resolved. This might be expected if the name has not been entered into DNS yet.\r\n\r\nClick OK to return to the dialog to fix the entry.";
                        }
                        else
                        {
                            msg = $"An error ocurred while trying to resolve the name: {ex.Message}.\r\n\r\nClick OK to return to the dialog to fix the entry.";
                        }
                        notificationView.ShowError(System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, msg);
                        // The message has already been shown, so the failure is raised as
                        // ValidationSilentFailException rather than an exception carrying text.
                        throw new ValidationSilentFailException();
                    }
                    // Reached only after the name resolved; SaveState saves this value, not the
                    // view's current text.
                    validatedFQDN = view.FQDN;
                }
            );
        }
    }
}
