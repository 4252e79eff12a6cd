namespace Proxy.WebApps.ClientSDK.WebRC
{
    /// <summary>
    /// c++ interface of Webrenderer utilites library
    /// </summary>
    interface IWebRendererUtils
    {
        /// <summary>
        /// Evaluate Interoperability use case for library
        /// </summary>
        /// <param name="runtimeLicense"></param>
        /// <returns></returns>
        int LicenseEvaluateInteroperability(string runtimeLicense);
    }
}
