namespace ProxyInstallerWizardUI
{
    partial class LicenseAgreementView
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
            this.textLicenseAgreement = new System.Windows.Forms.RichTextBox();
            this.checkBoxAccept = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // textLicenseAgreement
            // 
            this.textLicenseAgreement.Location = new System.Drawing.Point(3, 19);
            this.textLicenseAgreement.Name = "textLicenseAgreement";
            this.textLicenseAgreement.ReadOnly = true;
            this.textLicenseAgreement.Size = new System.Drawing.Size(524, 355);
            this.textLicenseAgreement.TabIndex = 0;
            this.textLicenseAgreement.Text = "";
            // 
            // checkBoxAccept
            // 
            this.checkBoxAccept.AutoSize = true;
            this.checkBoxAccept.Location = new System.Drawing.Point(3, 380);
            this.checkBoxAccept.Name = "checkBoxAccept";
            this.checkBoxAccept.Size = new System.Drawing.Size(235, 17);
            this.checkBoxAccept.TabIndex = 1;
            this.checkBoxAccept.Text = "I accept the terms of the License Agreement";
            this.checkBoxAccept.UseVisualStyleBackColor = true;
            // 
            // LicenseAgreementView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxAccept);
            this.Controls.Add(this.textLicenseAgreement);
            this.Name = "LicenseAgreementView";
            this.Size = new System.Drawing.Size(530, 400);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RichTextBox textLicenseAgreement;
        private System.Windows.Forms.CheckBox checkBoxAccept;

    }
}
