using System;
using System.Windows.Forms;

namespace ProxyInstallerWizardUI
{
    /// <summary>
    /// Helpers of the views that are written in code.
    /// </summary>
    static class ControlInvoke
    {
        /// <summary>
        /// Runs Action on the control's thread and waits for it.
        /// </summary>
        public static void OnUIThread(this Control Control, Action Action)
        {
            if (Control.InvokeRequired)
            {
                Control.Invoke(Action);
            }
            else
            {
                Action();
            }
        }

        public static void Raise(this EventHandler Handler, object Sender)
        {
            if (Handler != null)
            {
                Handler(Sender, EventArgs.Empty);
            }
        }
    }
}
