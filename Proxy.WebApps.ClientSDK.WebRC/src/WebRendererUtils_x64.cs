/*
 * Binds the license evaluation entry of the 64-bit WebRenderer DLL with the cdecl convention,
 * passes the license as a narrow ANSI string and returns the native result code as is.
 */
using System.Security;
using System.Runtime.InteropServices;

namespace Proxy.WebApps.ClientSDK.WebRC
{
    /// <summary>
    /// C#->C++ definitions
    /// </summary>
    internal class WebRendererUtils_x64 : IWebRendererUtils
    {
        private const string DLL_Filename = "WebRenderer_x64.dll";

        #region dll imports
        [DllImport(DLL_Filename, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true)]
        private static extern int EvaluateInteroperability([MarshalAs(UnmanagedType.LPStr)] string runtimeLicense);
        #endregion


        public int LicenseEvaluateInteroperability(string runtimeLicense)
        {
            return EvaluateInteroperability(runtimeLicense);
        }
    }
}
