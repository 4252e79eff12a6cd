namespace ProxyInstallerWizardUI
{
    partial class ServiceDatabaseAccessView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.sqlAuthWindowsEntry = new System.Windows.Forms.RadioButton();
            this.sqlAuthNativeEntry = new System.Windows.Forms.RadioButton();
            this.sqlAuthWindowsExplicit = new System.Windows.Forms.RadioButton();
            this.sqlPasswordEntry = new System.Windows.Forms.TextBox();
            this.sqlUsernameEntry = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.checkSameForAll = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.sqlAuthWindowsEntry);
            this.groupBox1.Controls.Add(this.sqlAuthNativeEntry);
            this.groupBox1.Controls.Add(this.sqlAuthWindowsExplicit);
            this.groupBox1.Controls.Add(this.sqlPasswordEntry);
            this.groupBox1.Controls.Add(this.sqlUsernameEntry);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Location = new System.Drawing.Point(16, 48);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(495, 182);
            this.groupBox1.TabIndex = 26;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Service Access to Database";
            // 
            // sqlAuthWindowsEntry
            // 
            this.sqlAuthWindowsEntry.AutoSize = true;
            this.sqlAuthWindowsEntry.Checked = true;
            this.sqlAuthWindowsEntry.Location = new System.Drawing.Point(110, 24);
            this.sqlAuthWindowsEntry.Name = "sqlAuthWindowsEntry";
            this.sqlAuthWindowsEntry.Size = new System.Drawing.Size(236, 17);
            this.sqlAuthWindowsEntry.TabIndex = 25;
            this.sqlAuthWindowsEntry.TabStop = true;
            this.sqlAuthWindowsEntry.Text = "Windows Authentication as Service Account";
            this.sqlAuthWindowsEntry.UseVisualStyleBackColor = true;
            this.sqlAuthWindowsEntry.CheckedChanged += new System.EventHandler(this.OnAuthenticationChanged);
            // 
            // sqlAuthNativeEntry
            // 
            this.sqlAuthNativeEntry.AutoSize = true;
            this.sqlAuthNativeEntry.Location = new System.Drawing.Point(110, 47);
            this.sqlAuthNativeEntry.Name = "sqlAuthNativeEntry";
            this.sqlAuthNativeEntry.Size = new System.Drawing.Size(144, 17);
            this.sqlAuthNativeEntry.TabIndex = 26;
            this.sqlAuthNativeEntry.Text = "SQL Account Credentials";
            this.sqlAuthNativeEntry.UseVisualStyleBackColor = true;
            this.sqlAuthNativeEntry.CheckedChanged += new System.EventHandler(this.OnAuthenticationChanged);
            // 
            // sqlAuthWindowsExplicit
            // 
            this.sqlAuthWindowsExplicit.AutoSize = true;
            this.sqlAuthWindowsExplicit.Location = new System.Drawing.Point(110, 70);
            this.sqlAuthWindowsExplicit.Name = "sqlAuthWindowsExplicit";
            this.sqlAuthWindowsExplicit.Size = new System.Drawing.Size(160, 17);
            this.sqlAuthWindowsExplicit.TabIndex = 27;
            this.sqlAuthWindowsExplicit.Text = "Windows Explicit Credentials";
            this.sqlAuthWindowsExplicit.UseVisualStyleBackColor = true;
            this.sqlAuthWindowsExplicit.CheckedChanged += new System.EventHandler(this.OnAuthenticationChanged);
            // 
            // sqlPasswordEntry
            // 
            this.sqlPasswordEntry.Location = new System.Drawing.Point(110, 136);
            this.sqlPasswordEntry.Name = "sqlPasswordEntry";
            this.sqlPasswordEntry.Size = new System.Drawing.Size(180, 20);
            this.sqlPasswordEntry.TabIndex = 28;
            this.sqlPasswordEntry.UseSystemPasswordChar = true;
            // 
            // sqlUsernameEntry
            // 
            this.sqlUsernameEntry.Location = new System.Drawing.Point(110, 106);
            this.sqlUsernameEntry.Name = "sqlUsernameEntry";
            this.sqlUsernameEntry.Size = new System.Drawing.Size(180, 20);
            this.sqlUsernameEntry.TabIndex = 27;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(17, 138);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(56, 13);
            this.label5.TabIndex = 31;
            this.label5.Text = "Password:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(15, 108);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(58, 13);
            this.label4.TabIndex = 30;
            this.label4.Text = "Username:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(15, 26);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(78, 13);
            this.label3.TabIndex = 29;
            this.label3.Text = "Authentication:";
            // 
            // checkSameForAll
            // 
            this.checkSameForAll.AutoSize = true;
            this.checkSameForAll.Location = new System.Drawing.Point(16, 252);
            this.checkSameForAll.Name = "checkSameForAll";
            this.checkSameForAll.Size = new System.Drawing.Size(284, 17);
            this.checkSameForAll.TabIndex = 27;
            this.checkSameForAll.Text = "Use same configuration for all services on this machine";
            this.checkSameForAll.UseVisualStyleBackColor = true;
            // 
            // ServiceDatabaseAccessView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkSameForAll);
            this.Controls.Add(this.groupBox1);
            this.Name = "ServiceDatabaseAccessView";
            this.Size = new System.Drawing.Size(530, 400);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton sqlAuthWindowsEntry;
        private System.Windows.Forms.RadioButton sqlAuthNativeEntry;
        private System.Windows.Forms.RadioButton sqlAuthWindowsExplicit;
        private System.Windows.Forms.TextBox sqlPasswordEntry;
        private System.Windows.Forms.TextBox sqlUsernameEntry;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox checkSameForAll;
    }
}
