/*
 * Reads an IIS site's root and /pim applications and its bindings into a WebSiteModel, and adds or
 * removes https port bindings. Reads go through a ServerManager from Microsoft.Web.Administration,
 * while writes go through IISCfg, created with a LoggingHelper for its logging. For each https
 * binding that holds a certificate, the binding's hash becomes a lowercase hex thumbprint, which
 * is then looked up through the CertificateHelper passed in. The two static converters turn
 * thumbprints between hex strings and byte arrays in both directions.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using Microsoft.Web.Administration;
using ProxyHelperManaged;
using System.Security.Cryptography.X509Certificates;

namespace ProxyServerConfigUtil
{
    public class IISConfigHelper
    {
        private IISCfg _iisCfg;
        private ServerManager _server;
        public IISConfigHelper()
        {
            _server = new ServerManager();
            _iisCfg = IISCfg.CreateInstance(new LoggingHelper(), null);
        }

        /// <summary>
        /// Returns null when no site has this exact name. Otherwise the model always has a bindings
        /// list, but SiteApplicationRoot or SiteApplicationPIM stay null when the "/" or "/pim"
        /// application is absent.
        /// </summary>
        public WebSiteModel ReadWebSiteInfo(string _webSiteName, CertificateHelper _certHelper)
        {
            WebSiteModel returnModel = null;

            // string.Equals is ordinal and case-sensitive here, so a site named "default" does not
            // match "Default".
            var _webSites = _server.Sites.Where(p => p.Name.Equals(_webSiteName)).FirstOrDefault();
            if (_webSites != null)
            {
                var siteInfo = _webSites;
                returnModel = new WebSiteModel();
                returnModel.SiteName = siteInfo.Name;
                returnModel.SiteId = siteInfo.Id;
                //
                // Read Pim Root
                //
                var _webApplication = siteInfo.Applications.Where(p => p.Path.Equals("/")).FirstOrDefault();
                if (_webApplication != null)
                {
                    var siteApplicationRoot = _webApplication;
                    WebApplicationModel rootWebApplication = new WebApplicationModel();
                    rootWebApplication.Path = siteApplicationRoot.Path;
                    // Only the first virtual directory's physical path is recorded, for this
                    // application and for /pim below.
                    rootWebApplication.PhysicalPath = siteApplicationRoot.VirtualDirectories[0].PhysicalPath;
                    rootWebApplication.ApplicationPoolName = siteApplicationRoot.ApplicationPoolName;
                    rootWebApplication.EnabledProtocols = siteApplicationRoot.EnabledProtocols;
                    returnModel.SiteApplicationRoot = rootWebApplication;
                }
                //
                // Read Pim Application
                //
                _webApplication = siteInfo.Applications.Where(p => p.Path.Equals("/pim")).FirstOrDefault();
                if (_webApplication != null)
                {
                    var siteApplicationPIM = _webApplication;
                    WebApplicationModel pimWebApplication = new WebApplicationModel();
                    pimWebApplication.Path = siteApplicationPIM.Path;
                    pimWebApplication.PhysicalPath = siteApplicationPIM.VirtualDirectories[0].PhysicalPath;
                    pimWebApplication.ApplicationPoolName = siteApplicationPIM.ApplicationPoolName;
                    pimWebApplication.EnabledProtocols = siteApplicationPIM.EnabledProtocols;
                    returnModel.SiteApplicationPIM = pimWebApplication;
                }

                //
                // Read Pim Bindings
                //
                var siteBindings = siteInfo.Bindings;
                List<WebSiteBindingModel> lstBinding = new List<WebSiteBindingModel>();
                foreach (var bindedPort in siteBindings)
                {
                    WebSiteBindingModel bindInfo = new WebSiteBindingModel();
                    bindInfo.BindingInformation = bindedPort.BindingInformation;
                    bindInfo.Port = bindedPort.EndPoint.Port;
                    bindInfo.Host = bindedPort.Host;
                    bindInfo.Protocol = bindedPort.Protocol;
                    // The match is case-sensitive. Only bindings whose protocol is exactly "https"
                    // and that hold a certificate get certificate fields; the others keep them null.
                    if (bindedPort.Protocol.Equals("https") && bindedPort.CertificateHash != null)
                    {
                        // The lowercase hex thumbprint built here is also the key used for the
                        // certificate lookup two lines down.
                        bindInfo.CertificateThumbPrint = ByteArrayToThumbprintString(bindedPort.CertificateHash);
                        bindInfo.CertificateStoreName = bindedPort.CertificateStoreName;
                        bindInfo.certInfo = _certHelper.GetCertificateInfo(bindInfo.CertificateThumbPrint);
                    }
                    lstBinding.Add(bindInfo);
                }

                returnModel.SiteBindings = lstBinding;
            }
            return returnModel;
        }
        /// <summary>
        /// Writes each byte as two lowercase hex digits, e.g. {0x0A, 0xFF} gives "0aff", so the
        /// string is twice the array length.
        /// </summary>
        public static string ByteArrayToThumbprintString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
            {
                hex.AppendFormat("{0:x2}", b);
            }
            return hex.ToString();
        }
        public static byte[] ThumbprintStringToByteArray(string Thumbprint)
        {
            byte[] returnThumbprint;
            // Expects two hex digits per byte. NumberStyles.HexNumber accepts either case, e.g.
            // "0AfF" gives {0x0A, 0xFF}, so this reverses ByteArrayToThumbprintString.
            returnThumbprint = new byte[Thumbprint.Length / 2];
            for (int i = 0; i < Thumbprint.Length; i += 2)
            {
                returnThumbprint[i / 2] = byte.Parse(Thumbprint.Substring(i, 2), System.Globalization.NumberStyles.HexNumber);
            }
            return returnThumbprint;
        }
        public void AddWebSiteBinding(string _webSiteName, string _port, string thumbprint)
        {
            // Always binds the https protocol, and the port string goes through int.Parse. A null
            // thumbprint is passed on as a null certificate hash rather than converted.
            _iisCfg.AddWebSitePortBinding(_webSiteName, "https", int.Parse(_port), thumbprint == null ? null : ThumbprintStringToByteArray(thumbprint));
        }
        public void RemoveWebSiteBinding(string _webSiteName, string _port)
        {
            // Removes only the https binding on the given port; other protocols on that port are
            // not addressed.
            _iisCfg.RemoveWebSitePortBinding(_webSiteName, "https", int.Parse(_port));
        }
        public void AlterWebSiteBinding(string _webSiteName, string _port, string certThumbprint)
        {
            // With a null thumbprint nothing changes; otherwise it makes the same
            // AddWebSitePortBinding call as AddWebSiteBinding.
            if(certThumbprint != null)
            {
                _iisCfg.AddWebSitePortBinding(_webSiteName, "https", int.Parse(_port), ThumbprintStringToByteArray(certThumbprint));
            }
        }
    }
}
