namespace ProxyInstallerWizardUI
{
    partial class OnDemandApplicationConfigurationView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OnDemandApplicationConfigurationView));
            this.label1 = new System.Windows.Forms.Label();
            this.onDemandViaLocalEntry = new System.Windows.Forms.RadioButton();
            this.onDemandViaProductsEntry = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(201, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "URL to access On Demand Applications:";
            // 
            // onDemandViaLocalEntry
            // 
            this.onDemandViaLocalEntry.AutoSize = true;
            this.onDemandViaLocalEntry.Location = new System.Drawing.Point(29, 31);
            this.onDemandViaLocalEntry.Name = "onDemandViaLocalEntry";
            this.onDemandViaLocalEntry.Size = new System.Drawing.Size(351, 17);
            this.onDemandViaLocalEntry.TabIndex = 1;
            this.onDemandViaLocalEntry.TabStop = true;
            this.onDemandViaLocalEntry.Text = "Access from this Web Console installation (requires trusted certificate)";
            this.onDemandViaLocalEntry.UseVisualStyleBackColor = true;
            // 
            // onDemandViaProductsEntry
            // 
            this.onDemandViaProductsEntry.AutoSize = true;
            this.onDemandViaProductsEntry.Location = new System.Drawing.Point(29, 54);
            this.onDemandViaProductsEntry.Name = "onDemandViaProductsEntry";
            this.onDemandViaProductsEntry.Size = new System.Drawing.Size(363, 17);
            this.onDemandViaProductsEntry.TabIndex = 2;
            this.onDemandViaProductsEntry.TabStop = true;
            this.onDemandViaProductsEntry.Text = "Access from public cloud web hosting (requires HTTPS internet access)";
            this.onDemandViaProductsEntry.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.label2.Location = new System.Drawing.Point(11, 87);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(475, 127);
            this.label2.TabIndex = 3;
            this.label2.Text = resources.GetString("label2.Text");
            // 
            // OnDemandApplicationConfigurationView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.onDemandViaProductsEntry);
            this.Controls.Add(this.onDemandViaLocalEntry);
            this.Controls.Add(this.label1);
            this.Name = "OnDemandApplicationConfigurationView";
            this.Size = new System.Drawing.Size(530, 400);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton onDemandViaLocalEntry;
        private System.Windows.Forms.RadioButton onDemandViaProductsEntry;
        private System.Windows.Forms.Label label2;
    }
}
