/*
 * Forwards the license-interoperability check to the 64-bit or 32-bit native utilities binding,
 * chosen by pointer size at construction, and returns its result code unchanged.
 */
using System;

namespace Proxy.WebApps.ClientSDK.WebRC
{
    class NativeWebRendererUtilsInterface
    {
        public NativeWebRendererUtilsInterface()
        {
            if (IntPtr.Size == 8)
            {
                WebRendererUtils = new WebRendererUtils_x64();
            }
            else if (IntPtr.Size == 4)
            {
                WebRendererUtils = new WebRendererUtils_x86();
            }
        }

        public int LicenseEvaluateInteroperability(string runtimeLicense)
        {
            return WebRendererUtils.LicenseEvaluateInteroperability(runtimeLicense);
        }

        IWebRendererUtils WebRendererUtils { get; set; }
    }
}
