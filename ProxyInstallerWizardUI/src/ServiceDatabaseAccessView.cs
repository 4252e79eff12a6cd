/*
 * Wizard page that collects how a service authenticates to SQL Server: as its service account, or
 * with explicit SQL or Windows credentials. The fields type, username and password cache the
 * choice. Each property getter first pulls the current control values into them through ExtractUI.
 * Each setter stores a value and pushes all three back through UpdateUI. Both methods switch to
 * the UI thread with Invoke when called from another thread.
 */
using System;
using System.Windows.Forms;
using ProxyDbHelper;

namespace ProxyInstallerWizardUI
{
    public partial class ServiceDatabaseAccessView : WizardViewBaseUserControl, IServiceDatabaseAccessView
    {
        SqlAuthenticationType type;
        /// <summary>
        /// Credentials survive a switch to service-account mode: ExtractUI skips the text boxes
        /// then, so the last entered values stay here.
        /// </summary>
        string username, password;

        #region IServiceDatabaseAccessView Members

        public ServiceDatabaseAccessView()
        {
            InitializeComponent();
            
            // The designer already checks this radio button, so setting it raises no
            // CheckedChanged; UpdateUI just blanks and disables the credential boxes.
            this.AuthenticationType = SqlAuthenticationType.WINDOWS_AS_SERVICE_ACCT;
            this.SameForAllServices = true;
        }

        private void EnableControlsAppropriately()
        {
            // The username and password boxes are editable in both explicit-credential modes and
            // disabled in service-account mode.
            sqlUsernameEntry.Enabled = (type != SqlAuthenticationType.WINDOWS_AS_SERVICE_ACCT);
            sqlPasswordEntry.Enabled = (type != SqlAuthenticationType.WINDOWS_AS_SERVICE_ACCT);
        }

        private void UpdateUI()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate { this.UpdateUI(); }));
            }
            else
            {
                // Fill the boxes before checking a radio button, because the CheckedChanged handler
                // reads them back into the fields.
                if (type != SqlAuthenticationType.WINDOWS_AS_SERVICE_ACCT)
                {
                    sqlUsernameEntry.Text = username;
                    sqlPasswordEntry.Text = password;
                }

                switch (type)
                {
                    case SqlAuthenticationType.WINDOWS_AS_SERVICE_ACCT:
                        sqlAuthWindowsEntry.Checked = true;
                        break;
                    case SqlAuthenticationType.NATIVE:
                        sqlAuthNativeEntry.Checked = true;
                        break;
                    case SqlAuthenticationType.WINDOWS_EXPLICIT:
                        sqlAuthWindowsExplicit.Checked = true;
                        break;
                    default:
                        break;
                }

                // Set the boxes again after the radio change, and blank them in service-account
                // mode; the fields keep their values, since ExtractUI does not read the boxes in
                // that mode.
                if (type != SqlAuthenticationType.WINDOWS_AS_SERVICE_ACCT)
                {
                    sqlUsernameEntry.Text = username;
                    sqlPasswordEntry.Text = password;
                }
                else
                {
                    sqlUsernameEntry.Text = "";
                    sqlPasswordEntry.Text = "";
                }

                EnableControlsAppropriately();
            }
        }

        private void ExtractUI()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate { this.ExtractUI(); }));
            }
            else
            {
                // Any state other than the two explicit radio buttons being checked counts as
                // service-account mode.
                if (sqlAuthNativeEntry.Checked)
                    type = SqlAuthenticationType.NATIVE;
                else if (sqlAuthWindowsExplicit.Checked)
                    type = SqlAuthenticationType.WINDOWS_EXPLICIT;
                else
                    type = SqlAuthenticationType.WINDOWS_AS_SERVICE_ACCT;

                if (type != SqlAuthenticationType.WINDOWS_AS_SERVICE_ACCT)
                {
                    username = sqlUsernameEntry.Text;
                    password = sqlPasswordEntry.Text;
                }
            }
        }

        /// <summary>
        /// Reading a property always syncs from the controls first, so it reflects what the user
        /// typed and not only what was last set.
        /// </summary>
        public SqlAuthenticationType AuthenticationType
        {
            get
            {
                ExtractUI();
                return type;
            }
            set
            {
                type = value;
                UpdateUI();
            }
        }

        public string Username
        {
            get
            {
                ExtractUI();
                return username;
            }
            set
            {
                username = value;
                UpdateUI();
            }
        }

        public string Password
        {
            get
            {
                ExtractUI();
                return password;
            }
            set
            {
                password = value;
                UpdateUI();
            }
        }

        /// <summary>
        /// Bound straight to the check box; unlike the other properties, it makes no Invoke call.
        /// </summary>
        public bool SameForAllServices
        {
            get { return checkSameForAll.Checked;  }
            set { checkSameForAll.Checked = value;  }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Runs for each radio button whose state changes, so a single click can raise it more than
        /// once.
        /// </summary>
        private void OnAuthenticationChanged(object sender, EventArgs e)
        {
            // Leaving service-account mode: the boxes were blanked, so show the stored values
            // before they are read back.
            if (type == SqlAuthenticationType.WINDOWS_AS_SERVICE_ACCT &&
                (sqlAuthNativeEntry.Checked || sqlAuthWindowsExplicit.Checked) &&
                sqlUsernameEntry.Text == "" && sqlPasswordEntry.Text == "")
            {
                // Example: the user entered username "svc", then picked service account, which
                // blanked the boxes while the field kept "svc", and now picks SQL again. Here type
                // still holds the old mode, so "svc" is put back before ExtractUI would read empty
                // boxes into the fields.
                sqlUsernameEntry.Text = username;
                sqlPasswordEntry.Text = password;
            }
            ExtractUI();
            EnableControlsAppropriately();
        }

        #endregion
    }
}
