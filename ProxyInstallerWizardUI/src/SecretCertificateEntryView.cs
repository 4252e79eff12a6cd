/*
 * Wizard page that lets the user settle on a secret certificate by creating, importing or
 * exporting one. The thumbprint is the shared state. The constructor seeds it from any certificate
 * SecretCertificate.Get returns. UpdateSelectedCertFromThumbprint resolves it against the store,
 * and EnableControlsAppropriately turns that into button states and an explanation. The buttons do
 * no certificate work themselves: each raises SecretCertWizard with a command string through
 * CallSecretCertHelper, then uses the thumbprint and dialog result the subscribed presenter writes
 * back.
 */
using System;
using System.Windows.Forms;
using PrxCertificateLib;
using System.Security.Cryptography.X509Certificates;
using ProxyInstaller;

namespace ProxyInstallerWizardUI
{
    public partial class SecretCertificateEntryView : WizardViewBaseUserControl, ISecretCertificateView
    {
        private Label label1;
        private Button btnImport;
        private Button btnCreate;
        private Button btnExport;
        private Label lblExplanation;
        /// <summary>
        /// Store lookup result for the current thumbprint; null when there is no thumbprint or the
        /// lookup failed.
        /// </summary>
        private CertificateInfo _selectedCert;
        /// <summary>
        /// True once a PFX is known to exist for the certificate, set after an import or a
        /// successful export; creating a certificate leaves it false, so the export button is
        /// offered next.
        /// </summary>
        private bool _selectedCertHasPfx;
        private CertificateUtils _certUtils;

        public SecretCertificateEntryView()
        {
            _certUtils = new CertificateUtils();

            InitializeComponent();

            // Each button gets the elevation shield only when the process is not running as
            // administrator.
            UACShieldSupport.AddShieldToButton(btnCreate);
            UACShieldSupport.AddShieldToButton(btnImport);
            UACShieldSupport.AddShieldToButton(btnExport);

            _selectedCertHasPfx = false;

            // Detect an already installed certificate
            if (SecretCertThumbprint == null || SecretCertThumbprint == "")
            {
                // The property has no initializer, so at construction it is still null and this
                // lookup of an existing certificate runs; a found certificate only supplies the
                // thumbprint, which is resolved against the store below.
                X509Certificate2 obj = SecretCertificate.Get(false);
                if(obj != null)
                {
                    SecretCertThumbprint = obj.Thumbprint;
                }
            }

            // Resolve first, then set the controls, because EnableControlsAppropriately reads the
            // normalized thumbprint and the SelectedCertIsInStore value that the first call
            // produces.
            UpdateSelectedCertFromThumbprint();
            EnableControlsAppropriately();
        }

        /// <summary>
        /// A non-empty thumbprint is looked up, and any exception from the lookup counts as not
        /// found; a null or empty thumbprint becomes "" with no certificate.
        /// </summary>
        private void UpdateSelectedCertFromThumbprint()
        {
            if(SecretCertThumbprint != null && SecretCertThumbprint != "")
            {
                _selectedCert = null;
                try
                {
                    _selectedCert = _certUtils.GetCertificateInfo(SecretCertThumbprint);
                } catch(System.Exception)
                {
                    // Couldn't find the certificate,  Fine, it just isn't set. 
                }
                SelectedCertIsInStore = _selectedCert != null;
                return;
            }
            SelectedCertIsInStore = false;
            // Turning null into "" matters: EnableControlsAppropriately tests for "" only, and a
            // null thumbprint would fall through to the not-installed message.
            SecretCertThumbprint = "";
            _selectedCert = null;
        }

        /// <summary>
        /// Four states checked in order: no thumbprint, thumbprint not in store, in store without
        /// PFX, in store with PFX. For example, after Create returns a thumbprint found in the
        /// store, only Export is enabled.
        /// </summary>
        private void EnableControlsAppropriately()
        {
            // Cert is not chosen
            if(SecretCertThumbprint == "")
            {
                btnImport.Enabled = true;
                btnCreate.Enabled = true;
                btnExport.Enabled = false;
                this.lblExplanation.Text = "No appropriate certificate is available.  Please create a new certificate, or import one if you have an appropriate PFX file.";
                return;
            }
            // Cert doesn't exist on this machine
            if (SelectedCertIsInStore == false)
            {
                btnImport.Enabled = true;
                btnCreate.Enabled = true;
                btnExport.Enabled = false;
                this.lblExplanation.Text = string.Format("Certificate with thumbprint [{0}] is selected in the database, but not installed on the machine.  Please import the appropriate PFX file.", SecretCertThumbprint);
                return;
            }
            // Cert exists on this machine, but user hasn't exported any PFX for it
            if (_selectedCertHasPfx == false)
            {
                btnImport.Enabled = false;
                btnCreate.Enabled = false;
                btnExport.Enabled = true;
                this.lblExplanation.Text = string.Format("Certificate with thumbprint [{0}] is selected in the database and installed on the machine.  Export this certificate if desired, and click Next to proceed.", SecretCertThumbprint);
                return;
            }
            
            // Cert is fully ok
            btnImport.Enabled = false;
            btnCreate.Enabled = false;
            btnExport.Enabled = false;
            // In the finished state no button is enabled, so the page itself is taken out of the
            // tab order.
            this.TabStop = false;
            this.lblExplanation.Text = string.Format("Certificate with thumbprint [{0}] is selected in the database and installed on the machine.  Click Next to proceed.", SecretCertThumbprint);

        }

        public string SecretCertThumbprint { get; set; }
        public bool SelectedCertIsInStore { get; set; }

        // The following is an event defined in ISecretCertificateView
        // the presenter will hook an event handler to this.
        public event SecretCertWizardEventHandler SecretCertWizard;

        #region Event Handlers

        private void btnImport_Click(object sender, EventArgs e)
        {
            string temp = null;
            // With no subscriber the result is Cancel, and nothing changes.
            DialogResult res = CallSecretCertHelper("import", ref temp);
            if (res == DialogResult.OK)
            {
                SecretCertThumbprint = temp;
                // An imported certificate came from a PFX file, so no export is asked for
                // afterwards.
                _selectedCertHasPfx = true;
                UpdateSelectedCertFromThumbprint();
                EnableControlsAppropriately();
            }
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            string temp = null;
            DialogResult res = CallSecretCertHelper("create", ref temp);
            if (res == DialogResult.OK)
            {
                SecretCertThumbprint = temp;
                UpdateSelectedCertFromThumbprint();
                EnableControlsAppropriately();
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            string temp = null;
            // The current thumbprint travels inside the command string, as "export" followed by a
            // space and the thumbprint.
            DialogResult res = CallSecretCertHelper(String.Format("export {0}",SecretCertThumbprint), ref temp);
            if (res == DialogResult.OK)
            {
                // Only the PFX flag changes here; the thumbprint and the store state are kept as
                // they were.
                _selectedCertHasPfx = true;
                EnableControlsAppropriately();
                // Export was the only enabled button and is now disabled, so the enclosing wizard
                // container is asked to pick its default button again.
                this.ResetDefaultSelectedButton();
            }
        }

        /// <summary>
        /// Focuses the first enabled button of Import, Create and Export. In the finished state
        /// none is enabled and focus is left alone, unlike the base class, which looks for a text
        /// box or check box.
        /// </summary>
        public override void ResetDefaultFocus()
        {
            if(this.btnImport.Enabled)
            {
                this.btnImport.Select();
                return;
            }
            if(this.btnCreate.Enabled)
            {
                this.btnCreate.Select();
                return;
            }
            if(this.btnExport.Enabled)
            {
                this.btnExport.Select();
                return;
            }
        }
        #endregion

        private DialogResult CallSecretCertHelper(string command, ref string resThumbprint)
        {
            DialogResult dialogResult = DialogResult.Cancel;
            // Copy the delegate to a local so the null check and the call see the same
            // subscribers.
            SecretCertWizardEventHandler eventObject = SecretCertWizard;
            if (eventObject != null)
            {
                SecretCertWizardEventArgs args = new SecretCertWizardEventArgs(command);
                eventObject(this, args);
                // resThumbprint is overwritten only when a handler ran; the callers start it at
                // null.
                resThumbprint = args.thumbprint;
                dialogResult = args.result;
            }
            return dialogResult;
        }
    }
}
