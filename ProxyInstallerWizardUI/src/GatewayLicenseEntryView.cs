/*
 * Lets the user choose a trial install or build a list of license keys, and keeps the trial
 * checkbox locked while any key is listed. Keys are held in a one-column DataTable bound to the
 * grid. Adding or removing rows fires grid events that call UpdateUIData, which sets which
 * controls are enabled from the row count and the trial flag. Property getters read the checkbox
 * first, and setters redraw the controls afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace ProxyInstallerWizardUI
{
    public partial class GatewayLicenseEntryView : WizardViewBaseUserControl, ILicenseEntryView
    {
        /// <summary>
        /// Cached trial choice. ExtractUIData refreshes it from the checkbox, and UpdateUIData
        /// writes it back to the checkbox when the list is empty.
        /// </summary>
        private bool isTrialLicense;

        public GatewayLicenseEntryView(INotificationView NotificationView)
        {
            InitializeComponent();
            // The grid column is bound to the table's "Key" column by name, so both names must
            // match for keys to appear.
            licenseKeys_ = new DataTable();
            licenseKeys_.Columns.Add("Key");
            LicenseKeyColum.DataPropertyName = "Key";
            licenseListDisplay.DataSource = licenseKeys_;
            isTrialLicense = false;

            this.notificationView = NotificationView;
        }

        public List<string> LicenseKeys
        {
            get
            {
                ExtractUIData();
                List<string> keys = new List<string>();

                foreach (DataRow row in licenseKeys_.Rows)
                {
                    // Column 0 is the single "Key" column created in the constructor, and keys
                    // come out in the order they were added.
                    keys.Add(((string)(row[0])));
                }
                return keys;
            }
            set
            {
                licenseKeys_.Rows.Clear();

                foreach (string licenseKey in value)
                {
                    licenseKeys_.Rows.Add(licenseKey);
                }

                UpdateUIData();
            }
        }

        public bool isTrialInstall
        {
            get
            {
                ExtractUIData();
                return isTrialLicense;
            }
            set
            {
                isTrialLicense = value;
                UpdateUIData();
            }
        }

        // Private Functions

        private void UpdateUIData()
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate { UpdateUIData(); });
                return;
            }

            // Any listed key disables the trial option. For example, deleting the last key drops
            // the count to 0 and re-enables the checkbox. The count covers only real keys because
            // the grid has AllowUserToAddRows turned off.
            if (licenseListDisplay.Rows.Count > 0)
            {
                trialInstallCheckbox.Enabled = false;
                licenseKeyEntry.Enabled = true;
                addLicenseButton.Enabled = true;
                licenseListDisplay.Enabled = true;
            }
            else
            {
                trialInstallCheckbox.Enabled = true;
                trialInstallCheckbox.Checked = isTrialLicense;
                // With no keys, a checked trial box disables key entry, and unchecking it enables
                // entry again.
                licenseKeyEntry.Enabled = !isTrialLicense;
                addLicenseButton.Enabled = !isTrialLicense;
                licenseListDisplay.Enabled = !isTrialLicense;
            }
        }

        private void ExtractUIData()
        {
            this.isTrialLicense = (trialInstallCheckbox.CheckState == CheckState.Checked);
        }

        // Event Handlers

        private void addLicenseButton_Click(object sender, EventArgs e)
        {
            string trimmedKey = licenseKeyEntry.Text.Trim();

            // Input that is blank after trimming is rejected before the validator runs. A key that
            // is already in the list is not looked for, so it is added again.
            if (
              trimmedKey == ""
              || (!ProxyWixHelperGlue.License_ValidateOneLicense(trimmedKey))
            ) 
            {
                MessageBox.Show("The entered text is not a valid license key.", "Add License");
            }
            else
            {
                // Adding to the bound table raises the grid's RowsAdded event, which runs
                // UpdateUIData.
                licenseKeys_.Rows.Add(trimmedKey);
                licenseKeyEntry.Text = "";
            }
        }
        
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Delete)
            {
                foreach (DataGridViewRow row in licenseListDisplay.SelectedRows)
                {
                    licenseListDisplay.Rows.Remove(row);
                }
            }
            return base.ProcessDialogKey(keyData);
        }

        private void licenseKeyEntry_TextChanged(object sender, EventArgs e)
        {
            if (licenseKeyEntry.Text != "")
            {
                // Non-empty text makes pressing Enter trigger the Add button.
                notificationView.SetAcceptButton(addLicenseButton);
            }
            else
            {
                notificationView.SetAcceptButton(null);
            }
        }

        private void trialInstallCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            ExtractUIData();
            UpdateUIData();
        }

        private void licenseListDisplay_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            UpdateUIData();
        }

        private void licenseListDisplay_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            UpdateUIData();
        }
    }
}
