/*
 * Plain data holders with public fields and no logic. The helper classes fill PIMSettingsModel,
 * WebSiteModel with its application and binding parts, and GatewayProtocol, and ServerCheckManager
 * returns them to callers.
 */
using System.IO;
using System.Collections.Generic;
using PrxCertificateLib;
namespace ProxyServerConfigUtil
{
    public class ServerData
    {
        public string Name;
        public string Value;
        public string Category;

    }

    public class PIMSettingsModel
    {
        /// <summary>
        /// This field, WebConsoleRootExternal and TrustedDeviceList stay null when their reads
        /// fail, while IdentityManagerRoot is always set.
        /// </summary>
        public string WebConsoleRootInternal;
        public string WebConsoleRootExternal;
        public string IdentityManagerRoot;
        public string TrustedDeviceList;
    }

    public class WebSiteModel
    {
        public string SiteName;
        public long SiteId;
        /// <summary>
        /// This and SiteApplicationPIM stay null when the site has no "/" or "/pim" application.
        /// </summary>
        public WebApplicationModel SiteApplicationRoot;
        public WebApplicationModel SiteApplicationPIM;
        public List<WebSiteBindingModel> SiteBindings;
    }

    public class WebApplicationModel
    {
        public string Path;
        public string PhysicalPath;
        public string ApplicationPoolName;
        public string EnabledProtocols;
    }

    public class WebSiteBindingModel
    {
        public string BindingInformation;
        /// <summary>
        /// This field, CertificateStoreName and certInfo are set only for https bindings with a
        /// certificate hash; the thumbprint is lowercase hex.
        /// </summary>
        public string CertificateThumbPrint;
        public string CertificateStoreName;
        public int Port;
        public string Host;
        public string Protocol;
        public CertificateInfo certInfo;
    }

    public class GatewayProtocol
    {
        public bool Enabled;
        public ushort Port;
        public int ServerAccessMode;
        public int ServerAccessModeHost;
        public string ServerRestrictions;
        public string ServerRestrictionsHost;
    }
}
