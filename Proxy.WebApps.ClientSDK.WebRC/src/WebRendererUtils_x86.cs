/*
 * Binds the license evaluation entry of the 32-bit WebRenderer DLL with cdecl. MarshalAs sends the
 * license as a narrow ANSI string regardless of CharSet.Auto, and the result code is returned
 * unchanged.
 */
using System.Security;
using System.Runtime.InteropServices;

namespace Proxy.WebApps.ClientSDK.WebRC
{
    /// <summary>
    /// C#->C++ definitions
    /// </summary>
    internal class WebRendererUtils_x86 : IWebRendererUtils
    {
        private const string DLL_Filename = "WebRenderer_x86.dll";

        #region dll imports
        [DllImport(DLL_Filename, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true, ExactSpelling = true)]
        private static extern int EvaluateInteroperability([MarshalAs(UnmanagedType.LPStr)] string runtimeLicense);
        #endregion


        public int LicenseEvaluateInteroperability(string runtimeLicense)
        {
            return EvaluateInteroperability(runtimeLicense);
        }
    }
}
