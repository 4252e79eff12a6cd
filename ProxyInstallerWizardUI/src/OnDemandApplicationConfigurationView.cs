/*
 * Lets the user choose, using two radio buttons, whether on-demand applications are accessed from
 * the local web server or from products. The property setter stores the value and redraws the
 * buttons. The getter reads the buttons back first, marshalling to the control's thread when
 * needed.
 */
using System;
using System.Windows.Forms;

namespace ProxyInstallerWizardUI
{
    public partial class OnDemandApplicationConfigurationView : WizardViewBaseUserControl, IOnDemandApplicationConfigurationView
    {
        #region Constructors

        public OnDemandApplicationConfigurationView()
        {
            InitializeComponent();

            // Replaces each ~OEM~ token in the products option's label with the company name. Text
            // without the token is left unchanged.
            this.onDemandViaProductsEntry.Text = this.onDemandViaProductsEntry.Text.Replace("~OEM~",BrandInfoManaged.Resource1.CompanyName);
        }

        #endregion Constructors

        #region Public Functions
        
        public ProxyDbHelper.OnDemandApplicationAccessType OnDemandApplicationAccess
        {
            get
            {
                ExtractUI();
                return this.onDemandApplicationAccess;
            }
            set
            {
                this.onDemandApplicationAccess = value; 
                UpdateUI();
            }
        }

        #endregion Public Functions

        #region Private Fields
        private ProxyDbHelper.OnDemandApplicationAccessType onDemandApplicationAccess;
        #endregion Private Fields


        #region Private Functions

        private void UpdateUI()
        {
            if (this.InvokeRequired)
            {
                this.Invoke((Action)(() => { UpdateUI(); }));
                return;
            }

            // Any value other than FROM_LOCAL_WEB_SERVER selects the products option. Checking one
            // button unchecks the other because they share a parent.
            if (this.onDemandApplicationAccess == ProxyDbHelper.OnDemandApplicationAccessType.FROM_LOCAL_WEB_SERVER)
            {
                this.onDemandViaLocalEntry.Checked = true;
            }
            else
            {
                this.onDemandViaProductsEntry.Checked = true;
            }
        }

        private void ExtractUI()
        {
            if (this.InvokeRequired)
            {
                this.Invoke((Action)(() => { ExtractUI(); }));
                return;
            }

            // The designer leaves both buttons unchecked, so this yields FROM_PRODUCTS until one
            // is chosen or set.
            if (this.onDemandViaLocalEntry.Checked)
            {
                this.onDemandApplicationAccess = ProxyDbHelper.OnDemandApplicationAccessType.FROM_LOCAL_WEB_SERVER;
            }
            else
            {
                this.onDemandApplicationAccess = ProxyDbHelper.OnDemandApplicationAccessType.FROM_PRODUCTS;
            }
        }

        #endregion Private Functions

        public override void ResetDefaultFocus()
        {
            // Moves focus to whichever option is checked. If neither is checked, focus stays where
            // it is.
            if (this.onDemandViaLocalEntry.Checked)
            {
                this.onDemandViaLocalEntry.Select();
            }
            else if (this.onDemandViaProductsEntry.Checked)
            {
                this.onDemandViaProductsEntry.Select();
            }
        }
    }
}
