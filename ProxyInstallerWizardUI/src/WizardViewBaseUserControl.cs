using System;
using System.Windows.Forms;
using static Proxy.Log.LogManager;

namespace ProxyInstallerWizardUI
{
    public class WizardViewBaseUserControl : UserControl, IWizardPageView, INotificationView
    {
        private BusyForm busyView;

        public WizardViewBaseUserControl()
        {
            busyView = new BusyForm();
        }

        #region IWizardPageView Members

        public virtual object NativeUIObject
        {
            get { return this; }
        }

        /// <summary>
        /// While disabled, the page shows the wait cursor.
        /// </summary>
        public virtual void EnableUI(bool Enable)
        {
            this.UseWaitCursor = !Enable;
            this.Enabled = Enable;
        }

        #endregion

        #region INotificationView Members

        public virtual INotificationView NotificationView
        {
            get { return this; }

        }

        /// <summary>
        /// Handle to the Windows Window that can be used as a parent for dialog boxes, etc.
        /// </summary>
        public IntPtr WindowHandle
        {
            get { return this.Handle; }
        }

        /// <summary>
        /// Hides the BusyMessage that was previously displayed.  This should
        /// always be called.
        /// </summary>
        public void HideBusyMessage()
        {
            // The null check makes repeated calls harmless. A closed form is dropped and never
            // reused.
            if (this.busyView != null)
            {
                this.busyView.Close();
                this.busyView = null;
            }
            this.UseWaitCursor = false;
        }

        /// <summary>
        /// Display a busy message.  If a busy cursor will overwrite it.
        /// </summary>
        /// <param name="MessageFmt"></param>
        public virtual void ShowBusyMessage(string MessageFmt, params object[] Args)
        {
            // MessageFmt and ErrorMessage go through String.Format. Literal braces must be
            // doubled, or a FormatException is thrown.
            this.ShowBusyMessageWithInvoke(null, MessageFmt, Args);
        }

        /// <summary>
        /// Display a busy message with a cancel button as well.  If a busy cursor will overwrite it.
        /// </summary>
        /// <param name="MessageFmt"></param>
        public virtual void ShowBusyMessage(Action CancelHandler, string MessageFmt, params object[] Args)
        {
            this.ShowBusyMessageWithInvoke(CancelHandler, MessageFmt, Args);
        }

        public void SetAcceptButton(Button acceptButton)
        {
        }

        /// <summary>
        /// Display the message of an exception as an error.
        /// </summary>
        /// <param name="Exc"></param>
        public virtual void ShowError(Exception Exc)
        {
            this.ShowErrorWithInvoke(Exc.Message);
        }

        /// <summary>
        /// Display a formatted error message.
        /// </summary>
        /// <param name="ErrorMessage"></param>
        public virtual void ShowError(string ErrorMessage, params object[] Args)
        {
            this.ShowErrorWithInvoke(String.Format(ErrorMessage, Args));
        }

        public virtual int ShowError(MessageBoxButtons MBButtons, MessageBoxIcon MBIcon, string ErrorMessage, params object[] Args)
        {
            return this.ShowErrorWithInvoke(String.Format(ErrorMessage, Args), MBButtons, MBIcon);
        }

    #endregion

        /// <summary>
        /// Returns the DialogResult as an int. Invoke blocks, so retval is set before it is
        /// returned.
        /// </summary>
        private int ShowErrorWithInvoke(string ErrorString, MessageBoxButtons MBButtons=MessageBoxButtons.OK, MessageBoxIcon MBIcon=MessageBoxIcon.Hand)
        {
            if (this.InvokeRequired)
            {
                int retval=0;
                this.Invoke(new MethodInvoker(delegate { retval=this.ShowErrorWithInvoke(ErrorString, MBButtons, MBIcon); }));
                return retval;
            }
            else
            {
                string message = ErrorString;
                string caption = "Error";
                return (int)MessageBox.Show(message, caption, MBButtons, MBIcon);
            }
        }

        public DialogResult UserPrompt(string Message, string Caption, MessageBoxButtons MBButtons, MessageBoxIcon MBIcon)
        {
            // This does not marshal to the UI thread, unlike the error methods.
            return MessageBox.Show(Message, Caption, MBButtons, MBIcon);
        }

        private void ShowBusyMessageWithInvoke(Action CancelHandler, string MessageFmt, params object[] Args)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate { this.ShowBusyMessageWithInvoke(CancelHandler, MessageFmt, Args); }));
            }
            else
            {
                // Any busy form already showing is closed first, so at most one is open. A null
                // MessageFmt gives only the wait cursor.
                this.HideBusyMessage();
                if (MessageFmt != null)
                {
                    this.busyView = new BusyForm();
                    this.busyView.Message = String.Format(MessageFmt, Args);
                    if (CancelHandler != null)
                    {
                        // The cancel handler runs each time the busy form raises RequestCancel.
                        this.busyView.RequestCancel += delegate(Object o, EventArgs e) { CancelHandler(); };
                    }
                    this.busyView.DisplayView();
                }

                // The wait cursor stays on until HideBusyMessage is called.
                this.UseWaitCursor = true;
            }
        }

        /// <summary>
        /// Resets the default selected button on the wizard
        /// </summary>
        public void ResetDefaultSelectedButton()
        {
            // Walks up the parents, matching the type name. If no WizardContainerView is found,
            // nothing happens.
            System.Windows.Forms.Control con = this.Parent;
            while(con != null && con.GetType().Name != "WizardContainerView")
            {
                con = con.Parent;
            }

            if(con != null)
            {
                ((WizardContainerView)con).ResetDefaultSelectedButton();
            }
        }

        /// <summary>
        /// For the view to call if it wants to be able to put the default focus on a different control.
        /// By default, set focus to the first textbox that it can find
        /// </summary>
        public virtual void ResetDefaultFocus()
        {
            // Selects the first TextBox or CheckBox in tab order. If there is none, focus is
            // unchanged and an info line is logged.
            Control c = this.GetNextControl(null,true);
            while(c != null)
            {
                if (typeof(TextBox).IsInstanceOfType(c) || typeof(CheckBox).IsInstanceOfType(c))
                {
                    c.Select();
                    return;
                }
                c = this.GetNextControl(c,true);
            }
            SymeVio.WriteInfo("Form {0} didn't reset default focus", this.Name);
        }
    }
}
