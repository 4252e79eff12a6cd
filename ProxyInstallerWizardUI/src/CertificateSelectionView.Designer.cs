namespace ProxyInstallerWizardUI
{
    partial class CertificateSelectionView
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
        private void InitializeComponent( )
        {
            System.Windows.Forms.ListViewGroup listViewGroup1 = new System.Windows.Forms.ListViewGroup("Matching", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup2 = new System.Windows.Forms.ListViewGroup("Other Certificates", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup3 = new System.Windows.Forms.ListViewGroup("Certificates Which Cannot Be Used", System.Windows.Forms.HorizontalAlignment.Left);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CertificateSelectionView));
            this.availableCertificatesEntry = new System.Windows.Forms.ListView();
            this.certsValidityColumn = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.certsIssuedToColumn = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.certsExpirationColumn = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.certsFriendlyNameColumn = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.certsIssuedByColumn = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.label1 = new System.Windows.Forms.Label();
            this.generateButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.refreshButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // availableCertificatesEntry
            // 
            this.availableCertificatesEntry.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.certsValidityColumn,
            this.certsIssuedToColumn,
            this.certsExpirationColumn,
            this.certsFriendlyNameColumn,
            this.certsIssuedByColumn});
            this.availableCertificatesEntry.FullRowSelect = true;
            listViewGroup1.Header = "Matching";
            listViewGroup1.Name = CertificateSelectionView.matchingGroup;
            listViewGroup2.Header = "Other Certificates";
            listViewGroup2.Name = CertificateSelectionView.otherGroup;
            listViewGroup3.Header = "Certificates Which Cannot Be Used";
            listViewGroup3.Name = CertificateSelectionView.invalidGroup;
            this.availableCertificatesEntry.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            listViewGroup1,
            listViewGroup2,
            listViewGroup3});
            this.availableCertificatesEntry.HideSelection = false;
            this.availableCertificatesEntry.Location = new System.Drawing.Point(21, 63);
            this.availableCertificatesEntry.MultiSelect = false;
            this.availableCertificatesEntry.Name = "availableCertificatesEntry";
            this.availableCertificatesEntry.ShowItemToolTips = true;
            this.availableCertificatesEntry.Size = new System.Drawing.Size(499, 188);
            this.availableCertificatesEntry.TabIndex = 0;
            this.availableCertificatesEntry.UseCompatibleStateImageBehavior = false;
            this.availableCertificatesEntry.View = System.Windows.Forms.View.Details;
            // 
            // certsValidityColumn
            // 
            this.certsValidityColumn.Text = "";
            this.certsValidityColumn.Width = 20;
            // 
            // certsIssuedToColumn
            // 
            this.certsIssuedToColumn.Text = "Issued To";
            this.certsIssuedToColumn.Width = 176;
            // 
            // certsExpirationColumn
            // 
            this.certsExpirationColumn.Text = "Expiration";
            this.certsExpirationColumn.Width = 80;
            // 
            // certsFriendlyNameColumn
            // 
            this.certsFriendlyNameColumn.Text = "Friendly Name";
            this.certsFriendlyNameColumn.Width = 150;
            // 
            // certsIssuedByColumn
            // 
            this.certsIssuedByColumn.Text = "Issued By";
            this.certsIssuedByColumn.Width = 300;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(18, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(499, 44);
            this.label1.TabIndex = 1;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // generateButton
            // 
            this.generateButton.Location = new System.Drawing.Point(21, 346);
            this.generateButton.Name = "generateButton";
            this.generateButton.Size = new System.Drawing.Size(151, 23);
            this.generateButton.TabIndex = 2;
            this.generateButton.Text = "Launch Wizard";
            this.generateButton.UseVisualStyleBackColor = true;
            this.generateButton.Click += new System.EventHandler(this.generateButton_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(18, 304);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(499, 40);
            this.label2.TabIndex = 3;
            this.label2.Text = resources.GetString("label2.Text");
            // 
            // refreshButton
            // 
            this.refreshButton.Location = new System.Drawing.Point(21, 257);
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.Size = new System.Drawing.Size(75, 23);
            this.refreshButton.TabIndex = 4;
            this.refreshButton.Text = "Refresh";
            this.refreshButton.UseVisualStyleBackColor = true;
            this.refreshButton.Click += new System.EventHandler(this.refreshButton_Click);
            // 
            // CertificateSelectionView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.refreshButton);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.generateButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.availableCertificatesEntry);
            this.Name = "CertificateSelectionView";
            this.Size = new System.Drawing.Size(530, 400);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView availableCertificatesEntry;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button generateButton;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button refreshButton;
        private System.Windows.Forms.ColumnHeader certsIssuedToColumn;
        private System.Windows.Forms.ColumnHeader certsIssuedByColumn;
        private System.Windows.Forms.ColumnHeader certsExpirationColumn;
        private System.Windows.Forms.ColumnHeader certsFriendlyNameColumn;
        private System.Windows.Forms.ColumnHeader certsValidityColumn;
    }
}
