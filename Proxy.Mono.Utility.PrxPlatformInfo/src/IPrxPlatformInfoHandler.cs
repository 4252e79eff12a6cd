using System;

namespace Proxy.Mono.Utility.PrxPlatformInfo
{
    /// <summary>
    /// Address is null and Port is 0 when built with the parameterless constructor.
    /// </summary>
    public class ProxyServerDef
    {
        public string Address;
        public int Port;

        public ProxyServerDef(string Address, int Port)
        {
            this.Address = Address;
            this.Port = Port;
        }

        public ProxyServerDef()
        {
            Address = null;
            Port = 0;
        }
    }

    public delegate void ProxyListCompleteHandler(object Sender, ProxyServerDef[] Proxies);

    /// <summary>
    /// The result of GetWebProxiesForUrl may also be delivered through Callback.
    /// </summary>
    public interface IWebProxyConfiguration
    {
        /// <summary>
        /// Implementations may report the proxy list both as the return value and through Callback.
        /// </summary>
        ProxyServerDef[] GetWebProxiesForUrl(Uri Url, ProxyListCompleteHandler Callback);
        /// <summary>
        /// Pairs with GetLastConnectMethodForUrl as a per-URL cache that ClearConnectMethodCache
        /// empties.
        /// </summary>
        void SetLastConnectMethodForUrl(Uri TargetUrl, ProxyServerDef ProxyServer);
        ProxyServerDef GetLastConnectMethodForUrl(Uri TargetUrl);
        void ClearConnectMethodCache();
    }

	public interface IPrxPlatformInfoHandler
	{
		string CurrentUsername { get; }
		string MachineName { get; }
		string PlatformName { get; }
        Version PlatformVersion { get; }
        ushort PlatformID { get; }
		string PlatformVersionName { get; }
		string FullyQualifiedDomainName { get; }
		string MACAddresses { get; }
        int SessionId { get; }
		bool IsDCReachable { get; }

        IWebProxyConfiguration WebProxyConfiguration { get; }
		
		// This string should be the approposite IP address of this machine
		// Is blank if IP address could not be determined.
		string IPv4Address { get; }

        /// <summary>
        /// All three values are returned through out parameters.
        /// </summary>
        void GetConnectionNegotiatorEncryptionKeyLengths(out uint Min, out uint Max, out uint Desired);

        // This string should be calculated using all IP address of the machine
        // Is blank if client identifier could not be determined.
        string ClientUniqueCode { get; }
	}
}
