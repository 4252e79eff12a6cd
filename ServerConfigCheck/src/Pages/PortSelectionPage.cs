/*
 * Edits the proposed configuration's web site HTTPS ports and gateway SSL port. On load, each box
 * is enabled only when its component is installed. On Next, only enabled boxes are validated and
 * written back, and then the recommended URLs are rebuilt. Back and Cancel replace this page with
 * another one without saving anything.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ServerConfigCheck.Pages
{
    /// <summary>
    /// The HTTPS ports of the IIS web site (when Identity Manager or the Web Console is here) and
    /// the Gateway Server's SSL port (when the gateway is here). Next keeps them in the proposed
    /// configuration and recomputes the recommended URLs from the DNS name and the first ports.
    /// </summary>
    public class PortSelectionPage : UserControl, IWizardPageInterface
    {
        protected IWizardPageParentInterface _parent;

        private Label lblTitle;
        private Label label1;
        private Label lblWebPorts;
        private TextBox txtWebPorts;
        private Label lblGwsPort;
        private TextBox txtGwsPort;

        public PortSelectionPage()
        {
            InitializeComponent();
        }

        #region IWizardPageInterface Members

        public void OnWizardPageLoad(IWizardPageParentInterface parent)
        {
            _parent = parent;
            ConfigurationState proposed = GlobalState._proposedConfiguration;
            // A disabled box is skipped on Next, so its stored value is left as it was loaded.
            txtWebPorts.Enabled = proposed.bIsPIMInstalled || proposed.bIsWCInstalled;
            txtWebPorts.Text = proposed.actualWebSitePorts;
            txtGwsPort.Enabled = proposed.bIsGWSInstalled;
            txtGwsPort.Text = proposed.gwsSSLPort;
        }

        public void OnWizardPageBackButton()
        {
            _parent.LoadWizardPage(new PreferredDNSPage());
        }

        public void OnWizardPageNextButton()
        {
            ConfigurationState proposed = GlobalState._proposedConfiguration;
            if (txtWebPorts.Enabled)
            {
                // If the gateway port fails after this line, the web ports are already stored; the
                // exception then skips both the URL recompute and the page change.
                proposed.actualWebSitePorts = CheckPorts(txtWebPorts.Text, true);
            }
            if (txtGwsPort.Enabled)
            {
                proposed.gwsSSLPort = CheckPorts(txtGwsPort.Text, false);
            }
            proposed.RecomputeRecommendedURLs();
            _parent.LoadWizardPage(new CertificateSelectionPage());
        }

        public void OnWizardPageCancelButton()
        {
            // Cancel returns to the current-configuration page rather than closing the wizard.
            _parent.LoadWizardPage(new CurrentConfigurationPage());
        }

        #endregion

        /// <summary>
        /// Each comma-separated port (one unless several) must be a number from 1 to 65535;
        /// returns them joined by commas without spaces, e.g. " 443, 8443" gives "443,8443".
        /// </summary>
        private static string CheckPorts(string text, bool several)
        {
            // Empty text splits into one empty string, which fails to parse and throws.
            string[] ports = text.Split(',');
            for (int i = 0; i < ports.Length; i++)
            {
                ushort port;
                ports[i] = ports[i].Trim();
                // ushort already limits values to 0 through 65535, so only zero needs its own
                // check. With several false, "443,8443" throws on its first port.
                if (!ushort.TryParse(ports[i], out port) || port == 0 || (!several && ports.Length > 1))
                {
                    throw new Exception(several ? "Please enter the web site's HTTPS ports as numbers from 1 to 65535, separated by commas."
                        : "Please enter the Gateway Server SSL port as a number from 1 to 65535.");
                }
            }
            // Trimming means " 443, 8443" is stored as "443,8443".
            return string.Join(",", ports);
        }

        private void InitializeComponent()
        {
            lblTitle = new Label();
            label1 = new Label();
            lblWebPorts = new Label();
            txtWebPorts = new TextBox();
            lblGwsPort = new Label();
            txtGwsPort = new TextBox();
            this.SuspendLayout();
            //
            // lblTitle
            //
            lblTitle.AutoSize = true;
            lblTitle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblTitle.Location = new Point(15, 15);
            lblTitle.Name = "lblTitle";
            lblTitle.TabIndex = 0;
            lblTitle.Text = "Port Selection";
            //
            // label1
            //
            label1.Location = new Point(15, 50);
            label1.Name = "label1";
            label1.Size = new Size(470, 45);
            label1.TabIndex = 1;
            label1.Text = "Enter the HTTPS ports of the web site, separated by commas (the first one is used in the Identity Manager and internal Web Console URLs, the second in the external Web Console URL), and the SSL port of the Gateway Server.";
            //
            // lblWebPorts
            //
            lblWebPorts.AutoSize = true;
            lblWebPorts.Location = new Point(15, 108);
            lblWebPorts.Name = "lblWebPorts";
            lblWebPorts.TabIndex = 2;
            lblWebPorts.Text = "Web site HTTPS ports:";
            //
            // txtWebPorts
            //
            txtWebPorts.Location = new Point(180, 105);
            txtWebPorts.Name = "txtWebPorts";
            txtWebPorts.Size = new Size(315, 20);
            txtWebPorts.TabIndex = 3;
            //
            // lblGwsPort
            //
            lblGwsPort.AutoSize = true;
            lblGwsPort.Location = new Point(15, 138);
            lblGwsPort.Name = "lblGwsPort";
            lblGwsPort.TabIndex = 4;
            lblGwsPort.Text = "Gateway Server SSL port:";
            //
            // txtGwsPort
            //
            txtGwsPort.Location = new Point(180, 135);
            txtGwsPort.Name = "txtGwsPort";
            txtGwsPort.Size = new Size(315, 20);
            txtGwsPort.TabIndex = 5;
            //
            // PortSelectionPage
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(txtGwsPort);
            this.Controls.Add(lblGwsPort);
            this.Controls.Add(txtWebPorts);
            this.Controls.Add(lblWebPorts);
            this.Controls.Add(label1);
            this.Controls.Add(lblTitle);
            this.Name = "PortSelectionPage";
            this.Size = new Size(540, 380);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
