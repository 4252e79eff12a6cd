/*
 * Small dialog that shows a busy message and, when someone listens, a Cancel button that raises
 * RequestCancel.
 */
using System;
using System.Windows.Forms;

namespace ProxyInstallerWizardUI
{
    public partial class BusyForm : Form
    {
        public event EventHandler RequestCancel;

        public BusyForm()
        {
            InitializeComponent();
        }

        public string Message
        {
            set { this.messageDisplay.Text = value; }
        }

        /// <summary>
        /// Cancel is shown only if RequestCancel has a handler when this is called; subscribing
        /// afterward leaves the button hidden.
        /// </summary>
        public void DisplayView()
        {
            if (this.RequestCancel != null)
            {
                this.cancelButton.Visible = true;
            }
            else
            {
                this.cancelButton.Visible = false;
            }

            this.Show();
        }

        private void NotifyRequestCancel()
        {
            // Copying to a local keeps the null check and the call on the same delegate even if a
            // handler is removed in between.
            EventHandler rq = RequestCancel;
            if (rq != null)
            {
                rq(this, new EventArgs());
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            NotifyRequestCancel();
        }
    }
}
