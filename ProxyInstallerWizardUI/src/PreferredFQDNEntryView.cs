using System.Drawing;
using System.Windows.Forms;

namespace ProxyInstallerWizardUI
{
    /// <summary>
    /// The DNS name the farm's services are reached by; it starts as the proposed one (this
    /// machine's name) until one is chosen.
    /// </summary>
    public class PreferredFQDNEntryView : WizardViewBaseUserControl, IPreferredFQDNView
    {
        private TextBox fqdnEntry = new TextBox { Location = new Point(28, 48), Size = new Size(400, 20) };
        private Label proposedDisplay = new Label { Location = new Point(28, 80), AutoSize = true };
        private string proposed = "";

        public PreferredFQDNEntryView()
        {
            Controls.Add(new Label { Text = "Fully qualified domain name:", Location = new Point(28, 28), AutoSize = true });
            Controls.Add(fqdnEntry);
            Controls.Add(proposedDisplay);
        }

        public string FQDN
        {
            get { return fqdnEntry.Text; }
            set { fqdnEntry.Text = string.IsNullOrEmpty(value) ? proposed : value; }
        }

        public string FQDNProposed
        {
            get { return proposed; }
            set
            {
                proposed = value ?? "";
                proposedDisplay.Text = "This machine's name: " + proposed;
            }
        }
    }
}
