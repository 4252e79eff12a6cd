/*
 * Wizard page that shows a single message: the write-only Message property passes text to
 * SetMessage, which sets the label on the UI thread, using Invoke when called from another thread.
 */
using System.Windows.Forms;

namespace ProxyInstallerWizardUI
{
    public partial class TextPageView : WizardViewBaseUserControl, ITextPageView
    {
        public TextPageView()
        {
            InitializeComponent();
        }

        public string Message
        {
            set
            {
                SetMessage(value);
            }
        }

        private void SetMessage(string Message)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate { this.SetMessage(Message); }));
            }
            else
            {
                this.messageDisplay.Text = Message;
            }
        }
    }
}
