namespace ProxyInstallerWizardUI
{
    partial class TextPageView
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label messageDisplay;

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
            this.messageDisplay = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // messageDisplay
            // 
            this.messageDisplay.AutoSize = true;
            this.messageDisplay.Location = new System.Drawing.Point(29, 14);
            this.messageDisplay.Name = "messageDisplay";
            this.messageDisplay.Size = new System.Drawing.Size(83, 13);
            this.messageDisplay.TabIndex = 0;
            this.messageDisplay.Text = "messageDisplay";
            // 
            // TextPageView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.messageDisplay);
            this.Name = "TextPageView";
            this.Size = new System.Drawing.Size(412, 162);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
