namespace ProxyInstallerWizardUI
{
    partial class FinishView
    {
        /// <summary> 
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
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
            this.mainMessage = new System.Windows.Forms.Label();
            this.detailMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // mainMessage
            // 
            this.mainMessage.AutoSize = true;
            this.mainMessage.Location = new System.Drawing.Point(28, 23);
            this.mainMessage.Name = "mainMessage";
            this.mainMessage.Size = new System.Drawing.Size(213, 13);
            this.mainMessage.TabIndex = 0;
            this.mainMessage.Text = "The installation has completed successfully.";
            // 
            // detailMessage
            // 
            this.detailMessage.Location = new System.Drawing.Point(28, 60);
            this.detailMessage.Name = "detailMessage";
            this.detailMessage.Size = new System.Drawing.Size(333, 104);
            this.detailMessage.TabIndex = 1;
            this.detailMessage.Text = "label2";
            // 
            // FinishView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.detailMessage);
            this.Controls.Add(this.mainMessage);
            this.Name = "FinishView";
            this.Size = new System.Drawing.Size(397, 205);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label mainMessage;
        private System.Windows.Forms.Label detailMessage;
    }
}
