namespace ProxyInstallerWizardUI
{
    partial class DatabaseParamsWizardView
    {
        /// <summary> 
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true、破棄しない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナーで生成されたコード

        /// <summary> 
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatabaseParamsWizardView));
            this.browseButton = new System.Windows.Forms.Button();
            this.sqlDatabaseEntry = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.sqlServerEntry = new System.Windows.Forms.TextBox();
            this.dbBrowseButton = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.sqlPasswordEntry = new System.Windows.Forms.TextBox();
            this.sqlUsernameEntry = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.sqlAuthNativeEntry = new System.Windows.Forms.RadioButton();
            this.sqlAuthWindowsEntry = new System.Windows.Forms.RadioButton();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // browseButton
            // 
            this.browseButton.Location = new System.Drawing.Point(297, 10);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(75, 23);
            this.browseButton.TabIndex = 2;
            this.browseButton.Text = "Browse...";
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            // 
            // sqlDatabaseEntry
            // 
            this.sqlDatabaseEntry.Location = new System.Drawing.Point(111, 39);
            this.sqlDatabaseEntry.Name = "sqlDatabaseEntry";
            this.sqlDatabaseEntry.Size = new System.Drawing.Size(180, 20);
            this.sqlDatabaseEntry.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 13);
            this.label2.TabIndex = 18;
            this.label2.Text = "Database:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 13);
            this.label1.TabIndex = 17;
            this.label1.Text = "Server:";
            // 
            // sqlServerEntry
            // 
            this.sqlServerEntry.Location = new System.Drawing.Point(111, 12);
            this.sqlServerEntry.Name = "sqlServerEntry";
            this.sqlServerEntry.Size = new System.Drawing.Size(180, 20);
            this.sqlServerEntry.TabIndex = 1;
            // 
            // dbBrowseButton
            // 
            this.dbBrowseButton.Location = new System.Drawing.Point(297, 37);
            this.dbBrowseButton.Name = "dbBrowseButton";
            this.dbBrowseButton.Size = new System.Drawing.Size(75, 23);
            this.dbBrowseButton.TabIndex = 4;
            this.dbBrowseButton.Text = "Browse...";
            this.dbBrowseButton.UseVisualStyleBackColor = true;
            this.dbBrowseButton.Click += new System.EventHandler(this.dbBrowseButton_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.sqlPasswordEntry);
            this.groupBox1.Controls.Add(this.sqlUsernameEntry);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.sqlAuthNativeEntry);
            this.groupBox1.Controls.Add(this.sqlAuthWindowsEntry);
            this.groupBox1.Location = new System.Drawing.Point(19, 77);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(353, 129);
            this.groupBox1.TabIndex = 25;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "User Credentials with Sysadmin Role (used only during installation)";
            // 
            // sqlPasswordEntry
            // 
            this.sqlPasswordEntry.Location = new System.Drawing.Point(110, 84);
            this.sqlPasswordEntry.Name = "sqlPasswordEntry";
            this.sqlPasswordEntry.Size = new System.Drawing.Size(180, 20);
            this.sqlPasswordEntry.TabIndex = 28;
            this.sqlPasswordEntry.UseSystemPasswordChar = true;
            // 
            // sqlUsernameEntry
            // 
            this.sqlUsernameEntry.Location = new System.Drawing.Point(110, 54);
            this.sqlUsernameEntry.Name = "sqlUsernameEntry";
            this.sqlUsernameEntry.Size = new System.Drawing.Size(180, 20);
            this.sqlUsernameEntry.TabIndex = 27;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(17, 86);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(56, 13);
            this.label5.TabIndex = 31;
            this.label5.Text = "Password:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(15, 56);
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
            // sqlAuthNativeEntry
            // 
            this.sqlAuthNativeEntry.AutoSize = true;
            this.sqlAuthNativeEntry.Location = new System.Drawing.Point(185, 24);
            this.sqlAuthNativeEntry.Name = "sqlAuthNativeEntry";
            this.sqlAuthNativeEntry.Size = new System.Drawing.Size(80, 17);
            this.sqlAuthNativeEntry.TabIndex = 26;
            this.sqlAuthNativeEntry.Text = "SQL Server";
            this.sqlAuthNativeEntry.UseVisualStyleBackColor = true;
            // 
            // sqlAuthWindowsEntry
            // 
            this.sqlAuthWindowsEntry.AutoSize = true;
            this.sqlAuthWindowsEntry.Checked = true;
            this.sqlAuthWindowsEntry.Location = new System.Drawing.Point(110, 24);
            this.sqlAuthWindowsEntry.Name = "sqlAuthWindowsEntry";
            this.sqlAuthWindowsEntry.Size = new System.Drawing.Size(69, 17);
            this.sqlAuthWindowsEntry.TabIndex = 25;
            this.sqlAuthWindowsEntry.TabStop = true;
            this.sqlAuthWindowsEntry.Text = "Windows";
            this.sqlAuthWindowsEntry.UseVisualStyleBackColor = true;
            this.sqlAuthWindowsEntry.CheckedChanged += new System.EventHandler(this.sqlAuthWindowsEntry_CheckedChanged);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(16, 220);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(356, 63);
            this.label6.TabIndex = 28;
            this.label6.Text = resources.GetString("label6.Text");
            // 
            // DatabaseParamsWizardView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label6);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.dbBrowseButton);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.sqlDatabaseEntry);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.sqlServerEntry);
            this.Name = "DatabaseParamsWizardView";
            this.Size = new System.Drawing.Size(530, 400);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Button browseButton;
        private System.Windows.Forms.TextBox sqlDatabaseEntry;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox sqlServerEntry;
        private System.Windows.Forms.Button dbBrowseButton;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox sqlPasswordEntry;
        private System.Windows.Forms.TextBox sqlUsernameEntry;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RadioButton sqlAuthNativeEntry;
        private System.Windows.Forms.RadioButton sqlAuthWindowsEntry;
        private System.Windows.Forms.Label label6;
    }
}
