/*
 * First wizard page. With Back and Next disabled and Cancel shown as Exit, it collects the
 * server's configuration as soon as it loads. It then either moves straight on to
 * CurrentConfigurationPage or stays and shows why the check cannot go on. ReadConfiguration gives
 * null for success or a text of reasons. An exception from any phase is logged and its message
 * shown in the same details box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Proxy.Log;

namespace ServerConfigCheck.Pages
{
    /// <summary>
    /// The wizard's start: reads the server's configuration (phases 1 to 4 and 99) into
    /// GlobalState._currentConfiguration and, when it is supported, hands on to
    /// CurrentConfigurationPage with a copy to edit in GlobalState._proposedConfiguration.
    /// Otherwise it stays, showing why, with only Exit enabled.
    /// </summary>
    public class WelcomePage : UserControl, IWizardPageInterface
    {
        protected IWizardPageParentInterface _parent;

        private Label lblTitle;
        private Label lblMessage;
        private TextBox txtDetails;

        public WelcomePage()
        {
            InitializeComponent();
        }

        #region IWizardPageInterface Members

        public void OnWizardPageLoad(IWizardPageParentInterface parent)
        {
            _parent = parent;
            // The buttons are set before the read, so a failed check leaves Exit as the only
            // usable button.
            _parent.ConfigureBackButton(false, null);
            _parent.ConfigureNextButton(false, null);
            _parent.ConfigureCancelButton(true, "Exit");

            string details;
            try
            {
                details = ReadConfiguration();
            }
            catch (Exception ex)
            {
                LogManager.SymeVio.WriteException(ex);
                details = ex.Message;
            }
            if (details == null)
            {
                // The early return keeps the failure text and details box below from being filled
                // on success.
                _parent.LoadWizardPage(new CurrentConfigurationPage());
                return;
            }
            lblMessage.Text = "The configuration of this server can't be checked:";
            txtDetails.Text = details;
            txtDetails.Show();
        }

        public void OnWizardPageBackButton()
        {
        }

        public void OnWizardPageNextButton()
        {
        }

        public void OnWizardPageCancelButton()
        {
            _parent.ExitApplication();
        }

        #endregion

        /// <summary>
        /// Runs the phases in their order. Returns null when the configuration is supported,
        /// otherwise the reasons phase 1 or 2 found.
        /// </summary>
        private static string ReadConfiguration()
        {
            ConfigurationState current = new ConfigurationState();
            // This is stored before any phase runs, so after a refusal or an exception
            // _currentConfiguration still holds what the phases collected. _proposedConfiguration
            // is set only on success and is otherwise left as it was.
            GlobalState._currentConfiguration = current;
            // The || short-circuits, so phase 2 runs only when phase 1 returns true, and phases 3,
            // 4 and 99 run only when both do.
            if (!current.CollectPhase1_InstalledSoftware() || !current.CollectPhase2_DatabaseInforation())
            {
                return current.unsupportedConfigDetails;
            }
            current.CollectPhase3_IISConfiguration();
            current.CollectPhase4_PIMDiscovery();
            current.CollectPhase99_ValidateConfiguration();
            GlobalState._proposedConfiguration = current.ShallowCopy();
            return null;
        }

        private void InitializeComponent()
        {
            lblTitle = new Label();
            lblMessage = new Label();
            txtDetails = new TextBox();
            this.SuspendLayout();
            //
            // lblTitle
            //
            lblTitle.AutoSize = true;
            lblTitle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblTitle.Location = new Point(15, 15);
            lblTitle.Name = "lblTitle";
            lblTitle.TabIndex = 0;
            lblTitle.Text = "Server Configuration Check";
            //
            // lblMessage
            //
            lblMessage.Location = new Point(15, 50);
            lblMessage.Name = "lblMessage";
            lblMessage.Size = new Size(470, 30);
            lblMessage.TabIndex = 1;
            lblMessage.Text = "Reading the configuration of this server ...";
            //
            // txtDetails
            //
            txtDetails.Location = new Point(18, 83);
            txtDetails.Multiline = true;
            txtDetails.Name = "txtDetails";
            txtDetails.ReadOnly = true;
            txtDetails.ScrollBars = ScrollBars.Vertical;
            txtDetails.Size = new Size(480, 280);
            txtDetails.TabIndex = 2;
            txtDetails.Visible = false;
            //
            // WelcomePage
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(txtDetails);
            this.Controls.Add(lblMessage);
            this.Controls.Add(lblTitle);
            this.Name = "WelcomePage";
            this.Size = new Size(540, 380);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
