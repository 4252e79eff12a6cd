/*
 * Wizard step between CurrentConfigurationPage and PortSelectionPage that edits the DNS name held
 * in GlobalState._proposedConfiguration.fqdn. On load the box is filled from that value, so
 * returning to this page shows the last name that Next kept.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ServerConfigCheck.Pages
{
    /// <summary>
    /// The fully qualified domain name the servers are reached by. Next refuses a name that
    /// GlobalState.ValidateDNSName refuses, and otherwise keeps the lower-cased name in the
    /// proposed configuration.
    /// </summary>
    public class PreferredDNSPage : UserControl, IWizardPageInterface
    {
        protected IWizardPageParentInterface _parent;

        private Label lblTitle;
        private Label label1;
        private Label lblFQDN;
        private TextBox txtFQDN;

        public PreferredDNSPage()
        {
            InitializeComponent();
        }

        #region IWizardPageInterface Members

        public void OnWizardPageLoad(IWizardPageParentInterface parent)
        {
            _parent = parent;
            txtFQDN.Text = GlobalState._proposedConfiguration.fqdn;
        }

        public void OnWizardPageBackButton()
        {
            _parent.LoadWizardPage(new CurrentConfigurationPage());
        }

        public void OnWizardPageNextButton()
        {
            // Shown back to the user, so a change of case is seen.
            txtFQDN.Text = GlobalState.ValidateDNSName(txtFQDN.Text.Trim());
            // The name is stored only after ValidateDNSName returns. If it throws, the assignment
            // above never happens either, so the box and the configuration both keep their old
            // values and PortSelectionPage is not loaded.
            GlobalState._proposedConfiguration.fqdn = txtFQDN.Text;
            _parent.LoadWizardPage(new PortSelectionPage());
        }

        public void OnWizardPageCancelButton()
        {
            // Cancel does not reset fqdn here, so a name already kept by an earlier Next stays in
            // the proposed configuration.
            _parent.LoadWizardPage(new CurrentConfigurationPage());
        }

        #endregion

        private void InitializeComponent()
        {
            lblTitle = new Label();
            label1 = new Label();
            lblFQDN = new Label();
            txtFQDN = new TextBox();
            this.SuspendLayout();
            //
            // lblTitle
            //
            lblTitle.AutoSize = true;
            lblTitle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblTitle.Location = new Point(15, 15);
            lblTitle.Name = "lblTitle";
            lblTitle.TabIndex = 0;
            lblTitle.Text = "Preferred DNS Name";
            //
            // label1
            //
            label1.Location = new Point(15, 50);
            label1.Name = "label1";
            label1.Size = new Size(470, 45);
            label1.TabIndex = 1;
            label1.Text = "Enter the fully qualified domain name (FQDN) by which users and the Gateway Server reach this server.  The name must already be entered in DNS.";
            //
            // lblFQDN
            //
            lblFQDN.AutoSize = true;
            lblFQDN.Location = new Point(15, 108);
            lblFQDN.Name = "lblFQDN";
            lblFQDN.TabIndex = 2;
            lblFQDN.Text = "DNS name:";
            //
            // txtFQDN
            //
            txtFQDN.Location = new Point(110, 105);
            txtFQDN.Name = "txtFQDN";
            txtFQDN.Size = new Size(385, 20);
            txtFQDN.TabIndex = 3;
            //
            // PreferredDNSPage
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(txtFQDN);
            this.Controls.Add(lblFQDN);
            this.Controls.Add(label1);
            this.Controls.Add(lblTitle);
            this.Name = "PreferredDNSPage";
            this.Size = new Size(540, 380);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
