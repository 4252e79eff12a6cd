/*
 * Sets the WinForms visual-style defaults, starts the debug logger, then runs MainForm's message
 * loop until the form closes.
 */
using System;
using System.Windows.Forms;
using Proxy.Log;

namespace ServerConfigCheck
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            LogManager.InitializeDebugLogger("ServerConfigCheck", "SCC", true);

            Application.Run(new MainForm());
        }
    }
}
