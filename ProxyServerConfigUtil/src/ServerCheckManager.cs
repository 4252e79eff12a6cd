/*
 * Finds where an installed product keeps its database and web site by reading the local machine
 * registry, then reads and updates that database and the IIS site. Callers first set the SQL
 * authentication fields, then call InitializeDatabaseHelper, and only then use the database
 * methods; each database method throws if that step was skipped. The IIS methods build a new
 * IISConfigHelper on each call, so they need no setup. Parsing and conversion happen in
 * DatabaseHelper and IISConfigHelper, not here.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using ProxyDbHelper;
using PrxCertificateLib;
namespace ProxyServerConfigUtil
{
    public enum SqlAuthenticationType
    {
        Windows = 0,
        Sql = 1
    }
    public class ServerCheckManager
    {
        private DatabaseHelper _dbHelper;
        /// <summary>
        /// Read only when InitializeDatabaseHelper runs, so changing this or the credentials
        /// afterwards has no effect until it is called again.
        /// </summary>
        public SqlAuthenticationType SqlAuthenticationType;
        public string SQLUsername ;
        public string SQLPassword;
        public ServerCheckManager()
        {
            SqlAuthenticationType = SqlAuthenticationType.Windows;
            SQLUsername = string.Empty;
            SQLPassword = string.Empty;
        }
        /// <summary>
        /// The ref parameters keep the caller's values for anything not found, so the result also
        /// depends on what was passed in; siteName is never set for the gateway product.
        /// </summary>
        public bool DiscoverInstalledSoftware(string productName, ref string sqlInstance, ref string sqlDatabase, ref string siteName, ref string sitePort)
        {
            // For the gateway product, the database values are in a Settings subkey and the port
            // is under SSLPort. Other products keep everything in the product key itself.
            if (productName.Equals("Proxy Gateway", StringComparison.CurrentCultureIgnoreCase))
            {
                RegistryKey gwsProduct = Registry.LocalMachine.OpenSubKey(@"Software\Proxy Networks, Inc.\Proxy v10\" + productName);
                RegistryKey gwsConfig = Registry.LocalMachine.OpenSubKey(@"Software\Proxy Networks, Inc.\Proxy v10\" + productName + @"\Settings");
                // Both keys must open; otherwise no value is read and every ref parameter keeps
                // its incoming value.
                if (gwsProduct != null && gwsConfig != null)
                {
                    var val = gwsConfig.GetValue("DatabaseServer");
                    // A missing value becomes null; a present one is normalized by
                    // SqlConnectionParameters.
                    sqlInstance = val == null ? null : SqlConnectionParameters.NormalizeSqlServerAndInstanceName(val.ToString());
                    val = gwsConfig.GetValue("DatabaseName");
                    sqlDatabase = val == null ? null : val.ToString();
                    val = gwsProduct.GetValue("SSLPort");
                    sitePort = val == null ? null : val.ToString(); 
                    gwsConfig.Close();
                    gwsProduct.Close();
                }
            }
            else
            {
                RegistryKey serverProduct = Registry.LocalMachine.OpenSubKey(@"Software\Proxy Networks, Inc.\Proxy v10\" + productName);
                if(serverProduct != null)
                {
                    var val = serverProduct.GetValue("SQLInstance");
                    sqlInstance = val == null ? null : SqlConnectionParameters.NormalizeSqlServerAndInstanceName(val.ToString());
                    val = serverProduct.GetValue("SQLDatabase");
                    sqlDatabase = val == null ? null : val.ToString();
                    val = serverProduct.GetValue("SecureSiteName");
                    siteName = val == null ? null : val.ToString();
                    val = serverProduct.GetValue("SecureSitePort");
                    sitePort = val == null ? null : val.ToString();
                    serverProduct.Close();
                }
            }
            bool returnResult = true;
            // Only the SQL instance and database decide the result: both must be non-null and
            // non-empty, and a missing site name or port still returns true.
            if(sqlInstance == null || sqlDatabase == null || sqlInstance.Length == 0 || sqlDatabase.Length == 0)
            {
                returnResult = false;
            }
            return returnResult;
        }
        public string GetServiceAccountName(string serviceName)
        {
            string serviceAccount = null;
            // Reads the service's ObjectName registry value, the account it runs under; returns
            // null if the key or the value is absent.
            RegistryKey serviceKey = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\" + serviceName);
            if (serviceKey != null)
            {
                var val = serviceKey.GetValue("ObjectName");
                serviceAccount = val == null ? null : val.ToString();
            }
            return serviceAccount; 
        }
        public void InitializeDatabaseHelper(string sqlInstance, string sqlDatabase)
        {
            // Maps the enum to "0" for Windows and "1" for SQL authentication; the username and
            // password are passed either way.
            _dbHelper = new DatabaseHelper(sqlInstance, sqlDatabase, SqlAuthenticationType == SqlAuthenticationType.Windows ? "0" : "1", SQLUsername, SQLPassword);
        }
        public List<PrxComponent> LoadComponentsFromDatabase()
        {
            // Every database method throws this same generic Exception until
            // InitializeDatabaseHelper has been called.
            if (_dbHelper == null)
            {
                throw new Exception("Database parameters must be initialized before this call.");
            }
            return _dbHelper.ReadComponents();
        }
        public PIMSettingsModel LoadPIMSettingsFromDatabase()
        {
            if (_dbHelper == null)
            {
                throw new Exception("Database parameters must be initialized before this call.");
            }
            return _dbHelper.ReadPIMSettingUrls();
        }
        public WebSiteModel LoadIISConfiguration(string webSiteName)
        {
            // Returns null when the site is missing, and any exception from the read is rethrown
            // unchanged.
            IISConfigHelper _iisHelper = new IISConfigHelper();
            CertificateHelper _certHelper = new CertificateHelper();
            WebSiteModel iisSite = null;
            try
            {
                iisSite = _iisHelper.ReadWebSiteInfo(webSiteName, _certHelper);
            }
            catch (Exception)
            {
                throw;
            }
            return iisSite;
        }
        public PrxCertificateLib.CertificateInfo LoadGatewayCertificate(string fqdn)
        {
            if (_dbHelper == null)
            {
                throw new Exception("Database parameters must be initialized before this call.");
            }
            return _dbHelper.ReadGatewayCertificate(fqdn);
        }
        public ushort LoadGatewayPort(string protocol)
        {
            if (_dbHelper == null)
            {
                throw new Exception("Database parameters must be initialized before this call.");
            }
            GatewayProtocol httpGws = _dbHelper.ReadGatewayProtocol(protocol);
            // Returns the port only when the protocol is enabled, e.g. enabled on 8443 returns
            // 8443, but disabled on 8443 returns 0.
            if (httpGws != null && httpGws.Enabled)
            {
                return httpGws.Port;
            }
            return 0;
        }
        public void UpdatePrxComponent(string component, Guid wksID, string machinename)
        {
            if (_dbHelper == null)
            {
                throw new Exception("Database parameters must be initialized before this call.");
            }
            _dbHelper.UpdatePrxComponent(component, wksID, machinename);
        }
        public void UpdatePIMSetting(string name, string value)
        {
            if (_dbHelper == null)
            {
                throw new Exception("Database parameters must be initialized before this call.");
            }
            _dbHelper.UpdatePIMSetting(name, value);
        }
        public void AddWebSiteBinding(string websiteName, string port, string thumbprint)
        {
            IISConfigHelper _iisHelper = new IISConfigHelper();
            _iisHelper.AddWebSiteBinding(websiteName, port, thumbprint);
        }
        public void RemoveWebSiteBinding(string websiteName, string port)
        {
            IISConfigHelper _iisHelper = new IISConfigHelper();
            _iisHelper.RemoveWebSiteBinding(websiteName, port);
        }
        public void AlterWebSiteBinding(string websiteName, string port, CertificateInfo cert)
        {
            IISConfigHelper _iisHelper = new IISConfigHelper();
            // cert must not be null, since its Thumbprint is read here; a null Thumbprint leaves
            // the binding unchanged.
            _iisHelper.AlterWebSiteBinding(websiteName, port, cert.Thumbprint);
        }
        public void UpdateGwsPortBinding(string protocol, string port)
        {
            if (_dbHelper == null)
            {
                throw new Exception("Database parameters must be initialized before this call.");
            }
            _dbHelper.UpdateGwsPortBinding(protocol, port);
        }
        public void UpdateGwsCertficiateSelection(CertificateInfo cert)
        {
            if (_dbHelper == null)
            {
                throw new Exception("Database parameters must be initialized before this call.");
            }
            _dbHelper.UpdateGwsCertficiateSelection(cert);
        }
    }
}
