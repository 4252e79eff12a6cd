/*
 * Carries out installer custom-action work for several products. That work covers choosing or
 * creating the shared SSL certificate, binding it to IIS sites and the farm database, validating
 * the farm database and its schema compatibility, recording or removing this machine's component
 * row, and writing default site URLs. Every method goes through the IMsi given to the constructor
 * for logging, dialogs and installer properties, and properties are the main way results reach the
 * installer. The certificate thumbprint is the state shared between steps.
 * CreateOrRegisterCommonCertificate stores it as bytes in the common configuration, and
 * UpdateWebSiteToHttps, SetGatewaySSLCertificatePermissions and SetGatewaySSLCertificate read it
 * back, so it must run first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Principal;
using System.Text;
using PrxCertificateLib;
using ProxyDbHelper;
using ProxyInterface;

namespace ProxyHelperManaged
{
    /// <summary>
    /// Methods split by how they handle errors. Some catch, log and show a dialog, then return so
    /// the install goes on. Others rethrow after the dialog, or let IISCfg exceptions pass straight
    /// out, and the calling action sees that as failure. Check which group a method is in before
    /// changing its catch block, because moving it to the other group changes whether setup
    /// continues.
    /// </summary>
    public class CommonHelper
    {
        /// <summary>
        /// Product names are compared with == against the CURRENTPRODUCT property or a
        /// CurrentProduct argument, so matching is exact and case-sensitive. These are mutable
        /// static fields rather than constants, so assigning one changes the comparisons in every
        /// method that uses it.
        /// </summary>
        public static string PRODUCT_HOST = "Host";
        public static string PRODUCT_MASTER = "Master";
        public static string PRODUCT_GATEWAY = "Gateway";
        public static string PRODUCT_SDK = "SDK";
        public static string PRODUCT_SDKRUNTIME = "SDKRuntime";
        public static string PRODUCT_WEBCONSOLE = "Web Console";
        public static string PRODUCT_PIM = "PIM";
        public static string PRODUCT_ADMINTOOLS = "Admin Tools";
        public static string PRODUCT_DEPLOYMENTTOOL = "Deployment Tool";

        public static string REG_NAM_CERTIFICATE_HASH = "CertificateHash";
        public static string REG_NAM_SQLINSTANCE = "SQLInstance";
        public static string REG_NAM_SQLDATABASE = "SQLDatabase";
        public static string REG_NAM_PROGRAMDIR = "ProgramDir";
        public static string REG_NAM_SECURESITE_NAME = "SecureSiteName";
        public static string REG_NAM_SECURESITE_PORT = "SecureSitePort";
        public static string REG_NAM_SECURESITE_APPPOOL = "SecureSiteAppPool";

        /// <summary>
        /// Paths relative to HKEY_LOCAL_MACHINE. FindExistingWebConsoleWebSite joins the versioned
        /// key and a product subkey name below with a backslash. FindExistingIdentityManagerWebSite
        /// instead opens the versioned key and then the subkey as a child.
        /// </summary>
        public static string REGKEY_SOFTWARE_PROXYV10_HKLM = @"Software\Proxy Networks, Inc.\Proxy v10";
        public static string REGKEY_SOFTWARE_PROXYCOMMON_HKLM = @"Software\Proxy Networks, Inc.\Proxy";

        public static string PROXYV10_WC_REG_PATH = @"Proxy Web";
        public static string PROXYV10_PIM_REG_PATH = @"Proxy Identity Manager";
        public static string PROXYV10_GWS_REG_PATH = @"Proxy Gateway";
        public static string PROXYV10_BUNDLE_REG_PATH = @"Proxy Bundle";
        public static string PROXYV10_COMMON_REG_PATH = @"Proxy Common";

        /// <summary>
        /// Installer session used for every log line, dialog and property read or write. The
        /// constructor does not check it for null, so a null session fails with
        /// NullReferenceException at the first msi call.
        /// </summary>
        private IMsi msi;
        private InstallUtil util;

        public CommonHelper(IMsi Msi)
        {
            util = new InstallUtil();
            msi = Msi;
        }

        /// <summary>
        /// Picks a thumbprint in priority order: the explicit argument, then the hash already
        /// stored in the common configuration, then the newest exact-FQDN match in the store.
        /// Whichever source wins must still exist in the local machine store; otherwise a new
        /// self-signed certificate is generated. The final thumbprint is always written back to the
        /// common configuration. Any exception shows an abort dialog and is rethrown.
        /// </summary>
        public void CreateOrRegisterCommonCertificate(string SelfSignedFQDN, string SelfSignedFriendlyName, string CertificateHashString = "", bool AddToTrustedRoots = false)
        {
            try
            {
                // An empty string means "no thumbprint chosen yet", and each later stage runs only
                // while it is still empty.
                String certificateHashString = "";
                // Opened with false here, where the hash is written. The read-only callers below
                // pass true, and SaveSecureSiteParams likewise passes false to a configuration it
                // writes.
                CommonProductConfiguration commonCfg = new CommonProductConfiguration(false);
                CertificateUtils cUtils = new CertificateUtils();

                // If a hash was passed in from the command line, use that.
                if (CertificateHashString != "")
                {
                    msi.Log("Using command line certificate hash {0}", CertificateHashString);
                    certificateHashString = CertificateHashString;
                }

                // If there is a certificate hash already stored, look it up and check if it is still valid and in date
                if (certificateHashString == "")
                {
                    // A null stored hash converts to an empty string, and any exception from
                    // reading it is swallowed. In both cases the store search below runs next.
                    try
                    {
                        certificateHashString = ByteArrayToThumbPrintString(commonCfg.CertificateHash);
                        msi.Log("Found certificate in common configuration: {0}", certificateHashString);
                    }
                    catch (Exception)
                    {
                        //.... no existing certificate
                    }
                }

                // Look for a corresponding SSL certificate in the store
                if (certificateHashString == "")
                {
                    // Only certificates whose MatchingFQDN flag is set are considered. Partial
                    // matches returned by the search are ignored, so the self-signed path runs
                    // when none match exactly.
                    List<CertificateInfo> certs = cUtils.FindMatchingCertificates(SelfSignedFQDN);
                    if (certs != null && certs.Count > 0)
                    {
                        List<CertificateInfo> exactMatchingCerts = certs.FindAll(cert => cert.MatchingFQDN);
                        if (exactMatchingCerts.Count > 0)
                        {
                            // Comparing b to a sorts by expiration date in descending order. A
                            // certificate expiring next year comes before one expiring next month,
                            // so index 0 is the longest-lived match.
                            exactMatchingCerts.Sort((a, b) => b.ExpirationDate.CompareTo(a.ExpirationDate));
                            foreach (CertificateInfo cert in exactMatchingCerts)
                            {
                                msi.Log("exact match: {0} {1} {2}", cert.CommonName, cert.FriendlyName, cert.ExpirationDate);
                            }

                            // Have an exact match certificate - also there it is most likely that there is a private key
                            certificateHashString = exactMatchingCerts[0].Thumbprint;
                            msi.Log("Found best exact matching certificate: {0}", certificateHashString);
                        }
                    }
                }

                // This existence check applies to all three sources, including a hash from the
                // command line. A thumbprint not found in the local machine store is dropped, and
                // that forces generation below.
                if (certificateHashString != "")
                {
                    var certInfo = cUtils.GetCertificateInfo(certificateHashString);
                    if (certInfo == null)
                    {
                        msi.Log("The certificate with thumbprint {0} does not exist in the local machine certificate store. A new one will be generated.", certificateHashString);
                        certificateHashString = "";
                    }
                }

                // Create a self-signed cert
                if (certificateHashString == "")
                {
                    msi.Log("Generating certificate for {0}", SelfSignedFQDN);
                    // The FQDN is escaped by HelperUtils.EscapeRDNValue before being placed after
                    // CN=, then encoded as an X.500 name string. The same FQDN is also passed
                    // unescaped in the list argument.
                    string escapedFQDN = string.Format("CN={0}", HelperUtils.EscapeRDNValue(SelfSignedFQDN));
                    CERTENROLLLib.CX500DistinguishedName subjectName = new CERTENROLLLib.CX500DistinguishedName();
                    subjectName.Encode(escapedFQDN,
                        CERTENROLLLib.X500NameFlags.XCN_CERT_X500_NAME_STR);

                    // CreateSelfSignedCertificate returns the new certificate's thumbprint. That
                    // thumbprint replaces the empty string and is saved in the next step, so the
                    // certificate is not created without also being recorded.
                    certificateHashString = cUtils.CreateSelfSignedCertificate(subjectName, new List<string> { SelfSignedFQDN },
                        SelfSignedFriendlyName,
                        AddToTrustedRoots,
                        CertificateUtils.ProviderType.MS_ENHANCED_PROV, 2048, 365);
                }

                msi.Log("Saving certificate hash {0}", certificateHashString);
                // The hash is saved even when it was read from configuration unchanged, which
                // rewrites the same bytes. A thumbprint of "0aff" is stored as the two bytes 0x0A
                // and 0xFF.
                commonCfg.CertificateHash = ThumbprintStringToByteArray(certificateHashString);
            }
            catch (Exception e)
            {
                // Newlines in the exception message are replaced with spaces before display. The
                // exception is then rethrown so the installer aborts, as the dialog text says.
                msi.ShowErrorDialog(MessageBoxFlags.MB_OK, "Certificate processing error:\r\n\r\n{0}\r\nThe installation will abort.", e.Message.Replace('\n', ' '));
                throw e;
            }
        }

        /// <summary>
        /// Binds the stored certificate hash to the named site on the listed ports. Ports arrive as
        /// a comma-separated string: "443,8443" parses to [443, 8443], and spaces around numbers
        /// are accepted by long.Parse. A trailing comma, as in "443,", yields an empty entry, and
        /// that throws FormatException into the catch below.
        /// </summary>
        public void UpdateWebSiteToHttps(string WebSiteName, string Ports, string IISVersion)
        {
            try
            {
                msi.Log("Creating IIS configuration object {0}", IISVersion);
                IISCfg iisConfig = IISCfg.CreateInstance(msi, IISVersion);

                msi.Log("Opening common configuration");

                CommonProductConfiguration commonCfg = new CommonProductConfiguration(true);
                var certificateHash = commonCfg.CertificateHash;

                List<long> ports = new List<long>();
                foreach (string s in Ports.Split(','))
                {
                    ports.Add(long.Parse(s));
                }

                iisConfig.ConfigureWebSiteAsSSL(WebSiteName, certificateHash, ports);
            }
            catch (Exception e)
            {
                msi.Log(e);
                // OK returns normally and the install continues with the site left unconfigured.
                // Any other answer rethrows, which aborts the action.
                if (msi.ShowErrorDialog(MessageBoxFlags.MB_OKCANCEL, "Error while configuring the {0} website. Click OK to continue, or CANCEL to abort the installation", WebSiteName) == (uint)MessageResult.IDOK)
                {
                    return;
                }

                throw e;
            }
        }

        /// <summary>
        /// Grants the account read access to the private key of the certificate whose hash is
        /// stored in the common configuration. When no hash is stored, it only logs. When the hash
        /// names a certificate no longer in the store, it throws into the catch. Every error ends
        /// in a diagnostic, a dialog and a log entry without rethrowing, so the install continues.
        /// </summary>
        public void SetGatewaySSLCertificatePermissions(string GatewayServiceUserAccount)
        {
            try
            {
                msi.Log("Getting common config");

                CommonProductConfiguration commonCfg = new CommonProductConfiguration(true);
                CertificateUtils cUtils = new CertificateUtils();

                if (commonCfg.CertificateHash != null)
                {
                    msi.Log("Getting certificate info");
                    var certificateHashString = ByteArrayToThumbPrintString(commonCfg.CertificateHash);
                    var certInfo = cUtils.GetCertificateInfo(certificateHashString);
                    if (certInfo != null)
                    {
                        cUtils.SetPrivateKeyAccessRightReadForTheUser(certificateHashString, GatewayServiceUserAccount);
                    }
                    else if (certInfo == null)
                    {
                        // Thrown only so that the shared catch below reports the missing
                        // certificate the same way as any other failure.
                        throw new Exception(String.Format("The certificate with thumbprint {0} does not exist in the local machine certificate store. The SSL protocol will not be setup correctly.", certificateHashString));
                    }
                }
                else
                {
                    msi.Log("No common certificate hash defined");
                }
            }
            catch (Exception e)
            {
                msi.ReportDiagnostic("Exception", "{0}", e.ToString());
                msi.ShowErrorDialog(
                    MessageBoxFlags.MB_OK,
                    String.Format("Error while attempting to set permissions on the Gateway SSL certificate: {0}", e.Message));
                msi.Log(e);
            }
        }

        /// <summary>
        /// Copies the stored certificate's raw data, encoding type, common name, hash and validity
        /// dates into the farm database through FarmDbInfo.SetGatewayCertificate. A missing hash
        /// and a missing certificate are handled as in SetGatewaySSLCertificatePermissions, and
        /// errors are reported but not rethrown.
        /// </summary>
        public void SetGatewaySSLCertificate(PrxDbConnectionInfo DbConnectionInfo)
        {
            try
            {
                msi.Log("Getting common config");

                CommonProductConfiguration commonCfg = new CommonProductConfiguration(true);
                CertificateUtils cUtils = new CertificateUtils();

                byte[] certificateHash = commonCfg.CertificateHash;
                if (certificateHash != null)
                {
                    msi.Log("Getting certificate info");
                    var certificateHashString = ByteArrayToThumbPrintString(commonCfg.CertificateHash);
                    var certInfo = cUtils.GetCertificateInfo(certificateHashString);
                    if (certInfo != null)
                    {
                        var db = new FarmDbInfo(DbConnectionInfo);
                        // The hash passed here is the stored byte array itself. Only the lookup
                        // goes through the hex string.
                        db.SetGatewayCertificate(certInfo.RawData, (int)certInfo.EncodingType, certInfo.CommonName, certificateHash,
                            certInfo.NotBefore, certInfo.ExpirationDate); 
                    }
                    else if (certInfo == null)
                    {
                        throw new Exception(String.Format("The certificate with thumbprint {0} does not exist in the local machine certificate store. The SSL protocol will not be setup correctly.", certificateHashString));
                    }
                }
                else
                {
                    msi.Log("No common certificate hash defined");
                }
            }
            catch (Exception e)
            {
                msi.ReportDiagnostic("Exception", "{0}", e.ToString());
                msi.ShowErrorDialog(
                    MessageBoxFlags.MB_OK,
                    String.Format("Error while attempting to set the Gateway SSL certificate: {0}", e.Message));
                msi.Log(e);
            }
        }

        /// <summary>
        /// Sets the gateway's SSL protocol row in the farm database. A Port of 0 leaves the stored
        /// port unchanged, while the enable flag is always applied. Errors are reported and logged,
        /// not rethrown.
        /// </summary>
        public void ConfigureGatewaySSLProtocol(long Port, bool Enable, PrxDbConnectionInfo DbConnectionInfo)
        {
            FarmDbInfo db = null;
            try
            {
                msi.Log("ConfigureGatewaySSLProtocol: {0}", Port);
                db = new FarmDbInfo(DbConnectionInfo);
                if (Port != 0)
                {
                    msi.Log("ConfigureGatewaySSLProtocol: configuring port");
                    db.SetGatewayProtocolPort("SSL", Port);
                }
                msi.Log("ConfigureGatewaySSLProtocol: configuring protocol");
                db.EnableGatewayProtocol("SSL", Enable);
            }
            catch (Exception e)
            {
                msi.ReportDiagnostic("Exception", "{0}", e.ToString());
                msi.ShowErrorDialog(
                    MessageBoxFlags.MB_OK,
                    String.Format("Error while attempting to configure the SSL protocol: {0}", e.Message));
                msi.Log(e);
            }
        }

        /// <summary>
        /// Turns each byte into two lowercase hex digits, so {0x0A, 0xFF} becomes "0aff". Both a
        /// null array and an empty array give "", which the callers treat as "no certificate".
        /// </summary>
        public String ByteArrayToThumbPrintString(byte[] Value)
        {
            if (Value == null) return "";
            StringBuilder sb = new StringBuilder();
            foreach (byte b in Value)
            {
                sb.AppendFormat("{0:x2}", b);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Inverse of ByteArrayToThumbPrintString, taking pairs of characters. "0AFF" and "0aff"
        /// both give {0x0A, 0xFF} because HexNumber accepts either case. With an odd length such as
        /// "abc", the last Substring(2, 2) throws ArgumentOutOfRangeException. A null argument
        /// throws at Length.
        /// </summary>
        public byte[] ThumbprintStringToByteArray(string Thumbprint)
        {
            byte[] b = new byte[Thumbprint.Length / 2];

            for (int i = 0; i < Thumbprint.Length; i += 2)
            {
                b[i / 2] = byte.Parse(Thumbprint.Substring(i, 2), NumberStyles.HexNumber);
            }

            return b;
        }

        /// <summary>
        /// Reports its result only through VALID_DB_NAME: "1" when the name is valid, and an empty
        /// string when it is invalid or any exception occurs.
        /// </summary>
        public void ValidateDatabaseName(string DbName)
        {
            try
            {
                if (Util.ValidateDatabaseName(DbName, false /* do not throw */))
                {
                    msi.SetProperty("VALID_DB_NAME", "1");
                }
                else
                {
                    msi.SetProperty("VALID_DB_NAME", "");
                }
            }
            catch (Exception e)
            {
                msi.Log("Exception: {0}", e.Message);
                msi.SetProperty("VALID_DB_NAME", "");
            }
        }

        /// <summary>
        /// Works in two phases. The first reads SchemaVersion; if that fails, it shows a dialog,
        /// puts the message and HResult into GenericErrorMessage, and returns without setting
        /// PROXY_FARM_DB_VALID. The second checks that the version is non-empty and that no other
        /// machine already has this component type. PROXY_FARM_DB_VALID finally receives the
        /// version string, and that string is cleared when another instance is found.
        /// </summary>
        public void ValidateFarmDatabase(PrxDbConnectionInfo DbConnectionInfo, string ComponentType)
        {
            String SchemaVersion = "";

            FarmDbInfo farmDb = null;
            try
            {
                farmDb = new FarmDbInfo(DbConnectionInfo);
                SchemaVersion = farmDb.GetConfigItem("SchemaVersion");
            }
            catch (Exception e)
            {
                msi.ReportDiagnostic("Exception", "{0}", e.ToString());
                msi.ShowErrorDialog(
                    MessageBoxFlags.MB_OK,
                    String.Format("Error while attempting to validate the Gateway database: {0}", e.Message));
                msi.Log("Failed to retrieve farm database version: {0}", e.Message);
                msi.SetProperty("GenericErrorMessage", String.Format("Database validation error: {0} ({1})", e.Message, e.HResult));

                return;
            }
            

            try
            {
                if (SchemaVersion == "")
                {
                    msi.SetProperty("GenericErrorMessage", msi.GetProperty("PROXY_EMSG_INVALID_DATABASE", false));
                }
                else if (IsComponentInstanceAlreadyInstalled(farmDb, ComponentType))
                {
                    msi.SetProperty("GenericErrorMessage", msi.GetProperty("PROXY_EMSG_FOUND_ANOTHER_INSTANCE", true));
                    // Clearing the version makes PROXY_FARM_DB_VALID empty below, so this one
                    // property carries both the schema version and the validity result.
                    SchemaVersion = "";
                }
            }
            catch (Exception e)
            {
                msi.ReportDiagnostic("Exception", "{0}", e.ToString());
                msi.SetProperty("GenericErrorMessage", String.Format("{0} (encountered error : {1})", msi.GetProperty("PROXY_EMSG_INVALID_DATABASE", false), e.Message));
            }

            msi.Log("Farm database version: {0}", SchemaVersion);
            msi.SetProperty("PROXY_FARM_DB_VALID", SchemaVersion);
        }

        /// <summary>
        /// Uninstall variant that never blocks removal unless the user chooses to. If the version
        /// cannot be read, or it reads as empty, the user picks OK to continue or Cancel. Cancel
        /// throws OperationCanceledException to stop the removal. Only a non-empty version sets
        /// PROXY_FARM_DB_VALID.
        /// </summary>
        public void ValidateFarmDatabaseOnUninstall(PrxDbConnectionInfo DbConnectionInfo)
        {
            String SchemaVersion = "";

            try
            {
                SchemaVersion = (new FarmDbInfo(DbConnectionInfo)).GetConfigItem("SchemaVersion");
            }
            catch (Exception e)
            {
                msi.ReportDiagnostic("Exception", "{0}", e.ToString());
                msi.Log(e);

                if (msi.ShowErrorDialog(
                    MessageBoxFlags.MB_OKCANCEL,
                    String.Format("Error while attempting to validate the Gateway database: {0}\r\n\r\n" +
                        "This can happen if the current user does not have proper rights to the database.\r\n\r\n" +
                        "Click OK to continue removing the software, leaving the product entry in the Gateway database.\r\n\r\n" +
                        "Click Cancel to abort.", e.Message)) == (uint)MessageResult.IDCANCEL)
                {
                    throw new OperationCanceledException();
                }

                // Returning after OK leaves PROXY_FARM_DB_VALID untouched, and removal goes on
                // with the database entry left in place.
                return;
            }

            // check the value of the db message
            string DatabaseValidationMessage = "";
            try
            {
                if (SchemaVersion == "")
                {
                    DatabaseValidationMessage = msi.GetProperty("PROXY_EMSG_INVALID_DATABASE", false);
                }
            }
            catch (Exception e)
            {
                msi.Log(e);
                DatabaseValidationMessage = msi.GetProperty("PROXY_EMSG_INVALID_DATABASE", false);
            }

            // A non-empty message means the version was empty. The dialog offers the same
            // continue-or-cancel choice as a read failure.
            if (DatabaseValidationMessage != "")
            {
                msi.ReportDiagnostic("{0}", DatabaseValidationMessage);
                msi.Log(DatabaseValidationMessage);
                if (msi.ShowErrorDialog(
                    MessageBoxFlags.MB_OKCANCEL,
                    String.Format("{0}\r\n\r\nClick OK to continue removing the software. This will leave the product entry in the database.\r\n\r\nClick Cancel to abort.", DatabaseValidationMessage)) == (uint)MessageResult.IDCANCEL)
                {
                    throw new OperationCanceledException();
                }
            }
            else
            {
                msi.Log("Farm database version: {0}", SchemaVersion);
                msi.SetProperty("PROXY_FARM_DB_VALID", SchemaVersion);
            }
        }

        /// <summary>
        /// MS_SQL_SMO_VERSION is set only when Util.VerifyValidSqlSMO succeeds. On failure the
        /// property keeps whatever value it had, and the error is only logged.
        /// </summary>
        public void CheckForSqlSmo()
        {
            try
            {
                string version = Util.VerifyValidSqlSMO();
                msi.SetProperty("MS_SQL_SMO_VERSION", version);
            }
            catch (Exception e)
            {
                msi.Log("Failed to determine SQL Server Management Objects version: {0}", e.Message);
            }
        }
        
        /// <summary>
        /// An empty IISVersion means IIS is absent, and the check is skipped. Missing components
        /// are joined with ", ", so ["A", "B"] becomes "A, B" in MISSING_IIS_COMPONENTS. The
        /// property is left untouched when nothing is missing.
        /// </summary>
        public void ValidateWebServerRequirements(string IISVersion)
        {
            if (IISVersion == "")
            {
                msi.Log("IIS not found, skipping IIS component check");
                return;
            }

            try
            {
                msi.Log("Creating IIS configuration object {0}", IISVersion);
                IISCfg iisConfig = IISCfg.CreateInstance(msi, IISVersion);  // if not supportd, throws here
                
                if(iisConfig != null)
                {
                    var MissingComponents = new List<string>();
                    if(!iisConfig.VerifyRequiredComponents(out MissingComponents))
                    {
                        msi.SetProperty("MISSING_IIS_COMPONENTS", string.Join(", ", MissingComponents.ToArray()));
                    }
                }
            }
            catch (Exception e)
            {
                // OK continues without logging the exception. Only the Cancel path logs the
                // message and then rethrows.
                if (msi.ShowErrorDialog(
                    MessageBoxFlags.MB_OKCANCEL,
                    String.Format("Error while verifying installed IIS components. Click OK to continue, or CANCEL to abort the installation")) == (uint)MessageResult.IDOK)
                {
                    return;
                }

                msi.Log("{0}", e.Message);
                throw e;
            }
        }

        // Checks whether $(CURRENTPRODUCT) is compatible with the database
        // If there is an issue, sets $(CHECK_COMPAT_DB_ERROR to a descriptive error
        public void CheckCompatibleDatabase(PrxDbConnectionInfo DbConnectionInfo)
        {
            // Only Gateway, Web Console and PIM get a nonzero expected version. For any other
            // product installingCompatVersion stays 0, the check is skipped, and
            // CHECK_COMPAT_DB_ERROR is left as it was.
            string CurrentProduct = msi.GetProperty("CURRENTPRODUCT", false);
            int installingCompatVersion = 0;
            var compId = ComponentType.PROXY_COMPONENT_PROXY_GATEWAY;

            if(CurrentProduct == PRODUCT_GATEWAY)
            {
                installingCompatVersion = 1003706;
                compId = ComponentType.PROXY_COMPONENT_PROXY_GATEWAY;
            }
            else if(CurrentProduct == PRODUCT_WEBCONSOLE)
            {
                installingCompatVersion = 1003706;
                compId = ComponentType.PROXY_COMPONENT_FRONTEND_WEB_SITE;
            }
            else if(CurrentProduct == PRODUCT_PIM)
            {
                installingCompatVersion = 1003516;
                compId = ComponentType.PROXY_COMPONENT_PROXY_IDENTITY_MANAGER;
            }

            if(installingCompatVersion != 0)
            {
                try
                {
                    string errorMsg = "";
                    var db = new FarmDbInfo(DbConnectionInfo);
                    // The stored compatible version must equal the expected one exactly. A stored
                    // value one higher than expected produces the "newer version" message, and one
                    // lower produces the "must be upgraded" message.
                    int installedCompatVersion = db.GetComponentCompatibleVersion(compId);

                    if (installedCompatVersion != installingCompatVersion)
                    {
                        if (installedCompatVersion > installingCompatVersion)
                            errorMsg = String.Format("Please install with a newer version of {0}. This version expects database schema version '{1}'. The current database compatibility schema version is '{2}'", CurrentProduct, installingCompatVersion, installedCompatVersion);
                        else
                            errorMsg = String.Format("The database must be upgraded before this software is installed. This version expects database schema version '{1}'. The current database compatibility schema version is '{2}'", CurrentProduct, installingCompatVersion, installedCompatVersion);

                        if(errorMsg != null)
                        {
                            // The mismatch is raised as an exception only so that the catch below
                            // stores its message in CHECK_COMPAT_DB_ERROR. Nothing leaves this
                            // method.
                            throw new Exception(errorMsg);
                        }
                    }
                }
                catch (ProxySqlLoginFailed e)
                {
                    // Login failures get a message about account access and elevation. Every other
                    // error, including the mismatch thrown above, stores its own message.
                    msi.SetProperty("CHECK_COMPAT_DB_ERROR", String.Format("The logged in user does not have access to the database. This usually means a different user account performed the original installation. Try running the installation elevated (e.g. 'Run as administrator') or using a different user account which has access to the database. Error details:\r\n\r\n{0}", e.Message));
                }
                catch(Exception e)
                {
                    msi.SetProperty("CHECK_COMPAT_DB_ERROR", e.Message);
                }
            }
        }

        /////////////////////////////////////////////////////////////////////////////////
        // Attempts to find an already-installed Web Console installation
        // WebSite name and port(s) will be stored in properties PROXY_WC_SITE_NAME and
        // PROXY_WC_SITE_PORT
        public void FindExistingWebConsoleWebSite(string IISVersion)
        {
            try
            {
                // Reads the Web Console subkey under the versioned key.
                // UtilExt.ToCommaDelimitedString flattens the port list into a comma-separated
                // string for PROXY_WC_SITE_PORT. An exception before the first SetProperty leaves
                // both properties unset and is only logged.
                var serverParams = new ServerProductConfiguration(REGKEY_SOFTWARE_PROXYV10_HKLM+ "\\" + PROXYV10_WC_REG_PATH, true);
                var currentWebSiteName = serverParams.SecureSiteName;
                var currentWebSitePorts = UtilExt.ToCommaDelimitedString(serverParams.SecureSitePort);

                msi.SetProperty("PROXY_WC_SITE_NAME", currentWebSiteName);
                msi.SetProperty("PROXY_WC_SITE_PORT", currentWebSitePorts);
            }
            catch(Exception e)
            {
                msi.Log("FindExistingWebConsole wc search failure: {0}", e.Message);
            }
        }

        /// <summary>
        /// Opens both keys with ExecuteKey rights. A missing key makes OpenSubKey return null, so
        /// it is skipped without error. Properties are set only when both values exist. Both values
        /// are cast to string, so a value stored as a number throws InvalidCastException, which is
        /// only logged.
        /// </summary>
        public void FindExistingIdentityManagerWebSite()
        {
            try
            {
                using (var configKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(REGKEY_SOFTWARE_PROXYV10_HKLM, Microsoft.Win32.RegistryKeyPermissionCheck.Default, System.Security.AccessControl.RegistryRights.ExecuteKey))
                {
                    if (configKey != null)
                    {
                        using (var pimKey = configKey.OpenSubKey(PROXYV10_PIM_REG_PATH, Microsoft.Win32.RegistryKeyPermissionCheck.Default, System.Security.AccessControl.RegistryRights.ExecuteKey))
                        {
                            if (pimKey != null)
                            {
                                var siteName = pimKey.GetValue("SecureSiteName");
                                var sitePort = pimKey.GetValue("SecureSitePort");
                                if (siteName != null && sitePort != null)
                                {
                                    msi.SetProperty("PROXY_PIM_SITE_NAME", (string)siteName);
                                    msi.SetProperty("PROXY_PIM_SITE_PORT", (string)sitePort);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                msi.Log("FindExistingIdentityManager search failure: {0}", e.Message);
            }
        }

        /// <summary>
        /// Has no catch, so errors from creating IISCfg or resolving the site pass to the caller.
        /// The site id is looked up by name, its physical path is changed, and then the root
        /// application "/" is moved to the new pool.
        /// </summary>
        public void ConfigureWebSitePathAndRootAppPool(string IISVersion, string WebSiteName, string NewPath, string NewPool)
        {
            IISCfg iisConfig = IISCfg.CreateInstance(msi, IISVersion);  // if not supportd, throws here

            long websiteId = iisConfig.FindWebSiteId(WebSiteName);
            iisConfig.SetWebSitePath(websiteId, NewPath);
            iisConfig.ConfigureWebApplicationAppPool(WebSiteName, "/", NewPool);
        }

        /// <summary>
        /// Resolves the site id from its name and then deletes it. Exceptions, including an
        /// unsupported IIS version, reach the caller.
        /// </summary>
        public void DeleteWebSite(string IISVersion, string WebSiteName)
        {
            IISCfg iisConfig = IISCfg.CreateInstance(msi, IISVersion);  // if not supportd, throws here
            long websiteId = iisConfig.FindWebSiteId(WebSiteName);
            iisConfig.DeleteWebSite(websiteId);
        }

        public bool IsIdentityManagerPresent()
        {
            return true;
        }

        public bool IsWebConsolePresent()
        {
            return true;
        }

        /// <summary>
        /// Both outputs come straight from IISCfg.FindWebSiteWithPhysicalPath, and any exception
        /// passes to the caller.
        /// </summary>
        public void FindExistingWebSiteByPhysicalPath(string IISVersion, string PhysicalPath, out string WebSiteName, out List<long> WebSitePorts)
        {
            IISCfg iisConfig = IISCfg.CreateInstance(msi, IISVersion);  // if not supportd, throws here
            iisConfig.FindWebSiteWithPhysicalPath(PhysicalPath, out WebSiteName, out WebSitePorts);
        }

        /// <summary>
        /// Removes a single binding identified by site name, protocol and port. IISCfg errors are
        /// not caught here.
        /// </summary>
        public void RemoveWebSitePortBinding(string IISVersion, string WebSiteName, string WebSiteProtocol, int WebSitePort)
        {
            IISCfg iisConfig = IISCfg.CreateInstance(msi, IISVersion);  // if not supportd, throws here
            iisConfig.RemoveWebSitePortBinding(WebSiteName, WebSiteProtocol, WebSitePort);
        }

        /// <summary>
        /// Writes default URLs into the farm database, but only into settings that are currently
        /// empty, so values already there are kept. An empty PreferredFQDN falls back to the
        /// machine FQDN. Gateway stores the bare FQDN under its internal and external keys. Web
        /// Console stores an https root, and PIM stores an https root ending in /pim/, both with
        /// the port inserted when it is not 443. Errors are reported and not rethrown.
        /// </summary>
        public void UpdateFQDNEntry(string CurrentProduct, String PreferredFQDN, PrxDbConnectionInfo DbConnectionInfo, List<long> WebSitePorts)
        {
            try
            {
                msi.Log("UpdateFQDNEntry");
                var fqdn = PreferredFQDN;
                if(fqdn=="") fqdn = HelperUtils.GetMachineFQDN();
                msi.Log("UpdateFQDNEntry: fqdn={0}", fqdn);
                long port = 443;    // default value
                // Only the first port is used: [8443, 443] gives 8443. A null list throws
                // NullReferenceException here, which the catch reports.
                if(WebSitePorts.Count> 0) port = WebSitePorts[0];

                FarmDbInfo db = null;
                String IntKey = "";
                String ExtKey = "";
                String URL = "";

                db = new FarmDbInfo(DbConnectionInfo);

                if (CurrentProduct == PRODUCT_GATEWAY)
                {
                    IntKey = "GatewaySpecifierInternal";
                    ExtKey = "GatewaySpecifierExternal";
                    URL = fqdn;
                }
                else if (CurrentProduct == PRODUCT_WEBCONSOLE)
                {
                    IntKey = "WebConsoleRootInternal";
                    ExtKey = "WebConsoleRootExternal";
                    // Port 443 is left out of the URL because it is the HTTPS default. Port 8443
                    // adds ":8443" after the host.
                    if( port != 443 )
                        URL = String.Format("https://{0}:{1}/", fqdn, port);
                    else
                        URL = String.Format("https://{0}/", fqdn);
                }
                else if (CurrentProduct == PRODUCT_PIM)
                {
                    IntKey = "IdentityManagerRoot";
                    ExtKey = "";
                    URL = String.Format("https://{0}/", fqdn );
                    if( port != 443)
                        URL = String.Format("https://{0}:{1}/pim/", fqdn, port );
                    else
                        URL = String.Format("https://{0}/pim/", fqdn );
                }

                // Web Console and PIM URLs live in the PIM settings store. PIM has no external
                // key, so its empty ExtKey skips the second write.
                if(CurrentProduct == PRODUCT_PIM || CurrentProduct == PRODUCT_WEBCONSOLE)
                {
                    var existingKeyValue = db.GetPIMSetting(IntKey);
                    msi.Log("UpdateFQDNEntry: Current int value='{0}' (type={1})", existingKeyValue, existingKeyValue.GetType().ToString());
                    if (existingKeyValue == "" )
                    {
                        msi.Log("UpdateFQDNEntry: Setting int {0}={1}", IntKey, URL);
                        db.SetPIMSetting(IntKey, URL);
                    }

                    if (ExtKey != "")
                    {
                        existingKeyValue = db.GetPIMSetting(ExtKey);
                        msi.Log("UpdateFQDNEntry: Current ext value='{0}' (type={1})", existingKeyValue, existingKeyValue.GetType().ToString());
                        if (existingKeyValue == "" )
                        {
                            msi.Log("UpdateFQDNEntry: Setting {0}={1}", ExtKey, URL);
                            db.SetPIMSetting(ExtKey, URL);
                        }
                    }
                }
                else
                {
                    // The Gateway branch uses the gateway settings store and writes the same bare
                    // FQDN to both the internal and the external key when each is empty.
                    var existingKeyValue = db.GetGatewaySetting(IntKey);
                    msi.Log("UpdateFQDNEntry: Current int value='{0}' (type={1})", existingKeyValue, existingKeyValue.GetType().ToString());
                    if (existingKeyValue == "")
                    {
                        msi.Log("UpdateFQDNEntry: Setting int {0}={1}", IntKey, URL);
                        db.SetGatewaySetting(IntKey, URL);
                    }
                    existingKeyValue = db.GetGatewaySetting(ExtKey);
                    msi.Log("UpdateFQDNEntry: Current ext value='{0}' (type={1})", existingKeyValue, existingKeyValue.GetType().ToString());
                    if (existingKeyValue == "")
                    {
                        msi.Log("UpdateFQDNEntry: Setting {0}={1}", ExtKey, URL);
                        db.SetGatewaySetting(ExtKey, URL);
                    }
                }
            }
            catch (Exception e)
            {
                msi.ReportDiagnostic("Exception", "{0}", e.ToString());
                msi.ShowErrorDialog(
                    MessageBoxFlags.MB_OK,
                    String.Format("Error while attempting to write settings to the Gateway database: {0}", e.Message));
                msi.Log("Failed to write gateway settings: {0}", e.Message);
                msi.Log(e);
            }
        }

        /// <summary>
        /// Passes the access mode and the optional custom URL to FarmDbInfo.SetOnDemandAccessMode.
        /// The URL defaults to empty. Errors are reported and logged but not rethrown.
        /// </summary>
        public void SetOnDemandApplicationAccess(PrxDbConnectionInfo DbConnectionInfo, OnDemandApplicationAccessType OnDemandAccess, string CustomURL="")
        {
            try
            {
                msi.Log("SetOnDemandApplicationAccess: {0} {1}", OnDemandAccess, CustomURL);
                FarmDbInfo db = new FarmDbInfo(DbConnectionInfo);
                db.SetOnDemandAccessMode(OnDemandAccess, CustomURL);
            }
            catch (Exception e)
            {
                msi.ReportDiagnostic("Exception", "{0}", e.ToString());
                msi.ShowErrorDialog(
                    MessageBoxFlags.MB_OK,
                    String.Format("Error while attempting to write settings to the Gateway database: {0}", e.Message));
                msi.Log("Failed to write gateway settings: {0}", e.Message);
                msi.Log(e);
            }
        }

        /// <summary>
        /// Both outputs are assigned before the try so that they have values even when loading
        /// fails. Callers get "" and null in that case and must handle a null port list. If the
        /// failure comes after the name is read, the name is returned while the ports stay null.
        /// </summary>
        public void LoadSecureSiteParams(string SubKey, out string WebSiteName, out List<long> WebSitePorts)
        {
            msi.Log("{0}", SubKey);
            WebSiteName = "";
            WebSitePorts = null;
            try
            {
                var existingSiteConfig = new ServerProductConfiguration(SubKey, true);
                WebSiteName = existingSiteConfig.SecureSiteName;
                WebSitePorts = existingSiteConfig.SecureSitePort;
                msi.Log("{0}", WebSiteName);
            }
            catch (Exception e)
            {
                msi.Log("Failed to load configuration: {0}", e.Message);
            }
        }

        /// <summary>
        /// Opens the configuration with false, as for writing, and assigns name, ports and pool.
        /// Any failure is logged without the exception details and is not rethrown.
        /// </summary>
        public void SaveSecureSiteParams(string SubKey, string WebSiteName, List<long> WebSitePorts, string AppPool)
        {
            try
            {
                var existingSiteConfig = new ServerProductConfiguration(SubKey, false);
                existingSiteConfig.SecureSiteName = WebSiteName;
                existingSiteConfig.SecureSitePort = WebSitePorts;
                existingSiteConfig.SecureSiteAppPool = AppPool;
            }
            catch (Exception)
            {
                msi.Log("Failed to save configuration");
            }
        }

        /// <summary>
        /// Works in two phases, each with a dialog followed by a rethrow, so a failure in either
        /// stops the calling action. First it gets this workstation's id; the true argument lets
        /// one be generated if none exists. Then it writes a component row holding the parsed type,
        /// the current Windows user, local time, the run-as account with null turned into "", the
        /// machine FQDN, the version and that id.
        /// </summary>
        public void SetDbComponentEntry(PrxDbConnectionInfo DbConnectionInfo, String Version, String ComponentType, String ProductName, String account)
        {
            PrxComponent component = null;
            Guid workstationUid;
            try
            {
                msi.Log("Getting workstation id");

                // get our workstation hash
                ProxyWorkstationId workstationId = new ProxyWorkstationId();
                workstationUid = workstationId.GetWorkstationId(true);

                msi.Log("Workstation Guid: {0}", workstationUid.ToString());
            }
            catch (Exception e)
            {
                msi.ShowErrorDialog(
                    MessageBoxFlags.MB_OK,
                    "Error while attempting to read installed component information: {0}",
                    e.Message);
                msi.Log("Failed to read the component table: {0}", e.Message);
                throw e;
            }

            try
            {

                FarmDbInfo db = new FarmDbInfo(DbConnectionInfo);

                // Build up our component info object for the set method
                component = new PrxComponent();
                // ComponentType arrives as text. A non-numeric value throws FormatException here,
                // which the catch reports and rethrows.
                component.ComponentType = int.Parse(ComponentType);
                component.InstalledBy = WindowsIdentity.GetCurrent().Name;
                component.InstalledDate = DateTime.Now;
                component.RunAs = account == null ? "" : account;
                component.ServerName = HelperUtils.GetMachineFQDN();
                component.Version = Version;
                component.WorkstationId = workstationUid;

                db.SetComponentTable(component);
            }
            catch (Exception e)
            {
                msi.ShowErrorDialog(
                    MessageBoxFlags.MB_OK,
                    String.Format("Error while attempting to write to the Gateway database: {0}", e.Message));
                msi.Log("Failed to set the component table: {0}", e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Deletes the row keyed by this workstation's id and the parsed component type. Errors are
        /// shown and logged but not rethrown, so removal continues.
        /// </summary>
        public void RemoveDbComponentEntry(PrxDbConnectionInfo DbConnectionInfo, String ComponentType)
        {
            try
            {
                msi.Log("Getting workstation id");
                // get our workstation hash
                ProxyWorkstationId workstationId = new ProxyWorkstationId();
                Guid workstationUid = workstationId.GetWorkstationId(true /*bool generate if this workstation does not already have an ID (should not happen) */);

                msi.Log("Workstation Guid: {0}", workstationUid.ToString());

                msi.Log("Removing component");

                FarmDbInfo db = new FarmDbInfo(DbConnectionInfo);
                db.DeleteComponent(workstationUid, int.Parse(ComponentType));
            }
            catch (Exception e)
            {
                msi.ShowErrorDialog(
                    MessageBoxFlags.MB_OK,
                    String.Format("Error while attempting to remove installed component information: {0}", e.Message));
                msi.Log("Failed to read the component table: {0}", e.Message);
            }
        }

        /// <summary>
        /// The last argument is true only when CurrentProduct equals PRODUCT_PIM exactly; the
        /// second argument is always false. IISCfg exceptions pass to the caller.
        /// </summary>
        public void CreateOrUpdateAppPool(string CurrentProduct, string AppPoolName, string IISVersion, string Username, string Password)
        {
            msi.Log("Creating IIS configuration object {0}", IISVersion);
            IISCfg iisConfig = IISCfg.CreateInstance(msi, IISVersion);

            iisConfig.CreateOrUpdateAppPool(AppPoolName, false, Username, Password, (bool)(CurrentProduct == PRODUCT_PIM) ); // Start this application pool immediately?
        }

        /// <summary>
        /// Assigns the pool to one application inside the site. Errors are not caught here.
        /// </summary>
        public void ConfigureWebApplicationAppPool(string WebSiteName, string WebApplicationName, string AppPoolName, string IISVersion)
        {
            msi.Log("Creating IIS configuration object {0}", IISVersion);
            IISCfg iisConfig = IISCfg.CreateInstance(msi, IISVersion);

            iisConfig.ConfigureWebApplicationAppPool( WebSiteName, WebApplicationName, AppPoolName );
        }

        /// <summary>
        /// Removes the pool by name. IISCfg exceptions reach the caller.
        /// </summary>
        public void RemoveAppPool(string AppPoolName, string IISVersion)
        {
            msi.Log("Creating IIS configuration object {0}", IISVersion);
            IISCfg iisConfig = IISCfg.CreateInstance(msi, IISVersion);

            iisConfig.RemoveAppPool(AppPoolName); 
        }

        /// <summary>
        /// Fetches the IdentityManagerRoot URL, which UpdateFQDNEntry writes when it is empty.
        /// Database and web errors both propagate to the caller.
        /// </summary>
        public void PingIdentityManager(PrxDbConnectionInfo DbConnectionInfo)
        {
            msi.Log("PingIdentityManager");
            string pimURL = new FarmDbInfo(DbConnectionInfo).GetPIMSetting("IdentityManagerRoot");
            PingWebSite(pimURL);
        }

        /// <summary>
        /// Uses WebConsoleRootInternal from the PIM settings store, the same key UpdateFQDNEntry
        /// fills for Web Console.
        /// </summary>
        public void PingWebConsole(PrxDbConnectionInfo DbConnectionInfo)
        {
            msi.Log("PingWebConsole");
            string wcURL = new FarmDbInfo(DbConnectionInfo).GetPIMSetting("WebConsoleRootInternal");
            PingWebSite(wcURL);
        }

        // throws exception if something goes wrong
        public void CheckGrantUserDbPermissions(PrxDbConnectionInfo DbConnectionInfo, string AccountToGrant, string AccountToGrantPassword)
        {
            // A missing SQL login is rewrapped with a message about domain reachability, keeping
            // the original text as details. Any other exception is logged with its type, and its
            // inner exception when present, then rethrown.
            try
            {
                // this is called from a binary installer pass, we cannot use SMO
                Util.CheckGrantUserDbPermissionsNoSMO(DbConnectionInfo, AccountToGrant, AccountToGrantPassword);
            }
            catch (ProxySqlLoginNotFoundException e)
            {
                throw new Exception(string.Format("The database server does not have access to the user account {0}. The database server is either not joined to a domain,  or is not joined to a domain to which the user account is accessible. Error details:\r\n\r\n{1}", AccountToGrant, e.Message));
            }
            catch (Exception e)
            {
                msi.Log("Exception: {0} {1}", e.Message, e.GetType());
                if (e.InnerException != null)
                {
                    msi.Log("Inner exception: {0} {1}", e.InnerException.Message, e.InnerException.GetType());
                }
                throw e;
            }
        }

        /// <summary>
        /// Failures are logged with their type and inner exception, then replaced by a new
        /// exception that explains the conversion. Only the original message survives, inside the
        /// new text.
        /// </summary>
        public string UserIdentity2SamAccountName(string userIdentity, string userPassword)
        {
            try
            {
                return Util.UserIdentity2SamAccountName(userIdentity, userPassword);
            }
            catch (Exception e)
            {
                msi.Log("Exception: {0} {1}", e.Message, e.GetType());
                if (e.InnerException != null)
                {
                    msi.Log("Inner exception: {0} {1}", e.InnerException.Message, e.InnerException.GetType());
                }

                throw new Exception(string.Format("Failed to convert User Principal Name {0} to SamAccountName (pre Windows 2000 format) e.g. 'domain\\user'. Error details:\r\n\r\n{1}", userIdentity, e.Message));
            }
        }

        // Private stuff

        // Determines if an existing (non-this-machine) installation of this component type
        // exists in the gateway database.
        private bool IsComponentInstanceAlreadyInstalled(FarmDbInfo Db, String ComponentType)
        {
            // Returns true when the table holds a row of this type from another machine. If this
            // workstation has no row, any row counts. If this machine's row is present, more than
            // one row is needed. With rows for A and B and this machine being A, the count of 2
            // gives true; with A alone it gives false. An empty PROXY_WORKSTATION_ID skips the
            // lookup, so components stays null and the result is false.
            List<PrxComponent> components = null;
            PrxComponent thisMachine = null;

            try
            {
                msi.Log("Getting workstation id");

                // get our workstation hash
                String workstationIdString = msi.GetProperty("PROXY_WORKSTATION_ID", false);

                if (workstationIdString != "")
                {
                    // Any "w=" prefix is removed before parsing. A malformed value makes the Guid
                    // constructor throw FormatException, which is logged and rethrown to the
                    // second catch in ValidateFarmDatabase.
                    Guid workstationId = new Guid(workstationIdString.Replace("w=", ""));

                    msi.ReportDiagnostic("Workstation ID", "Workstation Guid: {0}", workstationId.ToString());

                    // Next gather information about the other servers
                    msi.Log("Gathering component information");
                    int compType = int.Parse(ComponentType);
                    components = Db.GetComponentTable(compType);

                    foreach (PrxComponent c in components)
                    {
                        msi.ReportDiagnostic("Workstation ID", "Found component: {0} {1} {2}", 
                            c.WorkstationId.ToString(),
                            c.ServerName, c.Version);

                        // Guid equality compares values, so this matches the row written for this
                        // workstation by SetDbComponentEntry.
                        if (c.WorkstationId == workstationId)
                        {
                            msi.ReportDiagnostic("Workstation ID", "Found THIS component");
                            thisMachine = c;
                        }
                    }
                }
            }

            catch (Exception e)
            {
                msi.ReportDiagnostic("Workstation ID", "Failed to read the component table: {0}", e.Message);

                msi.Log("Failed to read the component table: {0}", e.Message);
                throw e;
            }

            if (components != null && (
                    (thisMachine == null && components.Count > 0) ||
                    (thisMachine != null && components.Count > 1)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Downloads the page and logs its whole body. ReadTimeout is set after OpenRead has
        /// returned, so its 60000 milliseconds bound only the reads of the body. WebClient errors,
        /// such as a failed connection or an HTTP error status, propagate to PingIdentityManager or
        /// PingWebConsole.
        /// </summary>
        private void PingWebSite(string URL)
        {
            WebClient wc = new WebClient();
            msi.Log( "PingWebSite - opening {0}", URL);
            Stream stm = wc.OpenRead(URL);
            if (stm != null)
            {
                stm.ReadTimeout = 60000;
                StreamReader sr = new StreamReader(stm);
                if (sr != null)
                {
                    string s = sr.ReadToEnd();
                    msi.Log("PingWebSite - read: {0}", s);
                }
                else
                    msi.Log("PingWebSite - failed to get reader");
            }
            else
                msi.Log("PingWebSite - failed to open");
            msi.Log("PingWebSite done");
        }
    }
}
