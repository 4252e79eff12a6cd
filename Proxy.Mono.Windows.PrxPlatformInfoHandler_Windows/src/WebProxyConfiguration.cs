/*
 * Answers proxy lookups with an empty proxy list and no stored connect method, while storing a
 * connect method and clearing the cache keep no state.
 */
using System;
using Proxy.Mono.Utility.PrxPlatformInfo;


namespace Proxy.Mono.Windows.PrxPlatformInfoHandler_Windows
{
    /// <summary>
    /// This doesn't work on any platform currently
    /// </summary>
    public class WebProxyConfiguration : IWebProxyConfiguration
    {

        public WebProxyConfiguration()
        {
        }

        /// <summary>
        /// The callback is never invoked here, so callers get the empty result only as the return
        /// value.
        /// </summary>
        public ProxyServerDef[] GetWebProxiesForUrl(System.Uri Url, ProxyListCompleteHandler Callback)
        {
            return new ProxyServerDef[0];
        }

        public void SetLastConnectMethodForUrl(System.Uri TargetUrl, ProxyServerDef ProxyServer)
        {
        }

        public ProxyServerDef GetLastConnectMethodForUrl(System.Uri TargetUrl)
        {
            return null;
        }

        public void ClearConnectMethodCache()
        {
        }
    }
}
