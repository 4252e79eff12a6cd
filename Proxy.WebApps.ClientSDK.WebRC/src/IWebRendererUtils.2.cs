/*
 * Declares a license check that takes a runtime license string.
 */
namespace Proxy.WebApps.ClientSDK.WebRC
{ 
    internal interface IWebRendererUtils
    {
         int LicenseEvaluateInteroperability(string runtimeLicense);
    }

}
