/*
 * The wizard's final page after a cancel or a failure. It has a heading line, chosen by
 * WizardWasCanceled, and a read-only scrolling box holding the error text.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ProxyInstallerWizardUI
{
    /// <summary>
    /// The last page after a cancel or a failure, with the failure's messages.
    /// </summary>
    public class FinishWithErrorView : WizardViewBaseUserControl, IFinishWithErrorView
    {
        private Label mainMessage = new Label { Location = new Point(28, 23), Size = new Size(540, 20) };
        private TextBox errorDisplay = new TextBox { Location = new Point(28, 56), Size = new Size(540, 200), Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };

        public FinishWithErrorView()
        {
            Controls.Add(mainMessage);
            Controls.Add(errorDisplay);
            // Starts with the failure heading, so the heading is never blank before the presenter
            // sets it.
            WizardWasCanceled = false;
        }

        public bool WizardWasCanceled
        {
            set { mainMessage.Text = value ? "The installation was canceled." : "The installation did not complete because of an error:"; }
        }

        public string ErrorMessage
        {
            set { errorDisplay.Text = value; }
        }
    }
}
