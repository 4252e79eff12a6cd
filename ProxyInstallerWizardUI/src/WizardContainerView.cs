/*
 * Builds the wizard's frame: a white header, the page area and a row of buttons. A controller
 * fills it by calling ShowWizardPage for each page and the setters for the buttons' state and
 * labels, and it learns of clicks through the three Request events. Every change to a control goes
 * through OnUIThread. The Enter key's button lives on the root window, so it is reset to Next on
 * every page change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ProxyInstallerWizardUI.Properties;

namespace ProxyInstallerWizardUI
{
    /// <summary>
    /// The wizard's frame inside the root window: the page's name and description on top, the page
    /// in the middle, Back, Next and Cancel below. Its notifications (errors, busy messages) are
    /// the ones every page uses. Setters may be called from any thread.
    /// </summary>
    public class WizardContainerView : WizardViewBaseUserControl, IWizardView, INotificationView
    {
        /// <summary>
        /// The root window is the owner of popups and holds AcceptButton, which only a Form has.
        /// </summary>
        private RootUIContainer rootContainer;
        private Label pageName = new Label { Font = new Font(Control.DefaultFont, FontStyle.Bold), Location = new Point(16, 10), AutoSize = true };
        private Label pageDescription = new Label { Location = new Point(24, 32), Size = new Size(640, 34) };
        private Panel pagePanel = new Panel { Dock = DockStyle.Fill, Padding = new Padding(8) };
        private Button backButton = new Button { Size = new Size(88, 26) };
        private Button nextButton = new Button { Size = new Size(88, 26) };
        private Button cancelButton = new Button { Size = new Size(88, 26) };

        public event EventHandler RequestNext;
        public event EventHandler RequestBack;
        public event EventHandler RequestCancel;

        public WizardContainerView(RootUIContainer RootContainer)
        {
            rootContainer = RootContainer;
            Panel header = new Panel { Dock = DockStyle.Top, Height = 70, BackColor = Color.White };
            header.Controls.AddRange(new Control[] { pageName, pageDescription });
            // With right-to-left flow, the first control added sits at the right edge: Cancel
            // rightmost, then Next, then Back.
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 44, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(8) };
            buttons.Controls.AddRange(new Control[] { cancelButton, nextButton, backButton });
            // The Fill panel is added first because WinForms docks controls from the last added to
            // the first; the buttons and header take their edges, and the panel gets what is left.
            Controls.Add(pagePanel);
            Controls.Add(header);
            Controls.Add(buttons);
            backButton.Text = Resources.BackButtonLabel;
            // Clicks are not handled here; they are passed on through Raise with this view as
            // sender, and the controller decides what to do.
            backButton.Click += (o, e) => RequestBack.Raise(this);
            nextButton.Click += (o, e) => RequestNext.Raise(this);
            cancelButton.Click += (o, e) => RequestCancel.Raise(this);
            // Going through the setters gives Next and Cancel their starting labels from the same
            // resources the controller uses later; Back's label never changes.
            NextButtonType = NextButtonLabels.Next;
            CancelIsClose = false;
        }

        /// <summary>
        /// These properties are write-only, so the view keeps no state that could fall out of step
        /// with the controls.
        /// </summary>
        public bool NextEnabled { set { this.OnUIThread(() => nextButton.Enabled = value); } }
        public bool BackEnabled { set { this.OnUIThread(() => backButton.Enabled = value); } }
        public bool CancelIsClose { set { this.OnUIThread(() => cancelButton.Text = value ? Resources.CloseButtonLabel : Resources.CancelButtonLabel); } }

        public NextButtonLabels NextButtonType
        {
            set
            {
                // Install and Remove get their own labels, and every other value shows as Next.
                string label = value == NextButtonLabels.Install ? Resources.InstallButtonLabel :
                    value == NextButtonLabels.Remove ? Resources.RemoveButtonLabel : Resources.NextButtonLabel;
                this.OnUIThread(() => nextButton.Text = label);
            }
        }

        public void ShowWizardPage(string PageName, string PageDescription, IWizardPageView WizardPage)
        {
            this.OnUIThread(() =>
            {
                pageName.Text = PageName;
                pageDescription.Text = PageDescription;
                // NativeUIObject must be a Control, or the cast throws on the UI thread.
                Control page = (Control)WizardPage.NativeUIObject;
                page.Dock = DockStyle.Fill;
                pagePanel.Controls.Clear();
                pagePanel.Controls.Add(page);
                WizardPage.ResetDefaultFocus();
                // Any button a previous page chose for Enter stops applying once a new page is
                // shown.
                ResetDefaultSelectedButton();
            });
        }

        /// <summary>
        /// Modal: returns when the popup has closed.
        /// </summary>
        public void ShowPopup(IWizardPopupView PopupView)
        {
            // ShowDialog with the root window as owner keeps the root window inactive until the
            // popup closes.
            this.OnUIThread(() => ((Form)PopupView.NativeUIObject).ShowDialog(rootContainer));
        }

        /// <summary>
        /// Enter presses Next again.
        /// </summary>
        public new void ResetDefaultSelectedButton()
        {
            // Passing null lets SetAcceptButton pick the Next button.
            SetAcceptButton(null);
        }

        /// <summary>
        /// The button Enter presses; null gives it back to Next.
        /// </summary>
        public new void SetAcceptButton(Button AcceptButton)
        {
            // `new` hides the base class's method, so a call made through a
            // WizardViewBaseUserControl reference does not reach this one.
            this.OnUIThread(() => rootContainer.AcceptButton = AcceptButton ?? nextButton);
        }
    }
}
