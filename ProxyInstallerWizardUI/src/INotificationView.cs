/*
 * Dialog and busy-indicator services that a window or page offers; messages are composite format
 * strings filled from Args.
 */
using System;
using System.Windows.Forms;

namespace ProxyInstallerWizardUI
{
    public interface INotificationView
    {
        void SetAcceptButton(Button acceptButton);
        void ShowError(Exception Exc);
        /// <summary>
        /// Text that may contain braces belongs in Args, as WizardController does with "{0}".
        /// </summary>
        void ShowError(string ErrorMessage, params object[] Args);
        int ShowError(MessageBoxButtons MBButtons, MessageBoxIcon MBIcon, string ErrorMessage, params object[] Args);
        /// <summary>
        /// WizardController always hides it again in finally blocks.
        /// </summary>
        void ShowBusyMessage(string MessageFmt, params object[] Args);
        void ShowBusyMessage(Action CancelHandler, string MessageFmt, params object[] Args);
        void HideBusyMessage();
        DialogResult UserPrompt(string Message, string Caption, MessageBoxButtons MBButtons, MessageBoxIcon MBIcon);
        nint WindowHandle { get; }
    }
}
