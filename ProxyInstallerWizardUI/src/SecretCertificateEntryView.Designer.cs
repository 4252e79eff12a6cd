namespace ProxyInstallerWizardUI
{
    partial class SecretCertificateEntryView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SecretCertificateEntryView));
            this.label1 = new System.Windows.Forms.Label();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnCreate = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.lblExplanation = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(19, 34);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(486, 61);
            this.label1.TabIndex = 0;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // btnImport
            // 
            this.btnImport.Location = new System.Drawing.Point(22, 238);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(280, 24);
            this.btnImport.TabIndex = 2;
            this.btnImport.Text = "Import PFX File from Previous Installation";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnCreate
            // 
            this.btnCreate.Location = new System.Drawing.Point(22, 198);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(280, 24);
            this.btnCreate.TabIndex = 3;
            this.btnCreate.Text = "Create New Certificate";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(22, 278);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(280, 24);
            this.btnExport.TabIndex = 4;
            this.btnExport.Text = "Export Certificate";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // lblExplanation
            // 
            this.lblExplanation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblExplanation.Location = new System.Drawing.Point(22, 99);
            this.lblExplanation.Name = "lblExplanation";
            this.lblExplanation.Size = new System.Drawing.Size(483, 70);
            this.lblExplanation.TabIndex = 1;
            this.lblExplanation.Text = "[ Specific instructions are placed here ]";
            // 
            // SecretCertificateEntryView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblExplanation);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnCreate);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.label1);
            this.Name = "SecretCertificateEntryView";
            this.Size = new System.Drawing.Size(530, 400);
            this.ResumeLayout(false);

        }
    }
}
