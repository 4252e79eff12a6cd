/*
 * Wizard step after CertificateSelectionPage that fills three URL boxes from
 * GlobalState._proposedConfiguration and enables each box only when its product is installed. On
 * Next, only the enabled boxes are checked and written back, so a disabled box never changes its
 * proposed URL. The Enabled flags set on load are the only record of which products count, and
 * Next relies on them. CheckUrl throws on the first URL it refuses, and the wizard then does not
 * move on to ConfirmChangesPage.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ServerConfigCheck.Pages
{
    /// <summary>
    /// The Identity Manager URL and the Web Console's internal and external URLs, as recommended
    /// from the DNS name and ports, to confirm or edit; only the installed products' URLs can be
    /// edited. Next keeps them in the proposed configuration and goes on to ConfirmChangesPage.
    /// </summary>
    public class URLConfirmationPage : UserControl, IWizardPageInterface
    {
        protected IWizardPageParentInterface _parent;

        private Label lblTitle;
        private Label label1;
        private Label lblPIM;
        private TextBox txtPIM;
        private Label lblWCinternal;
        private TextBox txtWCinternal;
        private Label lblWCexternal;
        private TextBox txtWCexternal;

        public URLConfirmationPage()
        {
            InitializeComponent();
        }

        #region IWizardPageInterface Members

        public void OnWizardPageLoad(IWizardPageParentInterface parent)
        {
            _parent = parent;
            ConfigurationState proposed = GlobalState._proposedConfiguration;
            txtPIM.Enabled = proposed.bIsPIMInstalled;
            txtPIM.Text = proposed.urlPIM;
            // Both Web Console boxes follow bIsWCInstalled together, which is why Next tests only
            // txtWCinternal.Enabled for the pair.
            txtWCinternal.Enabled = txtWCexternal.Enabled = proposed.bIsWCInstalled;
            txtWCinternal.Text = proposed.urlWCinternal;
            txtWCexternal.Text = proposed.urlWCexternal;
        }

        public void OnWizardPageBackButton()
        {
            _parent.LoadWizardPage(new CertificateSelectionPage());
        }

        public void OnWizardPageNextButton()
        {
            ConfigurationState proposed = GlobalState._proposedConfiguration;
            if (txtPIM.Enabled)
            {
                // Each URL is assigned as soon as it passes. So with a valid Identity Manager URL
                // and a bad internal one, urlPIM is already updated when the exception leaves, and
                // the Web Console URLs are not.
                proposed.urlPIM = CheckUrl(txtPIM.Text, "Identity Manager");
            }
            if (txtWCinternal.Enabled)
            {
                proposed.urlWCinternal = CheckUrl(txtWCinternal.Text, "Web Console (internal)");
                proposed.urlWCexternal = CheckUrl(txtWCexternal.Text, "Web Console (external)");
            }
            _parent.LoadWizardPage(new ConfirmChangesPage());
        }

        public void OnWizardPageCancelButton()
        {
            _parent.LoadWizardPage(new CurrentConfigurationPage());
        }

        #endregion

        /// <summary>
        /// The next start reads each URL as an absolute URI, so anything else is refused here.
        /// </summary>
        private static string CheckUrl(string text, string what)
        {
            Uri uri;
            if (!Uri.TryCreate(text.Trim(), UriKind.Absolute, out uri))
            {
                throw new Exception(string.Format("Please enter the {0} URL as a full URL, such as https://server.example.com/.", what));
            }
            return text.Trim();
        }

        private void InitializeComponent()
        {
            lblTitle = new Label();
            label1 = new Label();
            lblPIM = new Label();
            txtPIM = new TextBox();
            lblWCinternal = new Label();
            txtWCinternal = new TextBox();
            lblWCexternal = new Label();
            txtWCexternal = new TextBox();
            this.SuspendLayout();
            //
            // lblTitle
            //
            lblTitle.AutoSize = true;
            lblTitle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblTitle.Location = new Point(15, 15);
            lblTitle.Name = "lblTitle";
            lblTitle.TabIndex = 0;
            lblTitle.Text = "URL Confirmation";
            //
            // label1
            //
            label1.Location = new Point(15, 50);
            label1.Name = "label1";
            label1.Size = new Size(470, 45);
            label1.TabIndex = 1;
            label1.Text = "These URLs are recommended for the DNS name and ports chosen.  Confirm them, or edit them if users reach this server by other names or ports (for example through port forwarding).";
            //
            // lblPIM
            //
            lblPIM.AutoSize = true;
            lblPIM.Location = new Point(15, 108);
            lblPIM.Name = "lblPIM";
            lblPIM.TabIndex = 2;
            lblPIM.Text = "Identity Manager:";
            //
            // txtPIM
            //
            txtPIM.Location = new Point(180, 105);
            txtPIM.Name = "txtPIM";
            txtPIM.Size = new Size(315, 20);
            txtPIM.TabIndex = 3;
            //
            // lblWCinternal
            //
            lblWCinternal.AutoSize = true;
            lblWCinternal.Location = new Point(15, 138);
            lblWCinternal.Name = "lblWCinternal";
            lblWCinternal.TabIndex = 4;
            lblWCinternal.Text = "Web Console (internal):";
            //
            // txtWCinternal
            //
            txtWCinternal.Location = new Point(180, 135);
            txtWCinternal.Name = "txtWCinternal";
            txtWCinternal.Size = new Size(315, 20);
            txtWCinternal.TabIndex = 5;
            //
            // lblWCexternal
            //
            lblWCexternal.AutoSize = true;
            lblWCexternal.Location = new Point(15, 168);
            lblWCexternal.Name = "lblWCexternal";
            lblWCexternal.TabIndex = 6;
            lblWCexternal.Text = "Web Console (external):";
            //
            // txtWCexternal
            //
            txtWCexternal.Location = new Point(180, 165);
            txtWCexternal.Name = "txtWCexternal";
            txtWCexternal.Size = new Size(315, 20);
            txtWCexternal.TabIndex = 7;
            //
            // URLConfirmationPage
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(txtWCexternal);
            this.Controls.Add(lblWCexternal);
            this.Controls.Add(txtWCinternal);
            this.Controls.Add(lblWCinternal);
            this.Controls.Add(txtPIM);
            this.Controls.Add(lblPIM);
            this.Controls.Add(label1);
            this.Controls.Add(lblTitle);
            this.Name = "URLConfirmationPage";
            this.Size = new Size(540, 380);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
