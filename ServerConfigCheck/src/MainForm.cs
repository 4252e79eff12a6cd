/*
 * Runs a wizard that shows one page UserControl at a time in panelContent and forwards the Back,
 * Next and Cancel clicks to that page through IWizardPageInterface. Pages move the wizard on by
 * calling LoadWizardPage on this form, which they receive as IWizardPageParentInterface. Each load
 * resets the three buttons to enabled with default captions before the page's OnWizardPageLoad
 * runs, so a page can override them there. When a Back or Next handler throws, the message is
 * shown and the current page stays displayed. The constructor sets the title and icon from the
 * brand info, then loads the welcome page.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Security.Principal;

namespace ServerConfigCheck
{
    /// <summary>
    /// Summary description for MainForm.
    /// </summary>
    public class MainForm : System.Windows.Forms.Form, IWizardPageParentInterface
    {
        /// <summary>
        /// The page now shown; every button click casts it to IWizardPageInterface to reach its
        /// handlers.
        /// </summary>
        protected System.Windows.Forms.UserControl _currentPage;
        private System.Windows.Forms.Panel panelContent;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnCancel;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public MainForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The built title replaces the designer's placeholder text, for example "<product>
            // Server Configuration Check <version>".
            string buildNumberString = BrandInfoManaged.Class.VersionUIString;
            Text = string.Format("{0} Server Configuration Check {1}", (string)BrandInfoManaged.Resource1.ProductName, buildNumberString);

            Icon = BrandInfoManaged.Class.applicationIcon;

            // This has to come after InitializeComponent, because LoadWizardPage puts the page
            // into panelContent and sets the buttons.
            LoadWizardPage(new ServerConfigCheck.Pages.WelcomePage());
        }
        private void btnBack_Click(object sender, System.EventArgs e)
        {
            // A page rejects input by throwing, for example when no certificate is selected;
            // catching here shows the message and keeps the same page loaded.
            try
            {
                IWizardPageInterface iface = _currentPage as IWizardPageInterface;
                iface.OnWizardPageBackButton();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error");
                return;
            }
        }

        private void btnNext_Click(object sender, System.EventArgs e)
        {
            // Same as Back: a thrown exception becomes a message box and navigation does not
            // happen.
            try
            {
                IWizardPageInterface iface = _currentPage as IWizardPageInterface;
                iface.OnWizardPageNextButton();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error");
                return;
            }
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            IWizardPageInterface iface = _currentPage as IWizardPageInterface;
            iface.OnWizardPageCancelButton();
        }

        /// <summary>
        /// Swaps the shown page. The old page is removed from the panel before the new one is
        /// added, and the buttons are reset before OnWizardPageLoad so that settings a page makes
        /// there, such as ConfirmChangesPage's "Confirm" caption, take effect. A page may call
        /// LoadWizardPage again from inside OnWizardPageLoad to redirect, and that nested call
        /// replaces the panel contents.
        /// </summary>
        public void LoadWizardPage(System.Windows.Forms.UserControl page)
        {
            _currentPage = page;
            page.AutoScroll = true;
            page.Dock = DockStyle.Fill;
            panelContent.Controls.Clear();
            panelContent.Controls.Add(page);
            // A page that does not implement the interface is still shown, but it never receives
            // the parent and never gets a load call.
            IWizardPageInterface iface = page as IWizardPageInterface;
            ConfigureBackButton(true, "Back");
            ConfigureNextButton(true, "Next");
            ConfigureCancelButton(true, "Cancel");
            if (iface != null)
            {
                iface.OnWizardPageLoad(this);
            }
            page.Show();
        }

        public void ExitApplication()
        {
            Close();
        }

        /// <summary>
        /// A null text changes only the enabled state and keeps the current caption; the Next and
        /// Cancel variants below work the same way.
        /// </summary>
        public void ConfigureBackButton(bool enabled, string text)
        {
            if (text != null)
            {
                btnBack.Text = text;
            }
            btnBack.Enabled = enabled;
        }

        public void ConfigureNextButton(bool enabled, string text)
        {
            if (text != null)
            {
                btnNext.Text = text;
            }
            btnNext.Enabled = enabled;
        }

        public void ConfigureCancelButton(bool enabled, string text)
        {
            if (text != null)
            {
                btnCancel.Text = text;
            }
            btnCancel.Enabled = enabled;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is released only on explicit disposal, not from the finalizer
            // path.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.panelContent = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnBack = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelContent
            // 
            this.panelContent.Location = new System.Drawing.Point(3, 1);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(540, 380);
            this.panelContent.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnBack);
            this.panel2.Controls.Add(this.btnNext);
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Location = new System.Drawing.Point(3, 387);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(540, 64);
            this.panel2.TabIndex = 1;
            // 
            // btnBack
            // 
            this.btnBack.Location = new System.Drawing.Point(247, 20);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(75, 23);
            this.btnBack.TabIndex = 2;
            this.btnBack.Text = "< Back";
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point(341, 20);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(75, 23);
            this.btnNext.TabIndex = 1;
            this.btnNext.Text = "Next >";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(442, 20);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(548, 454);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panelContent);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = "~ProductName~ Server Configuration";
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
