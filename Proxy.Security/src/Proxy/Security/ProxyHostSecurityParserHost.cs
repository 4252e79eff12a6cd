using Proxy.SDK;

namespace Proxy.Security
{
    public partial class ProxyHostSecurityParser
    {
        /// <summary>
        /// The connected host whose security objects the parser and its helper read and write.
        /// </summary>
        private readonly HostManager m_HostManager;
    }
}
