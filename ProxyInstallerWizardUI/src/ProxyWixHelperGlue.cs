/*
 * Wraps the native exports of ProxyWixHelper.dll for the installer UI. Each public method calls
 * one imported function and passes the shared logging callback, so native code can write its
 * messages into the managed log. The native int results come back as bools, a list of keys, or an
 * unchanged code. The license checks map 0 to false and any other value to true.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Proxy.Log;

namespace ProxyInstallerWizardUI
{
    class ProxyWixHelperGlue
    {
        /// <summary>
        /// The service an account is checked for; the gateway's is 0 and the Identity Manager's 2.
        /// </summary>
        public enum AccountType
        {
            WindowsServiceAccount = 1
        }

        public delegate void CLRPROC_LOGMESSAGE([In][MarshalAs(UnmanagedType.LPWStr)] string message);

        /// <summary>
        /// Holding the delegate in a static field keeps it reachable for the life of the program,
        /// so the garbage collector cannot collect it while native code may still call back through
        /// it.
        /// </summary>
        static CLRPROC_LOGMESSAGE m_loggerdelegate = new CLRPROC_LOGMESSAGE(CLRLogMessage);

        [DllImport("ProxyWixHelper.dll", SetLastError = true, ExactSpelling = true)]
        private static extern int License_GatewayIs30DayAllowed(CLRPROC_LOGMESSAGE lpfn);

        public static bool License_Is30DayAllowed()
        {

            // Only a return of exactly 0 counts as not allowed; any nonzero value, including a
            // negative one, yields true.
            if (0 == License_GatewayIs30DayAllowed(m_loggerdelegate))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        [DllImport("ProxyWixHelper.dll", SetLastError = true, ExactSpelling = true)]
        private static extern int License_GatewayValidateOneKey(CLRPROC_LOGMESSAGE lpfn, [MarshalAs(UnmanagedType.LPWStr)] string szLicenseKey);

        public static bool License_ValidateOneLicense(string szLicenseKey)
        {
            if (0 == License_GatewayValidateOneKey(m_loggerdelegate, szLicenseKey))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        [DllImport("ProxyWixHelper.dll", SetLastError = true, ExactSpelling = true)]
        private static extern int License_GatewayCheckAllLicenseKeys(CLRPROC_LOGMESSAGE lpfn, [MarshalAs(UnmanagedType.LPWStr)] string szLicenseKey);

        public static bool License_CheckAllLicenseKeys(string szLicenseKey)
        {
            if (0 == License_GatewayCheckAllLicenseKeys(m_loggerdelegate, szLicenseKey))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        [DllImport("ProxyWixHelper.dll", SetLastError = true, ExactSpelling = true)]
        private static extern void License_GatewayFindExistingLicenseKeys(CLRPROC_LOGMESSAGE lpfn, [MarshalAs(UnmanagedType.LPWStr)] out string szAllLicenes);

        public static List<string> License_FindExistingLicenseKeys()
        {
            string allLicenses;

            License_GatewayFindExistingLicenseKeys(m_loggerdelegate, out allLicenses);

            // The native side returns one comma-separated string, so "A,B" gives two entries.
            // Split keeps empty pieces, so "A,,B" gives three entries, one of them empty.
            if (allLicenses.Length > 0)
            {
                return new List<string>(allLicenses.Split(','));
            }
            else
            {
                // An empty string yields an empty list here, whereas Split would give a list
                // holding one empty entry.
                return new List<string>();
            }

        }

        [DllImport("ProxyWixHelper.dll", SetLastError = true, ExactSpelling = true)]
        private static extern int AccountValidation_ProcessUserAccount(CLRPROC_LOGMESSAGE lpfn, int nServiceType, [MarshalAs(UnmanagedType.LPWStr)] string szAccountName, [MarshalAs(UnmanagedType.LPWStr)] string szPassword, System.IntPtr hWindowHandle, [MarshalAs(UnmanagedType.LPWStr)] out string szErrorMessage);

        public static int Account_ProcessUserAccount(int nServiceType, string szAccountName, string szPassword, System.IntPtr hWindowHandle, out string szErrorMessage)
        {
            // The native result code and error message are returned unchanged, so callers must
            // interpret them.
            return AccountValidation_ProcessUserAccount(m_loggerdelegate, nServiceType, szAccountName, szPassword, hWindowHandle, out szErrorMessage);
        }

        private static void CLRLogMessage(string message)
        {
            // The native text is passed as an argument to a fixed "{0}" format, so any braces in
            // it are not read as format placeholders.
            LogManager.SymeVio.WriteInfo("{0}", message);
        }

    }
}
