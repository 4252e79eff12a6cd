/*
 * Lets the user pick one of three installation modes and, for a quick new install, choose between
 * installing SQL Express and using an existing database server. Setters store a value in a private
 * field and call UpdateUIState to redraw the radio buttons. Getters call ExtractUI first, so the
 * buttons' current state replaces any earlier setter value. The three mode buttons share this
 * control as parent and the two database options share groupBox1, so each set is mutually
 * exclusive on its own. Both UI methods re-invoke themselves on the control's thread when needed.
 */
using System;
using System.Windows.Forms;

namespace ProxyInstallerWizardUI
{
    public partial class InstallationModeSelectionView : WizardViewBaseUserControl, IFeatureSelectionView
    {
        #region Constructors

        public InstallationModeSelectionView()
        {
            InitializeComponent();

            this.restrictSelectionToExisting = false;
            this.restrictSelectionToNewAdvanced = false;
        }

        #endregion Constructors

        #region Public Functions

        public InstallationModeEnum InstallationMode
        {
            get
            {
                ExtractUI();
                return this.installationMode;
            }
            set
            {
                this.installationMode = value;
                UpdateUIState();
            }
        }

        public bool InstallSqlExpress
        {
            get
            {
                ExtractUI();
                return this.installSqlExpress;
            }
            set
            {
                this.installSqlExpress = value;
                UpdateUIState();
            }
        }

        /// <summary>
        /// This property can only be set. When quick mode is selected it disables the SQL Express
        /// option, which can still appear checked if installSqlExpress is true.
        /// </summary>
        public bool SQLExpressAlreadyPresent
        {
            set 
            {
                this.sqlExpressAlreadyPresent = value;
                UpdateUIState();
            }
        }

        public bool RestrictSelectionToExisting
        {
            set
            {
                this.restrictSelectionToExisting = value;
                UpdateUIState();
            }
        }

        public bool RestrictSelectionToNewAdvanced
        {
            set
            {
                this.restrictSelectionToNewAdvanced = value;
                UpdateUIState();
            }
        }
        #endregion Public Functions

        #region Private Fields 1
        private InstallationModeEnum installationMode;
        private bool installSqlExpress;
        private bool sqlExpressAlreadyPresent;
        private bool restrictSelectionToExisting;
        private bool restrictSelectionToNewAdvanced;
        #endregion Private Fields 1
        
        #region Event Handlers

            private void existingInstallationModeEntry_CheckedChanged(object sender, EventArgs e)
        {
        }

        #endregion Event Handlers

        #region Private Functions

        private void UpdateUIState()
        {
            if (this.InvokeRequired)
            {
                // Invoke blocks until the call finishes on the UI thread. The return stops the
                // body from also running on the calling thread.
                this.Invoke((Action)(() => { UpdateUIState(); }));
                return;
            }

            switch (this.installationMode)
            {
                case InstallationModeEnum.NewAdvanced:
                    this.newAdvancedInstallationModeEntry.Checked = true;

                    // Nothing in this class re-enables the quick and existing mode buttons once
                    // they are disabled here.
                    if (restrictSelectionToNewAdvanced)
                    {
                        // Restrict selection to "New Advanced" only
                        this.newInstallationModeEntry.Enabled = false;
                        this.newInstallationModeExistingDbEntry.Enabled = false;
                        this.newInstallationModeSQLExpressEntry.Enabled = false;
                        this.existingInstallationModeEntry.Enabled = false;
                    }
                    break;

                case InstallationModeEnum.NewQuick:
                    this.newInstallationModeEntry.Checked = true;
                    break;

                // The Existing restriction leaves the advanced-mode button enabled, while the
                // NewAdvanced case disables every other choice.
                case InstallationModeEnum.Existing:
                    this.existingInstallationModeEntry.Checked = true;

                    if (restrictSelectionToExisting)
                    {
                        // Restrict selection to "Existing" only
                        this.newInstallationModeEntry.Enabled = false;
                        this.newInstallationModeExistingDbEntry.Enabled = false;
                        this.newInstallationModeSQLExpressEntry.Enabled = false;
                    }

                    break;
            }
            // This runs last so the database options follow whichever mode button ended up
            // checked. In both restricted cases quick mode is unchecked, so the options end up
            // disabled.
            UpdateNewInstallUIState();
        }

        private void UpdateNewInstallUIState()
        {
            if (this.newInstallationModeEntry.Checked)
            {
                this.newInstallationModeExistingDbEntry.Enabled = true;
                // Example: if SQL Express is already present and installSqlExpress is false, the
                // SQL Express option is disabled and the existing-database option is checked.
                this.newInstallationModeSQLExpressEntry.Enabled = !this.sqlExpressAlreadyPresent;
                this.newInstallationModeSQLExpressEntry.Checked = this.installSqlExpress;
                this.newInstallationModeExistingDbEntry.Checked = !this.installSqlExpress;
            }
            else
            {
                this.newInstallationModeExistingDbEntry.Enabled = false;
                this.newInstallationModeSQLExpressEntry.Enabled = false;
            }
        }

        private void newInstallationModeEntry_CheckedChanged(object sender, EventArgs e)
        {
            // The database choice is read into installSqlExpress before UpdateNewInstallUIState
            // rewrites both options from it. In the other order, the stored value would overwrite
            // the user's last choice.
            ExtractUI();
            UpdateNewInstallUIState();
        }

        private void ExtractUI()
        {
            if (this.InvokeRequired)
            {
                this.Invoke((Action)(() => { ExtractUI(); }));
                return;
            }

            // This is read even when quick mode is off and the option is disabled, so it keeps
            // whatever the SQL Express option last showed.
            this.installSqlExpress = this.newInstallationModeSQLExpressEntry.Checked;

            if (this.newInstallationModeEntry.Checked)
            {
                this.installationMode = InstallationModeEnum.NewQuick;
            }
            else if (this.newAdvancedInstallationModeEntry.Checked)
            {
                this.installationMode = InstallationModeEnum.NewAdvanced;
            }
            else
            {
                // Existing is the fallback when neither new-install button is checked, including
                // when no mode button is checked at all.
                this.installationMode = InstallationModeEnum.Existing;
            }
        }
        #endregion Private Functions

        #region Event Handlers

        private void newInstallationModeExistingDbEntry_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void newInstallationModeSQLExpressEntry_CheckedChanged(object sender, EventArgs e)
        {
        }

        #endregion Event Handlers

        public override void ResetDefaultFocus()
        {
            // Focuses the view itself rather than any particular mode button.
            this.Focus();
        }
    }
}
