/*
 * Puts the Windows elevation shield on buttons when the process is not running as an
 * administrator, by sending the button the BCM_SETSHIELD message through SendMessage.
 */
using System;
using System.Linq;
using System.Security.Principal;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace ProxyInstallerWizardUI
{
    public class UACShieldSupport
    {
        // These are copied from winuser.h.  There are probably a lot more, but we just need this.
        internal const Int32 BCM_FIRST = 0x1600; // Copied from header file
        internal const Int32 BCM_SETSHIELD = (BCM_FIRST + 0x000C);

        [DllImport("user32", EntryPoint = "SendMessage")]
        public static extern uint SendMessage(IntPtr hWnd, uint msg, uint wParam, uint lParam);

        /// <summary>
        /// Cached admin check: -1 means not yet asked, 0 means not admin, 1 means admin. The role
        /// test runs once, and later calls read the cache.
        /// </summary>
        static int _IsAdmin = -1;

        internal static bool IsAdmin()
        {
            // Slight speed up on this.  
            if (_IsAdmin == 0)
                return false;
            if (_IsAdmin == 1)
                return true;

            WindowsIdentity id = WindowsIdentity.GetCurrent();
            WindowsPrincipal p = new WindowsPrincipal(id);
            bool result = p.IsInRole(WindowsBuiltInRole.Administrator);

            _IsAdmin = result ? 1 : 0;

            return result;
        }

        public static void AddShieldToButton(Button b)
        {
            if (!IsAdmin())
            {
                // The native button draws the shield, so the system flat style is set first. A
                // nonzero lParam shows the shield, and the 0 sent in RemoveShieldFromButton
                // removes it.
                b.FlatStyle = FlatStyle.System;
                SendMessage(b.Handle, BCM_SETSHIELD, 0, 0xFFFFFFFF);
            }
        }

        public static void RemoveShieldFromButton(Button b)
        {
            b.FlatStyle = FlatStyle.System;
            SendMessage(b.Handle, BCM_SETSHIELD, 0, 0);
        }
    }
}
