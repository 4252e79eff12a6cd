namespace ProxyInstallerWizardUI
{
    partial class InstallationModeSelectionView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallationModeSelectionView));
            this.existingInstallationModeEntry = new System.Windows.Forms.RadioButton();
            this.newInstallationModeEntry = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.newAdvancedInstallationModeEntry = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.newInstallationModeExistingDbEntry = new System.Windows.Forms.RadioButton();
            this.newInstallationModeSQLExpressEntry = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // existingInstallationModeEntry
            // 
            this.existingInstallationModeEntry.AutoSize = true;
            this.existingInstallationModeEntry.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.existingInstallationModeEntry.Location = new System.Drawing.Point(22, 261);
            this.existingInstallationModeEntry.Name = "existingInstallationModeEntry";
            this.existingInstallationModeEntry.Size = new System.Drawing.Size(421, 17);
            this.existingInstallationModeEntry.TabIndex = 4;
            this.existingInstallationModeEntry.TabStop = true;
            this.existingInstallationModeEntry.Text = "Continue installation (add components to work with existing database)";
            this.existingInstallationModeEntry.UseVisualStyleBackColor = true;
            this.existingInstallationModeEntry.CheckedChanged += new System.EventHandler(this.existingInstallationModeEntry_CheckedChanged);
            // 
            // newInstallationModeEntry
            // 
            this.newInstallationModeEntry.AutoSize = true;
            this.newInstallationModeEntry.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.newInstallationModeEntry.Location = new System.Drawing.Point(22, 21);
            this.newInstallationModeEntry.Name = "newInstallationModeEntry";
            this.newInstallationModeEntry.Size = new System.Drawing.Size(192, 17);
            this.newInstallationModeEntry.TabIndex = 0;
            this.newInstallationModeEntry.TabStop = true;
            this.newInstallationModeEntry.Text = "New installation (quick mode)";
            this.newInstallationModeEntry.UseVisualStyleBackColor = true;
            this.newInstallationModeEntry.CheckedChanged += new System.EventHandler(this.newInstallationModeEntry_CheckedChanged);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Location = new System.Drawing.Point(39, 41);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(386, 36);
            this.label1.TabIndex = 4;
            this.label1.Text = "Select this option to create a new " + BrandInfoManaged.Resource1.ProductName + " Server installation. A new database will be created on an existing local" +
                " or remote SQL Server instance.\r\n";
            // 
            // newAdvancedInstallationModeEntry
            // 
            this.newAdvancedInstallationModeEntry.AutoSize = true;
            this.newAdvancedInstallationModeEntry.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.newAdvancedInstallationModeEntry.Location = new System.Drawing.Point(22, 183);
            this.newAdvancedInstallationModeEntry.Name = "newAdvancedInstallationModeEntry";
            this.newAdvancedInstallationModeEntry.Size = new System.Drawing.Size(416, 17);
            this.newAdvancedInstallationModeEntry.TabIndex = 3;
            this.newAdvancedInstallationModeEntry.TabStop = true;
            this.newAdvancedInstallationModeEntry.Text = "New installation (set up new database only for advanced installation)";
            this.newAdvancedInstallationModeEntry.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.Location = new System.Drawing.Point(39, 202);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(386, 54);
            this.label2.TabIndex = 6;
            string _template1 = (
                //
                // Warning: watch out for sprintf Format String issues when changing this string!!
                //
                resources.GetString("label2.Text")
                );
            this.label2.Text = string.Format(_template1, BrandInfoManaged.Resource1.ProductName);
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.Location = new System.Drawing.Point(39, 281);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(386, 36);
            this.label3.TabIndex = 7;
            this.label3.Text = "Select this option to install product components on this machine, referencing an " +
                "existing " + BrandInfoManaged.Resource1.ProductName + " Server database.";
            // 
            // newInstallationModeExistingDbEntry
            // 
            this.newInstallationModeExistingDbEntry.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.newInstallationModeExistingDbEntry.Location = new System.Drawing.Point(6, 64);
            this.newInstallationModeExistingDbEntry.Name = "newInstallationModeExistingDbEntry";
            this.newInstallationModeExistingDbEntry.Size = new System.Drawing.Size(371, 34);
            this.newInstallationModeExistingDbEntry.TabIndex = 2;
            this.newInstallationModeExistingDbEntry.TabStop = true;
            this.newInstallationModeExistingDbEntry.Text = "Use existing database server - A database will be created on an existing SQL Serve" +
                "r instance ";
            this.newInstallationModeExistingDbEntry.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.newInstallationModeExistingDbEntry.UseVisualStyleBackColor = true;
            this.newInstallationModeExistingDbEntry.CheckedChanged += new System.EventHandler(this.newInstallationModeExistingDbEntry_CheckedChanged);
            // 
            // newInstallationModeSQLExpressEntry
            // 
            this.newInstallationModeSQLExpressEntry.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.newInstallationModeSQLExpressEntry.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.newInstallationModeSQLExpressEntry.Checked = true;
            this.newInstallationModeSQLExpressEntry.Location = new System.Drawing.Point(6, 10);
            this.newInstallationModeSQLExpressEntry.Name = "newInstallationModeSQLExpressEntry";
            this.newInstallationModeSQLExpressEntry.Size = new System.Drawing.Size(371, 48);
            this.newInstallationModeSQLExpressEntry.TabIndex = 1;
            this.newInstallationModeSQLExpressEntry.TabStop = true;
            this.newInstallationModeSQLExpressEntry.Text = "Install SQL Express locally - A new instance of SQL Server Express edition will be" +
                " installed to this computer and the database will be created there.";
            this.newInstallationModeSQLExpressEntry.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.newInstallationModeSQLExpressEntry.UseVisualStyleBackColor = true;
            this.newInstallationModeSQLExpressEntry.CheckedChanged += new System.EventHandler(this.newInstallationModeSQLExpressEntry_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.newInstallationModeExistingDbEntry);
            this.groupBox1.Controls.Add(this.newInstallationModeSQLExpressEntry);
            this.groupBox1.Location = new System.Drawing.Point(42, 70);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(383, 112);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            // 
            // InstallationModeSelectionView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.newAdvancedInstallationModeEntry);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.newInstallationModeEntry);
            this.Controls.Add(this.existingInstallationModeEntry);
            this.Name = "InstallationModeSelectionView";
            this.Size = new System.Drawing.Size(485, 323);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton existingInstallationModeEntry;
        private System.Windows.Forms.RadioButton newInstallationModeEntry;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton newAdvancedInstallationModeEntry;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RadioButton newInstallationModeExistingDbEntry;
        private System.Windows.Forms.RadioButton newInstallationModeSQLExpressEntry;
        private System.Windows.Forms.GroupBox groupBox1;
    }
}
