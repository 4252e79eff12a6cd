/*
 * Runs the wizard page for choosing the certificate that encrypts stored secrets. When the view
 * raises SecretCertWizard, a helper executable next to this assembly runs with the event's command
 * and an output INI path. The handler waits for it to exit, then reads the thumbprint and the
 * dialog result from the INI back into the event arguments. SaveState copies the view's thumbprint
 * into the model. Validate rejects an empty selection or a certificate missing from the local
 * machine store.
 */
using ProxyDbHelper;
using ProxyHelperManaged;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Proxy.Log;
using static Proxy.Log.LogManager;

namespace ProxyInstallerWizardUI
{
    class SecretCertificatePresenter : WizardPagePresenter
    {
        IGWSystemInstallationModel model;
        ISecretCertificateView view;
        INotificationView notificationView;

        public SecretCertificatePresenter(ISecretCertificateView View, INotificationView NotificationView, IGWSystemInstallationModel Model)
        {
            PageName = "Certificate to Encrypt Sensitive Information";
            PageDescription = "Enter what authentication credentials the product services use to access the database";
            model = Model;
            view = View;
            notificationView = NotificationView;

            // hook up event handlers
            view.SecretCertWizard += View_SecretCertWizard;
        }

        public override Task SaveState()
        {
            return Task.Factory.StartNew(() =>
            {
                model.SecretCertThumbprint = view.SecretCertThumbprint;
            });
        }
        public override async Task Validate()
        {
            await Task.Factory.StartNew(() =>
            {
                // Null and empty thumbprints are rejected alike, before the store check.
                if (view.SecretCertThumbprint == null || view.SecretCertThumbprint == "")
                {
                    throw new Exception("No certificate is selected; please import or create one.");
                }
                if (!view.SelectedCertIsInStore)
                {
                    throw new Exception("Certificate is not present in local machine store; please import that certificate, or create a new one.");
                }
            });
        }
        void View_SecretCertWizard(object sender, SecretCertWizardEventArgs e)
        {
            // The busy message is shown for the whole run of the helper and is always hidden in
            // the outer finally block.
            notificationView.ShowBusyMessage("");

            try
            {
                // launch console app...
                var exe = "";
                try
                {
                    var LocalPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    exe = Path.Combine(LocalPath, "SecretCertificateHelper.exe");
                    var ini_path = Path.Combine(LocalPath, "result.ini");

                    // The event's command is passed unchanged with the INI path appended, for
                    // example command X becomes X output "<folder>\result.ini".
                    var commandline = e.command
                        + " output \"" + ini_path + "\"";

                    var process = System.Diagnostics.Process.Start(exe, commandline);
                    // This blocks the thread that raised the event until the helper exits.
                    process.WaitForExit();

                    SymeVio.WriteInfo("Secret Certificate wizard process returned {0}", process.ExitCode);

                    // On a nonzero exit code the error is shown, and the event's thumbprint and
                    // result are left as they were.
                    if (process.ExitCode != 0)
                    {
                        notificationView.ShowError("Error while attempting to launch the certificate wizard at {0}: {1}", exe, process.ExitCode);
                    }
                    else
                    {
                        var thumbprint = ReadWriteIniFile.IniFileHelper.ReadValue("Result", "thumbprint", ini_path, "");
                        // A missing result key defaults to Cancel; a value that is present but not
                        // an integer makes TryParse leave 0, which is DialogResult.None.
                        var result = ReadWriteIniFile.IniFileHelper.ReadValue("Result", "result", ini_path, ((int)DialogResult.Cancel).ToString());
                        int result_int = (int)DialogResult.Cancel;
                        int.TryParse(result, out result_int);

                        e.thumbprint = thumbprint;
                        e.result = (DialogResult)result_int;
                    }
                    // The INI file is removed after either exit-code branch, so each run starts
                    // without a leftover result.
                    File.Delete(ini_path);
                }
                catch (Exception ex)
                {
                    // Failure to start the helper or to read its result is shown as an error, and
                    // the event arguments keep their earlier values.
                    notificationView.ShowError("Error while attempting to launch the certificate wizard at {0}: {1}", exe, ex.Message);
                }
            }
            finally
            {
                notificationView.HideBusyMessage();
            }
        }

    }
}
