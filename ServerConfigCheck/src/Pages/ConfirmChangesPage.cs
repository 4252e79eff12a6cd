/*
 * Shows the change requests that ComputeChanges finds between the proposed and current
 * configuration as pre-checked rows, and passes the checked ones to ExecuteChangesPage. When
 * ComputeChanges returns false, the load redirects straight to NoChangesPage. Row i of
 * lvChangeRequests stands for changeRequestList[i], and Next depends on that match.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace ServerConfigCheck.Pages
{
    public class ConfirmChangesPage : System.Windows.Forms.UserControl, IWizardPageInterface
    {
        protected IWizardPageParentInterface _parent;

        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView lvChangeRequests;
        private System.Windows.Forms.ColumnHeader chdr1;
        private System.Windows.Forms.ColumnHeader chdr2;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public ConfirmChangesPage()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }


        #region IWizardPageInterface Members

        public void OnWizardPageLoad(IWizardPageParentInterface parent)
        {
            // The redirect uses the parameter because _parent is not set yet; the nested
            // LoadWizardPage replaces this page in the panel.
            if (!GlobalState._proposedConfiguration.ComputeChanges(GlobalState._currentConfiguration))
            {
                parent.LoadWizardPage(new NoChangesPage());
                return;
            }
            _parent = parent;
            // MainForm has just reset Next to "Next"; on this page it confirms the changes
            // instead.
            _parent.ConfigureNextButton(true, "Confirm");
            // Clearing removes the designer's sample "Name/Value" row, so row indices start at the
            // first change request.
            lvChangeRequests.Items.Clear();
            foreach (ChangeRequest chReq in GlobalState._proposedConfiguration.changeRequestList)
            {
                // Each row shows the request's type description and its ToString text; every row
                // starts checked, so by default all changes are applied.
                System.Windows.Forms.ListViewItem lvi = new System.Windows.Forms.ListViewItem(new string[] { chReq.TypeDescription, chReq.ToString() });
                lvi.Checked = true;
                lvChangeRequests.Items.Add(lvi);
            }
        }

        public void OnWizardPageBackButton()
        {
            _parent.LoadWizardPage(new URLConfirmationPage());
        }

        /// <summary>
        /// Reads the rows by position alongside changeRequestList and keeps checked requests in
        /// list order. If none are checked, a message is shown and the page stays.
        /// </summary>
        public void OnWizardPageNextButton()
        {
            List<ChangeRequest> changes = new List<ChangeRequest>();
            for (int i = 0; i < GlobalState._proposedConfiguration.changeRequestList.Count; i++)
            {
                System.Windows.Forms.ListViewItem lvi = lvChangeRequests.Items[i];
                ChangeRequest chReq = GlobalState._proposedConfiguration.changeRequestList[i];
                if (lvi.Checked)
                {
                    changes.Add(chReq);
                }
            }
            if (changes.Count == 0)
            {
                MessageBox.Show("No change items are selected.  Please select one or more items, or use Cancel to return to current configuration page.", "Error");
                return;
            }
            _parent.LoadWizardPage(new ExecuteChangesPage(changes));
        }

        public void OnWizardPageCancelButton()
        {
            _parent.LoadWizardPage(new CurrentConfigurationPage());
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (components != null)
                {
                    components.Dispose();
                }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new string[] {
            "Name",
            "Value"}, -1);
            this.lblTitle = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lvChangeRequests = new System.Windows.Forms.ListView();
            this.chdr1 = new System.Windows.Forms.ColumnHeader();
            this.chdr2 = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(15, 15);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(102, 13);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Confirm Changes";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(15, 50);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(421, 30);
            this.label1.TabIndex = 1;
            this.label1.Text = "The configuration changes that are checked will be made when you click \"Confirm\".  Uncheck any changes you do not want to make at this time.";
            // 
            // lvChangeRequests
            // 
            this.lvChangeRequests.CheckBoxes = true;
            this.lvChangeRequests.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chdr1,
            this.chdr2});
            this.lvChangeRequests.FullRowSelect = true;
            listViewItem2.StateImageIndex = 0;
            this.lvChangeRequests.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem2});
            this.lvChangeRequests.LabelWrap = false;
            this.lvChangeRequests.Location = new System.Drawing.Point(18, 83);
            this.lvChangeRequests.Name = "lvChangeRequests";
            this.lvChangeRequests.Size = new System.Drawing.Size(480, 280);
            this.lvChangeRequests.TabIndex = 3;
            this.lvChangeRequests.UseCompatibleStateImageBehavior = false;
            this.lvChangeRequests.View = System.Windows.Forms.View.Details;
            // 
            // chdr1
            // 
            this.chdr1.Text = "Type";
            this.chdr1.Width = 150;
            // 
            // chdr2
            // 
            this.chdr2.Text = "Pending Change";
            this.chdr2.Width = 600;
            // 
            // ConfirmChangesPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvChangeRequests);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblTitle);
            this.Name = "ConfirmChangesPage";
            this.Size = new System.Drawing.Size(540, 380);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
