/*
 * Carries a command string into a certificate step and brings back a thumbprint and a dialog
 * result.
 */
using System.Windows.Forms;

namespace ProxyInstallerWizardUI
{
    public class SecretCertWizardEventArgs
    {
        public SecretCertWizardEventArgs(string _command)
        {
            this.command = _command;
            this.thumbprint = null;
            // The result starts as Cancel and the thumbprint as null, so unset values read as no
            // certificate chosen.
            this.result = System.Windows.Forms.DialogResult.Cancel;
        }

        public string command { get; set; }

        public string thumbprint { get; set; }

        public DialogResult result { get; set; }
    }
}
