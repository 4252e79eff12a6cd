namespace ProxyInstallerWizardUI
{
    partial class GatewayLicenseEntryView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.licenseKeyEntry = new System.Windows.Forms.TextBox();
            this.addLicenseButton = new System.Windows.Forms.Button();
            this.licenseListDisplay = new System.Windows.Forms.DataGridView();
            this.LicenseKeyColum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.trialInstallCheckbox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.licenseListDisplay)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(4, 269);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(389, 30);
            this.label1.TabIndex = 4;
            this.label1.Text = "To delete a license key from the list, select the row by clicking on it, then pres" +
                "s the DEL key.";
            this.label1.UseMnemonic = false;
            // 
            // licenseKeyEntry
            // 
            this.licenseKeyEntry.Location = new System.Drawing.Point(3, 86);
            this.licenseKeyEntry.Name = "licenseKeyEntry";
            this.licenseKeyEntry.Size = new System.Drawing.Size(319, 20);
            this.licenseKeyEntry.TabIndex = 0;
            this.licenseKeyEntry.TextChanged += new System.EventHandler(this.licenseKeyEntry_TextChanged);
            // 
            // addLicenseButton
            // 
            this.addLicenseButton.Location = new System.Drawing.Point(328, 84);
            this.addLicenseButton.Name = "addLicenseButton";
            this.addLicenseButton.Size = new System.Drawing.Size(75, 23);
            this.addLicenseButton.TabIndex = 2;
            this.addLicenseButton.Text = "Add License";
            this.addLicenseButton.UseVisualStyleBackColor = true;
            this.addLicenseButton.Click += new System.EventHandler(this.addLicenseButton_Click);
            // 
            // licenseListDisplay
            // 
            this.licenseListDisplay.AllowUserToAddRows = false;
            this.licenseListDisplay.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.licenseListDisplay.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.LicenseKeyColum});
            this.licenseListDisplay.Location = new System.Drawing.Point(3, 112);
            this.licenseListDisplay.Name = "licenseListDisplay";
            this.licenseListDisplay.ReadOnly = true;
            this.licenseListDisplay.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.licenseListDisplay.Size = new System.Drawing.Size(409, 150);
            this.licenseListDisplay.TabIndex = 3;
            this.licenseListDisplay.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.licenseListDisplay_RowsAdded);
            this.licenseListDisplay.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.licenseListDisplay_RowsRemoved);
            // 
            // LicenseKeyColum
            // 
            this.LicenseKeyColum.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.LicenseKeyColum.HeaderText = "License Key";
            this.LicenseKeyColum.Name = "LicenseKeyColum";
            this.LicenseKeyColum.ReadOnly = true;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(4, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(389, 43);
            this.label2.TabIndex = 5;
            this.label2.Text = "To try the product for 14 days at no charge, please check the trial install check" +
                "box below.  Otherwise, enter the license key(s) you received when you purchased " +
                "the product.";
            this.label2.UseMnemonic = false;
            // 
            // trialInstallCheckbox
            // 
            this.trialInstallCheckbox.AutoSize = true;
            this.trialInstallCheckbox.Location = new System.Drawing.Point(7, 58);
            this.trialInstallCheckbox.Name = "trialInstallCheckbox";
            this.trialInstallCheckbox.Size = new System.Drawing.Size(134, 17);
            this.trialInstallCheckbox.TabIndex = 6;
            this.trialInstallCheckbox.Text = "14 Day Trial Installation";
            this.trialInstallCheckbox.UseVisualStyleBackColor = true;
            this.trialInstallCheckbox.CheckedChanged += new System.EventHandler(this.trialInstallCheckbox_CheckedChanged);
            // 
            // GatewayLicenseEntryView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.trialInstallCheckbox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.licenseListDisplay);
            this.Controls.Add(this.addLicenseButton);
            this.Controls.Add(this.licenseKeyEntry);
            this.Name = "GatewayLicenseEntryView";
            this.Size = new System.Drawing.Size(492, 340);
            ((System.ComponentModel.ISupportInitialize)(this.licenseListDisplay)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Data.DataTable licenseKeys_;
        private INotificationView notificationView;
        private System.Windows.Forms.TextBox licenseKeyEntry;
        private System.Windows.Forms.Button addLicenseButton;
        private System.Windows.Forms.DataGridView licenseListDisplay;
        private System.Windows.Forms.DataGridViewTextBoxColumn LicenseKeyColum;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox trialInstallCheckbox;

    }
}
