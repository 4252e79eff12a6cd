namespace ProxyInstallerWizardUI
{
    partial class InstallationSummaryView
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
            this.packageListDisplay = new System.Windows.Forms.ListView();
            this.packageListColumnHeaderPackageId = new System.Windows.Forms.ColumnHeader();
            this.packageListColumnHeaderInstalledVersion = new System.Windows.Forms.ColumnHeader();
            this.packageListColumnHeaderAction = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.parametersDisplay = new System.Windows.Forms.ListView();
            this.columnParameterName = new System.Windows.Forms.ColumnHeader();
            this.columnParameterValue = new System.Windows.Forms.ColumnHeader();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // packageListDisplay
            // 
            this.packageListDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.packageListDisplay.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.packageListColumnHeaderPackageId,
            this.packageListColumnHeaderInstalledVersion,
            this.packageListColumnHeaderAction});
            this.packageListDisplay.GridLines = true;
            this.packageListDisplay.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.packageListDisplay.Location = new System.Drawing.Point(15, 187);
            this.packageListDisplay.Name = "packageListDisplay";
            this.packageListDisplay.OwnerDraw = true;
            this.packageListDisplay.ShowItemToolTips = true;
            this.packageListDisplay.Size = new System.Drawing.Size(492, 201);
            this.packageListDisplay.TabIndex = 4;
            this.packageListDisplay.UseCompatibleStateImageBehavior = false;
            this.packageListDisplay.View = System.Windows.Forms.View.Details;
            this.packageListDisplay.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.ListViewDrawColumnHeader);
            this.packageListDisplay.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.ListViewDrawSubItem);
            // 
            // packageListColumnHeaderPackageId
            // 
            this.packageListColumnHeaderPackageId.Text = "Package";
            this.packageListColumnHeaderPackageId.Width = 248;
            // 
            // packageListColumnHeaderInstalledVersion
            // 
            this.packageListColumnHeaderInstalledVersion.Text = "Installed Version";
            this.packageListColumnHeaderInstalledVersion.Width = 117;
            // 
            // packageListColumnHeaderAction
            // 
            this.packageListColumnHeaderAction.Text = "Action";
            this.packageListColumnHeaderAction.Width = 104;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 168);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(256, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "The following packages will be installed or upgraded:";
            // 
            // parametersDisplay
            // 
            this.parametersDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.parametersDisplay.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnParameterName,
            this.columnParameterValue});
            this.parametersDisplay.GridLines = true;
            this.parametersDisplay.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.parametersDisplay.Location = new System.Drawing.Point(15, 17);
            this.parametersDisplay.Name = "parametersDisplay";
            this.parametersDisplay.ShowItemToolTips = true;
            this.parametersDisplay.Size = new System.Drawing.Size(492, 139);
            this.parametersDisplay.TabIndex = 6;
            this.parametersDisplay.UseCompatibleStateImageBehavior = false;
            this.parametersDisplay.View = System.Windows.Forms.View.Details;
            // 
            // columnParameterName
            // 
            this.columnParameterName.Text = "Parameter Name";
            this.columnParameterName.Width = 250;
            // 
            // columnParameterValue
            // 
            this.columnParameterValue.Text = "Value";
            this.columnParameterValue.Width = 350;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(115, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Installation parameters:";
            // 
            // InstallationSummaryView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.parametersDisplay);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.packageListDisplay);
            this.Name = "InstallationSummaryView";
            this.Size = new System.Drawing.Size(530, 400);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.ListView packageListDisplay;
        private System.Windows.Forms.ColumnHeader packageListColumnHeaderPackageId;
        private System.Windows.Forms.ColumnHeader packageListColumnHeaderInstalledVersion;
        private System.Windows.Forms.ColumnHeader packageListColumnHeaderAction;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView parametersDisplay;
        private System.Windows.Forms.ColumnHeader columnParameterName;
        private System.Windows.Forms.ColumnHeader columnParameterValue;
        private System.Windows.Forms.Label label2;
    }
}
