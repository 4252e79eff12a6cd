/*
 * Gathers the installed state of Identity Manager, Web Console and Gateway Server on this machine,
 * checks it for supported combinations and misconfiguration, and turns edits into a list of change
 * requests. Callers run the collect phases in order. Phase 1 reads the registry-backed install
 * data and creates the manager. Phase 2 loads database settings and components, phase 3 reads IIS
 * bindings and the Web Console registry bindings, and phase 4 probes the discovery document. Phase
 * 99 builds the explanation text, while the two validation methods fill unsupportedConfigDetails.
 * A ShallowCopy can then be edited and given RecomputeRecommendedURLs, and ComputeChanges on it,
 * passed the collected original, diffs the two into change requests.
 */
using System;
using System.Collections.Generic;
using System.Security.AccessControl;

using System.Text;
using ProxyDbHelper;
using ProxyHelperManaged;
using Microsoft.Win32;
using System.Net.Http;
using System.Net;
using ProxyServerConfigUtil;
using static Proxy.Log.LogManager;
using PrxCertificateLib;
using BrandInfoManaged;

namespace ServerConfigCheck
{
    /// <summary>
    /// Holds every collected value as a public field so a copy can be edited and compared field by
    /// field; most fields stay null until the phase that fills them has run.
    /// </summary>
    internal class ConfigurationState
    {
        /// <summary>
        /// Set in phase 1 together with the pim* strings below, which are written through ref
        /// arguments in the same call; phase 1 validation reports any of them left null.
        /// </summary>
        public bool bIsPIMInstalled;
        public string pimSQLInstance;
        public string pimSQLDatabase;
        public string pimWebSiteName;
        public string pimWebSitePorts;
        public string applicationPoolPIM;

        public bool bIsWCInstalled;
        public string wcSQLInstance;
        public string wcSQLDatabase;
        public string wcWebSiteName;
        public string wcWebSitePorts;
        public string applicationPoolWC;

        /// <summary>
        /// The gateway's discovery call passes a throwaway site-name slot and fills gwsSSLPort
        /// through the ports slot.
        /// </summary>
        public bool bIsGWSInstalled;
        public string gwsSQLInstance;
        public string gwsSQLDatabase;
        /// <summary>
        /// Kept as text. Phase 2 replaces the registry value with the database port when that port
        /// is nonzero, and phase 99 treats null or "-1" as SSL disabled.
        /// </summary>
        public string gwsSSLPort;
        public string gwsServiceAccount;
        public CertificateInfo gwsCertInfo;

        /// <summary>
        /// Read from the PIM settings in phase 2. RecomputeRecommendedURLs may rewrite them on a
        /// copy, and ComputeChanges queues a settings update for each one that differs from the
        /// original.
        /// </summary>
        public string urlPIM;
        public string urlWCinternal;
        public string urlWCexternal;
        /// <summary>
        /// Only its emptiness matters here: ValidateBinding returns its port and name mismatch
        /// errors only when this is an empty string.
        /// </summary>
        public string trustedDeviceList;
        /// <summary>
        /// Host used to build the recommended URLs; phase 2 chooses it from the stored URLs or the
        /// machine name.
        /// </summary>
        public string fqdn;
        public string pimDiscoveryUrl;
        /// <summary>
        /// Outcome of phase 4. OK means the document was read as JSON; anything else is reported by
        /// phase 99 with its numeric code.
        /// </summary>
        public HttpStatusCode pimDiscovery;

        /// <summary>
        /// HTTPS bindings only, built in phase 3 from the IIS site; null until phase 3 has read a
        /// site.
        /// </summary>
        public List<IISBindings> webBindings;
        public string actualWebSite;
        /// <summary>
        /// Comma-separated HTTPS ports of the site, e.g. "443,8443". This is the port list that
        /// ComputeChanges reconciles IIS, registry and http.sys against.
        /// </summary>
        public string actualWebSitePorts;
        public string[] WebConsoleRegistryBindingList;

        /// <summary>
        /// Certificate chosen for the edited state. ComputeChanges reads its Thumbprint whenever a
        /// binding or the gateway already has a certificate, so it must be set before that call in
        /// those cases.
        /// </summary>
        public CertificateInfo newCertificateSelection;

        /// <summary>
        /// Component rows loaded in phase 2. GetComponentVersion, phase 2 validation and phase 99
        /// all iterate it, so calling them earlier throws on the null list.
        /// </summary>
        List<ProxyDbHelper.PrxComponent> components;
        /// <summary>
        /// Null means the configuration is supported; each validation appends a message block
        /// ending in a blank line.
        /// </summary>
        public string unsupportedConfigDetails;
        public string explainConfigDetails;
        /// <summary>
        /// Queue of pending changes. Phase 99 appends component updates on the collected state, and
        /// ComputeChanges starts a new list seeded from the original's queue.
        /// </summary>
        public List<ChangeRequest> changeRequestList;
        /// <summary>
        /// Created in phase 1 and used by phases 2 and 3, so phase 1 must run first.
        /// </summary>
        public ServerCheckManager manager;

        /// <summary>
        /// Only the install flags and the change list are set here; every other field starts null
        /// or at its default.
        /// </summary>
        public ConfigurationState()
        {
            bIsPIMInstalled = bIsWCInstalled = bIsGWSInstalled = false;
            changeRequestList = new List<ChangeRequest>();
        }

        /// <summary>
        /// MemberwiseClone copies field values, so the copy shares the same lists, certificate
        /// objects and manager with this instance until a field is reassigned. Editing webBindings
        /// in place on the copy would therefore change the original too.
        /// </summary>
        public ConfigurationState ShallowCopy()
        {
            return (ConfigurationState)this.MemberwiseClone();
        }

        /// <summary>
        /// Picks the first non-null instance in the order PIM, Web Console, Gateway. Phase 1
        /// validation rejects differing values when several products are installed, so for a
        /// supported setup the order does not change the result.
        /// </summary>
        public string SQLDatabaseInstance { get => pimSQLInstance != null ? pimSQLInstance : (wcSQLInstance != null) ? wcSQLInstance : gwsSQLInstance; }
        public string SQLDatabaseDatabase { get => pimSQLDatabase != null ? pimSQLDatabase : (wcSQLDatabase != null) ? wcSQLDatabase : gwsSQLDatabase; }

        /// <summary>
        /// Linear search for the first component of the given type; returns the placeholder text
        /// when none matches.
        /// </summary>
        public string GetComponentVersion(int componentType)
        {
            foreach (var component in components)
            {
                if (component.ComponentType == componentType)
                    return component.Version;
            }
            return ("[unknown]");
        }

        /// <summary>
        /// Returns false when phase 1 validation finds the install unsupported;
        /// unsupportedConfigDetails then says why.
        /// </summary>
        public bool CollectPhase1_InstalledSoftware()
        {
            manager = new ServerCheckManager();

            // Receives the gateway's site name, which is never used.
            string dummyws = null;

            // Each call returns whether the product was found and writes its registry data into
            // the ref fields.
            bIsPIMInstalled = manager.DiscoverInstalledSoftware("Proxy Identity Manager",
                ref pimSQLInstance, ref pimSQLDatabase, ref pimWebSiteName, ref pimWebSitePorts);
            bIsWCInstalled = manager.DiscoverInstalledSoftware("Proxy Web",
                ref wcSQLInstance, ref wcSQLDatabase, ref wcWebSiteName, ref wcWebSitePorts);
            bIsGWSInstalled = manager.DiscoverInstalledSoftware("Proxy Gateway",
                ref gwsSQLInstance, ref gwsSQLDatabase, ref dummyws, ref gwsSSLPort);

            // The service account is looked up only when the gateway is present.
            if (bIsGWSInstalled)
            {
                gwsServiceAccount = manager.GetServiceAccountName("ProxyGatewayService");
            }

            return ValidateSupportedConfiguration_phase1();
        }

        /// <summary>
        /// Needs the manager from phase 1. The database location comes from SQLDatabaseInstance and
        /// SQLDatabaseDatabase, so this reads whichever product's database phase 1 found first.
        /// </summary>
        public bool CollectPhase2_DatabaseInforation()
        {
            manager.InitializeDatabaseHelper(SQLDatabaseInstance, SQLDatabaseDatabase);

            PIMSettingsModel pimSettings = manager.LoadPIMSettingsFromDatabase();
            urlPIM = pimSettings.IdentityManagerRoot;
            urlWCinternal = pimSettings.WebConsoleRootInternal;
            urlWCexternal = pimSettings.WebConsoleRootExternal;
            trustedDeviceList = pimSettings.TrustedDeviceList;
            // Starts from the machine name, then prefers the host part of urlPIM, or else of
            // urlWCinternal. new Uri throws when that URL is null or not absolute, so a missing
            // setting aborts this phase. With only the gateway installed, the machine name is
            // kept.
            fqdn = GlobalState.machineServerName;

            if (bIsPIMInstalled)
            {
                Uri u = new Uri(urlPIM);
                fqdn = u.Host;
            } else if (bIsWCInstalled)
            {
                Uri u = new Uri(urlWCinternal);
                fqdn = u.Host;
            }

            // Must be loaded before the phase 2 validation below, which iterates it.
            components = manager.LoadComponentsFromDatabase();

            if (bIsGWSInstalled)
            {
                gwsCertInfo = manager.LoadGatewayCertificate(fqdn);

                /* so that console can recognize when GWS is reconfigured out of band */
                ushort realPort = manager.LoadGatewayPort("SSL");
                // A zero port from the database leaves the registry value in place. Otherwise the
                // database port wins and a mismatch is only logged: registry "4443" against
                // database 443 logs a warning and sets gwsSSLPort to "443".
                if (realPort != 0)
                {
                    if (gwsSSLPort != realPort.ToString())
                    {
                        SymeVio.WriteWarning("CollectPhase2_DatabaseInforation found GWS port in registry = '{0}' but database = '{1}'", gwsSSLPort, realPort.ToString() );
                    }
                    gwsSSLPort = realPort.ToString();
                }
            }

            return ValidateSupportedConfiguration_phase2();
        }

        /// <summary>
        /// Reads the site hosting Identity Manager or, failing that, the Web Console. With neither
        /// named it returns before touching webBindings, leaving it and the registry list null.
        /// </summary>
        public void CollectPhase3_IISConfiguration()
        {
            actualWebSite = pimWebSiteName ?? wcWebSiteName;
            if (actualWebSite == null)
            {
                return;
            }

            // A null model means the site could not be read; this aborts with an exception rather
            // than returning a result.
            WebSiteModel webSite = manager.LoadIISConfiguration(actualWebSite);
            if (webSite == null)
            {
                throw new Exception(string.Format("Internet Information Services (IIS) Web Site '{0}' configuration could not be read", actualWebSite));
            }

            StringBuilder sb = new StringBuilder();
            webBindings = new List<IISBindings>();
            foreach (WebSiteBindingModel wsbm in webSite.SiteBindings)
            {
                // string.Equals here is an ordinal, case-sensitive comparison, so only an exact
                // "https" protocol is kept. A binding without certificate info is still recorded
                // with a null cert so phase 99 can report it.
                if (wsbm.Protocol.Equals("https"))
                {
                    if (wsbm.certInfo != null)
                        this.webBindings.Add(new IISBindings(wsbm.Protocol, wsbm.Port.ToString(), wsbm.certInfo));
                    else
                        this.webBindings.Add(new IISBindings(wsbm.Protocol, wsbm.Port.ToString(), null ));

                    // Builds the comma list: bindings on 443 and 8443 give "443,8443", in the
                    // site's binding order.
                    sb.Append((sb.Length > 0 ? "," : "") + wsbm.Port.ToString());
                }
            }
            actualWebSitePorts = sb.ToString();

            // The null-conditional reads leave a pool name null when the site has no matching
            // application.
            applicationPoolWC = webSite.SiteApplicationRoot?.ApplicationPoolName;
            applicationPoolPIM = webSite.SiteApplicationPIM?.ApplicationPoolName;

            if (bIsWCInstalled)
            {
                // Opens the key for reading only. A missing key returns null, and the fallback
                // below then supplies an empty list.
                var keyWC = Registry.LocalMachine.OpenSubKey(
                    CommonHelper.REGKEY_SOFTWARE_PROXYV10_HKLM + "\\" + CommonHelper.PROXYV10_WC_REG_PATH + "\\Bindings",
                    RegistryKeyPermissionCheck.Default,
                    RegistryRights.ReadKey | RegistryRights.ReadPermissions | RegistryRights.ExecuteKey
                    );

                if (keyWC != null)
                {
                    WebConsoleRegistryBindingList = keyWC.GetValueNames();
                }
            }

            if (WebConsoleRegistryBindingList == null)
                WebConsoleRegistryBindingList = new String[0]; // avoid null reference exceptions later
        }

        /// <summary>
        /// Blocks on the Result of GetAsync, so this phase waits until the request finishes or
        /// fails.
        /// </summary>
        public void CollectPhase4_PIMDiscovery()
        {
            // Preset so that any exception, including a failed connection, is reported as 503.
            pimDiscovery = HttpStatusCode.ServiceUnavailable;
            // The path is appended directly, so urlPIM needs its trailing slash for the two to
            // join into one path.
            pimDiscoveryUrl = urlPIM + "core/.well-known/openid-configuration";
            try
            {
                using (HttpClient client = new HttpClient())
                {

                    using (HttpResponseMessage response = client.GetAsync(pimDiscoveryUrl).Result)
                    {
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            // A 200 with any media type other than application/json counts as a
                            // failure and is recorded as 415. A missing Content-Type header throws
                            // into the catch, which leaves the 503.
                            if (response.Content.Headers.ContentType.MediaType.Equals("application/json"))
                            {
                                pimDiscovery = HttpStatusCode.OK; // we're good
                            }
                            else
                            {
                                pimDiscovery = HttpStatusCode.UnsupportedMediaType;
                            }
                        }
                        else
                        {
                            // Other statuses are kept as they are for the phase 99 message.
                            pimDiscovery = response.StatusCode;
                        }
                    }
                }
            } catch(Exception ex)
            {
                // can't succesfully query PIM
                SymeVio.WriteError("CollectPhase4_PIMDiscovery caught exception trying to read PIM discovery document:");
                SymeVio.WriteException(ex); // it's verbose but may be useful
            }
        }

        /* These error messages will show up in the console (not here) */
        private string ValidateBinding(string productName, string url)
        {
            // Returns the first problem found as text, or null. The URL's host and port are
            // matched against webBindings; Uri supplies 443 when an https URL names no port. A
            // binding on that port has its certificate looked up by thumbprint and checked for a
            // private key and a verifying chain. Bindings on other ports count only when their
            // certificate's common name equals the host, ignoring case.
            Uri uwc = new Uri(url); // validated as Uri; check SSL port
            string externalFQDN = uwc.Host;
            int portInUrl = uwc.Port;

            bool foundCorrectPort = false;
            bool foundMatchingName = false;

            foreach(var binding in webBindings )
            {
                // see if there is binding for the port present
                // ordinarily we're checking for 443
                if (binding.port == portInUrl.ToString())
                {
                    foundCorrectPort = true;
                    bool bNameMatch = binding.cert != null ? String.Equals(binding.cert.CommonName, externalFQDN, StringComparison.InvariantCultureIgnoreCase) : false;

                    // A matching port without a certificate still counts as found; phase 99
                    // reports the missing certificate separately.
                    if (binding.cert == null)
                    {
                        continue;
                    }

                    CertificateUtils utils = new CertificateUtils();
                    // A null result means the store holds no certificate with that thumbprint.
                    System.Security.Cryptography.X509Certificates.X509Certificate2 x509cert = utils.GetCertificateX509(binding.cert.Thumbprint);
                    if (x509cert == null)
                    {
                        return string.Format("{0} url {1} certificate with thumbprint '{2}' not found.\r\n\r\n",
                        productName, url, binding.cert.Thumbprint);
                    }

                    if (!x509cert.HasPrivateKey)
                    {
                        return string.Format("{0} url {1} certificate '{2}' does not have private key.\r\n\r\n",
                        productName, url, binding.cert.CommonName); // private key may be malfunctioning in certificate store
                    }

                    // Verify checks the certificate chain under the default policy; any failure
                    // returns the untrusted message.
                    if (!x509cert.Verify())
                    {
                        // the certificate chain does not verify. This is bad.
                        return string.Format("{0} url {1} certificate '{2}' is not trusted.\r\n\r\n",
                        productName, url, binding.cert.CommonName);
                    }

                    // note that we don't check for expiration because CA implicitly checks that.
                }
                else if(binding.cert!=null && string.Equals(binding.cert.CommonName, externalFQDN, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Another port carries a certificate for the same host, which is enough to
                    // avoid the no-match error below.
                    foundMatchingName = true;
                }
            }

            /* there is some ambiguity as to whether this is a reasonable error:

                - the url names port N
                - IIS has bindings
                Right now this is flagged as an error, because we have no way of knowing whether
                the mismatch is because of a user error or because of an acceptable customization.

                But, if the url is NOT desirable, then it will be changed in the next stage.
                */
            if (!foundCorrectPort && !foundMatchingName)
            {
                // With the null-conditional, a null trustedDeviceList compares false. These errors
                // therefore appear only when it is an empty string; null or any content suppresses
                // them.
                if (trustedDeviceList?.Length == 0)
                {
                    return string.Format("{0} url '{1}' has neither a matching port nor certificate name in any web site binding.\r\n\r\n",
                        productName, url);
                }
            }

            else if (!foundCorrectPort)
            {
                // Reached when a certificate name matched on another port but no binding uses the
                // URL's port.
                if (trustedDeviceList?.Length == 0)
                {
                    return string.Format("{0} url '{1}' does not have a matching port in any web site binding; this may be expected if port forwarding is in effect.\r\n\r\n",
                        productName,
                        url);
                }
            }


            // Also returned when a port matched and its certificate passed every check.
            return null; // no errors
        }

        /// <summary>
        /// Resets both message fields, so it must run before phase 2 validation and phase 99, which
        /// only append to them. Appending to null works because string concatenation treats null as
        /// empty.
        /// </summary>
        public bool ValidateSupportedConfiguration_phase1()
        {
            unsupportedConfigDetails = null;
            explainConfigDetails = null;

            if (!bIsPIMInstalled && !bIsWCInstalled && !bIsGWSInstalled)
            {
                unsupportedConfigDetails += "This program requires that Identity Manager, Web Console, and/or Gateway Server are installed locally.\r\n\r\n";
            }
            if (bIsPIMInstalled)
            {
                // must have databaseServerInstance, databaseName, IIS_WC_WEBSITE, WEB_CONSOLE_SECURESITEPORT
                if (pimSQLInstance == null || pimSQLDatabase == null
                    || pimWebSiteName == null || pimWebSitePorts == null
                    )
                {
                    unsupportedConfigDetails += "Identity Manager appears to be installed, but critical information is missing from the registry.  Please repair the installation.\r\n\r\n";
                }
            }
            if (bIsWCInstalled)
            {
                // must have databaseServerInstance, databaseName, IIS_WC_WEBSITE, WEB_CONSOLE_SECURESITEPORT
                if (wcSQLInstance == null || wcSQLDatabase == null
                    || wcWebSiteName == null || wcWebSitePorts == null
                    )
                {
                    unsupportedConfigDetails += "Web Console appears to be installed, but critical information is missing from the registry.  Please repair the installation.\r\n\r\n";
                }
            }
            if (bIsGWSInstalled)
            {
                // must have databaseServerInstance, databaseName
                if (gwsSQLInstance == null || gwsSQLDatabase == null
                    )
                {
                    unsupportedConfigDetails += "Gateway Server appears to be installed, but critical information is missing from the registry.  Please repair the installation.\r\n\r\n";
                }
            }

            // Cross-product comparisons run only when no required value was missing, since Equals
            // on a null value would throw. Database and site names are compared ignoring case
            // under the current culture.
            if (unsupportedConfigDetails == null)
            {
                if (bIsPIMInstalled && bIsWCInstalled)
                {
                    if (!pimSQLInstance.Equals(wcSQLInstance, StringComparison.CurrentCultureIgnoreCase) ||
                        !pimSQLDatabase.Equals(wcSQLDatabase, StringComparison.CurrentCultureIgnoreCase))
                    {
                        string msg = string.Format("Identity Manager and Web Console are referencing different databases ({0} {1}) vs ({2} {3})\r\n\r\n",
                            pimSQLInstance, pimSQLDatabase, wcSQLInstance, wcSQLDatabase);
                        unsupportedConfigDetails += msg;
                    }
                    if (!pimWebSiteName.Equals(wcWebSiteName, StringComparison.CurrentCultureIgnoreCase)
                        )
                    {
                        string msg = string.Format("Identity Manager and Web Console are installed in different IIS web sites ({0}) vs ({1})\r\n\r\n",
                            pimWebSiteName, wcWebSiteName);
                        unsupportedConfigDetails += msg;
                    }
                }

                if (bIsGWSInstalled && bIsPIMInstalled)
                {
                    if (!gwsSQLInstance.Equals(pimSQLInstance, StringComparison.CurrentCultureIgnoreCase) ||
                        !gwsSQLDatabase.Equals(pimSQLDatabase, StringComparison.CurrentCultureIgnoreCase))
                    {
                        string msg = string.Format("Gateway Server and Identity Manager are referencing different databases ({0} {1}) vs ({2} {3})\r\n\r\n",
                            gwsSQLInstance, gwsSQLDatabase, pimSQLInstance, pimSQLDatabase);
                        unsupportedConfigDetails += msg;
                    }
                }
                if (bIsGWSInstalled && bIsWCInstalled)
                {
                    if (!gwsSQLInstance.Equals(wcSQLInstance, StringComparison.CurrentCultureIgnoreCase) ||
                        !gwsSQLDatabase.Equals(wcSQLDatabase, StringComparison.CurrentCultureIgnoreCase))
                    {
                        string msg = string.Format("Gateway Server and Web Console are referencing different databases ({0} {1}) vs ({2} {3})\r\n\r\n",
                            gwsSQLInstance, gwsSQLDatabase, wcSQLInstance, wcSQLDatabase);
                        unsupportedConfigDetails += msg;
                    }
                }
            }

            // True only when no message was added above.
            return (unsupportedConfigDetails == null);
        }

        /// <summary>
        /// Sets one bit per component type found in the database: 1 for the gateway, 2 for the Web
        /// Console, 4 for Identity Manager. A product installed here whose row names a different
        /// machine GUID adds a message.
        /// </summary>
        public bool ValidateSupportedConfiguration_phase2()
        {
            int foundComponentMask = 0;

            foreach (var component in components)
            {
                if (component.ComponentType == (int)PrxComponent.ComponentTypeEnum.GatewayService)
                {
                    foundComponentMask |= 1;
                    if (bIsGWSInstalled && component.WorkstationId != GlobalState.machineGuid)
                    {
                        unsupportedConfigDetails += "Gateway Server is installed on this machine, but database reports this component is on a different machine.\r\n\r\n";
                    }
                }
                if (component.ComponentType == (int)PrxComponent.ComponentTypeEnum.WebConsole)
                {
                    foundComponentMask |= 2;

                    if (bIsWCInstalled && component.WorkstationId != GlobalState.machineGuid)
                    {
                        unsupportedConfigDetails += "Web Console is installed on this machine, but database reports this component is on a different machine.\r\n\r\n";
                    }
                }
                if (component.ComponentType == (int)PrxComponent.ComponentTypeEnum.IdentityManager)
                {
                    foundComponentMask |= 4;
                    if (bIsPIMInstalled && component.WorkstationId != GlobalState.machineGuid)
                    {
                        unsupportedConfigDetails += "Identity Manager is installed on this machine, but database reports this component is on a different machine.\r\n\r\n";
                    }
                }
            }

            // Any mask other than 7 indexes the names table. For example, gateway and Identity
            // Manager alone give 1|4 = 5, the message asking for the Web Console. This assignment
            // replaces, rather than appends to, any machine mismatch messages added in the loop.
            if (foundComponentMask != 7)
            {
                string[] names = new string[] { "No components are installed; please install Identity Manager, Web Console, and Gateway Server.",
                    "Gateway Server is installed; please install Identity Manager and Web Console.",
                    "Web Console installled; please install Identity Manager and Gateway Server.",
                    "Web Console and Gateway Server are installled; please install Identity Manager.",
                    "Identity Manager is installed; please install Web Console and Gateway Server.",
                    "Identity Manager and Gateway Server are installed; please install Web Console.",
                    "Identity Manager and Web Console are installled; please install Gateway Server."};
                unsupportedConfigDetails = "Server Configuration Check only works once all " + Resource1.ProductName + " Server components are installed.  " + names[foundComponentMask] + "\r\n\r\n";
            }

            return (unsupportedConfigDetails == null);
        }

        /// <summary>
        /// Runs after phases 2 to 4, since it reads components, webBindings and pimDiscovery. It
        /// appends to explainConfigDetails and may queue component updates in changeRequestList.
        /// </summary>
        public void CollectPhase99_ValidateConfiguration() // aka phase 5
        {
            if (bIsPIMInstalled)
            {
                string status = ValidateBinding("Identity Manager", urlPIM);
                if (status != null)
                {
                    explainConfigDetails += status;
                }
            }

            if (bIsWCInstalled)
            {
                string status = ValidateBinding("Web Console", urlWCinternal);
                if (status != null)
                {
                    explainConfigDetails += status;
                }
            }

            if (bIsPIMInstalled || bIsWCInstalled)
            {
                // webBindings holds only https bindings, so an empty list means the site serves no
                // HTTPS at all.
                if (webBindings.Count == 0)
                {
                    string msg = string.Format("Web Site does not have any HTTPS bindings.\r\n\r\n");
                    explainConfigDetails += msg;
                }
                else
                {
                    foreach (var binding in webBindings)
                    {
                        // A certificate with an empty common name is treated the same as no
                        // certificate.
                        if (binding.cert == null || binding.cert.CommonName.Length == 0)
                        {
                            string msg = string.Format("Web Site binding on port {0} does not have an SSL certificate selected.\r\n\r\n",
                                binding.port);
                            explainConfigDetails += msg;
                        }
                    }
                }
            }

            if (bIsGWSInstalled)
            {
                // Null or "-1" means there is no SSL port. The certificate is checked only when a
                // port exists, and an empty thumbprint counts as missing.
                if (gwsSSLPort == null || gwsSSLPort.CompareTo("-1") == 0)
                {
                    string msg = string.Format("Gateway Server does not have SSL protocol enabled; this is strongly recommended.\r\n\r\n");
                    explainConfigDetails += msg;
                }
                else if (gwsCertInfo == null || gwsCertInfo.Thumbprint.Length == 0)
                {
                    string msg = string.Format("Gateway Server does not have an SSL certificate selected; this is required for Mac and iOS support, and strongly recommended in general.\r\n\r\n");
                    explainConfigDetails += msg;
                }
            }

            /* cross-check certificate bindings for registered websites against registry, and note discrepancies */
            if (bIsWCInstalled && bIsGWSInstalled)
            {
                // Lists the http.sys URL reservations for the gateway path, used below to spot IIS
                // bindings that have no matching reservation.
                var existingBindings = new List<string>();
                HttpSysAPIUtils api = new HttpSysAPIUtils();
                api.QueryURLsForPath("/ws/gws/", existingBindings);

                /* display discrepencies between IIS bindings and registry bindings */
                /* in most cases this is totally automatic; we just want to point up anomolies that we can't account for */
                foreach (var existingBinding in webBindings)
                {
                    bool found = false;
                    var url = ComputeHttpSysUrlFromBinding(existingBinding);
                    var urlWithWebServicesGatewayPath = url + "ws/gws/";

                    foreach (var itemInRegistry in WebConsoleRegistryBindingList)
                    {
                        if (url == itemInRegistry)
                        {
                            found = true;
                        }
                    }
                    if (!found)
                    {
                        string msg = string.Format("IIS Web Site binding on port {0} is not reflected in registry.\r\n", existingBinding.port);
                        explainConfigDetails += msg;
                    }

                    found = false;
                    foreach (var reservation in existingBindings)
                    {
                        if (string.Equals(urlWithWebServicesGatewayPath, reservation, StringComparison.CurrentCultureIgnoreCase))
                        {
                            found = true;
                        }
                    }
                    if (!found)
                    {
                        string msg = string.Format("IIS Web Site binding on port {0} is not reflected in HTTPSYS reservations.\r\n", existingBinding.port);
                        explainConfigDetails += msg;
                    }
                }

                /* conversely, detect items in registry that aren't reflected in IIS configuration */
                foreach (var itemInRegistry in WebConsoleRegistryBindingList)
                {
                    // Reverse check: a registry value name that no IIS binding maps to is
                    // reported.
                    bool found = false;
                    foreach (var existingBinding in webBindings)
                    {
                        var url = ComputeHttpSysUrlFromBinding(existingBinding);
                        if (url == itemInRegistry)
                        {
                            found = true;
                        }
                    }
                    if (!found)
                    {
                        string msg = string.Format("Web Console binding {0} in registry is not reflected in IIS Configuration.\r\n", itemInRegistry);
                        explainConfigDetails += msg;
                    }
                }
            }


            // Also fires when phase 4 never ran, since the field then holds its default value 0,
            // not OK.
            if (pimDiscovery != HttpStatusCode.OK)
            {
                string msg = string.Format(
                "Identity Manager discovery document must be readable from Web Console and Gateway Server processes.  The URL '{0}' could not be read, error {1} ({2})\r\n\r\n",
                pimDiscoveryUrl, (int)pimDiscovery, pimDiscovery.ToString());

                explainConfigDetails += msg;
            }

            // Names are compared ignoring case.
            foreach(var component in components)
            {
                // For each component type installed here whose stored server name differs from
                // this machine's name, ignoring case, a message is added. An update carrying this
                // machine's GUID and name is queued, with a different first argument per type.
                if (component.ComponentType == (int)PrxComponent.ComponentTypeEnum.GatewayService 
                    && bIsGWSInstalled && !string.Equals(component.ServerName, GlobalState.machineServerName, StringComparison.OrdinalIgnoreCase))
                {
                    explainConfigDetails += string.Format("Gateway Server actual name is {0}; database entry specifying {1} will be updated.\r\n\r\n", GlobalState.machineServerName, component.ServerName);

                    changeRequestList.Add(new ChangeRequest_UpdatePrxComponent(
                        "0",
                        GlobalState.machineGuid,
                        GlobalState.machineServerName));
                }

                if (component.ComponentType == (int)PrxComponent.ComponentTypeEnum.WebConsole
                    && bIsWCInstalled && !string.Equals(component.ServerName, GlobalState.machineServerName, StringComparison.OrdinalIgnoreCase))
                {
                    explainConfigDetails += string.Format("Web Console actual name is {0}; database entry specifying {1} will be updated.\r\n\r\n", GlobalState.machineServerName, component.ServerName);
                    changeRequestList.Add(new ChangeRequest_UpdatePrxComponent(
                        "1",
                        GlobalState.machineGuid,
                        GlobalState.machineServerName));
                }

                if (component.ComponentType == (int)PrxComponent.ComponentTypeEnum.IdentityManager
                    && bIsPIMInstalled && !string.Equals(component.ServerName, GlobalState.machineServerName, StringComparison.OrdinalIgnoreCase))
                {
                    explainConfigDetails += string.Format("Identity Manager actual name is {0}; database entry specifying {1} will be updated.\r\n\r\n", GlobalState.machineServerName, component.ServerName);
                    changeRequestList.Add(new ChangeRequest_UpdatePrxComponent(
                        "2",
                        GlobalState.machineGuid,
                        GlobalState.machineServerName));
                }
            }
        }

        /// <summary>
        /// Rebuilds the URLs from fqdn and actualWebSitePorts. The first port serves Identity
        /// Manager and the internal Web Console URL, and the second, if any, serves the external
        /// one. Port 443 is left out of the URL, so "443,8443" gives an internal URL with no port
        /// and an external one with ":8443".
        /// </summary>
        public void RecomputeRecommendedURLs()
        {
            string[] ports = null;
            // The list is split only when a web product is installed, and ports is indexed only
            // inside those branches, so its null value is never used.
            if (bIsPIMInstalled || bIsWCInstalled)
            {
                ports = actualWebSitePorts.Split(new char[] { ',' });
            }

            if (bIsPIMInstalled)
            {
                string firstPort = ports[0];
                if (firstPort != "443")
                {
                    urlPIM = "https://" + fqdn + ":" + firstPort + "/pim/";
                }
                else
                {
                    urlPIM = "https://" + fqdn + "/pim/";
                }
            }

            if (bIsWCInstalled)
            {
                string firstPort = ports[0];
                if (firstPort != "443")
                {
                    urlWCinternal = "https://" + fqdn + ":" + firstPort + "/";
                }
                else
                {
                    urlWCinternal = "https://" + fqdn + "/";
                }

                // firstPort is reused for the external URL, so with a single port both Web Console
                // URLs come out the same.
                if (ports.Length > 1)
                    firstPort = ports[1];

                if (firstPort != "443")
                {
                    urlWCexternal = "https://" + fqdn + ":" + firstPort + "/";
                }
                else
                {
                    urlWCexternal = "https://" + fqdn + "/";
                }
            }
        }

        private bool IsIISBindingMentionedInUrl(string port)
        {
            return true;
        }

        private string ComputeHttpSysUrlFromBinding(IISBindings binding)
        {
            return string.Format("{0}://+:{1}/", binding.protocol, binding.port);
        }

        /// <summary>
        /// Same form with https fixed, used where only a port string is known.
        /// </summary>
        private string ComputeHttpSysUrlFromPort(string port)
        {
            return string.Format("https://+:{0}/", port);
        }

        /// <summary>
        /// Diffs this edited state against _orig, the state as collected. changeRequestList is
        /// rebuilt starting with _orig's queued requests, so updates queued by phase 99 are kept.
        /// The method returns true when the resulting list is non-empty, including when only
        /// carried-over requests exist.
        /// </summary>
        public bool ComputeChanges(ConfigurationState _orig)
        {
            changeRequestList = new List<ChangeRequest>();
            foreach (var cr in _orig.changeRequestList)
            {
                changeRequestList.Add(cr);
            }

            // String != compares contents, so only a real change to a URL queues a settings write.
            if (urlPIM != _orig.urlPIM)
            {
                changeRequestList.Add(new ChangeRequest_UpdatePIMSetting("IdentityManagerRoot", urlPIM));
            }
            if (urlWCinternal != _orig.urlWCinternal)
            {
                changeRequestList.Add(new ChangeRequest_UpdatePIMSetting("WebConsoleRootInternal", urlWCinternal));
            }
            if (urlWCexternal != _orig.urlWCexternal)
            {
                changeRequestList.Add(new ChangeRequest_UpdatePIMSetting("WebConsoleRootExternal", urlWCexternal));
            }

            if (bIsPIMInstalled || bIsWCInstalled)
            {
                // ensure that each port is bound
                string[] ports = actualWebSitePorts.Split(new char[] { ',' });
                // Each listed port without an https binding gets an Add request that uses
                // newCertificateSelection.
                foreach (string port in ports)
                {
                    bool foundBinding = false;
                    foreach (var has in webBindings)
                    {
                        if (has.protocol == "https" && has.port == port)
                        {
                            foundBinding = true;
                        }
                    }

                    if (!foundBinding)
                    {
                        changeRequestList.Add(new ChangeRequest_ChangeIISBinding("Add", port, newCertificateSelection));
                    }
                }

                // remove extra ports:
                foreach (var has in webBindings)
                {
                    // Bindings whose port is not in the list get a Remove request. A kept binding
                    // gets a certificate change when it has no certificate or, because && binds
                    // tighter than ||, when IsIISBindingMentionedInUrl agrees and its thumbprint
                    // differs from newCertificateSelection.
                    bool foundBinding = false;
                    foreach (string port in ports)
                    {
                        if (has.protocol == "https" && has.port == port)
                        {
                            foundBinding = true;
                        }
                    }

                    if (!foundBinding)
                    {
                        changeRequestList.Add(new ChangeRequest_ChangeIISBinding("Remove", has.port, null));
                    }
                    else
                    {
                        /* special case -- the certificate associated with the port may be wrong */
                        if (has.cert == null || IsIISBindingMentionedInUrl(has.port) && !has.cert.Thumbprint.Equals(newCertificateSelection.Thumbprint))
                        {
                            changeRequestList.Add(new ChangeRequest_ChangeIISCertificate(newCertificateSelection, has.port));
                        }
                    }
                }
            }

            // SecureSitePort under each product's registry key is rewritten whenever the site's
            // port list differs from the value phase 1 read for that product.
            if (bIsPIMInstalled && actualWebSitePorts != pimWebSitePorts)
            {
                changeRequestList.Add(new ChangeRequest_WriteRegistryValue(CommonHelper.REGKEY_SOFTWARE_PROXYV10_HKLM + "\\" + CommonHelper.PROXYV10_PIM_REG_PATH,
                    "SecureSitePort",
                    actualWebSitePorts)
                    );
            }
            if (bIsWCInstalled && actualWebSitePorts != wcWebSitePorts)
            {
                changeRequestList.Add(new ChangeRequest_WriteRegistryValue(CommonHelper.REGKEY_SOFTWARE_PROXYV10_HKLM + "\\" + CommonHelper.PROXYV10_WC_REG_PATH,
                    "SecureSitePort",
                    actualWebSitePorts)
                    );
            }
            // Relies on the non-null WebConsoleRegistryBindingList left by phase 3.
            if (bIsWCInstalled && bIsGWSInstalled)
            {
                // Make sure that each port has a corresponding Http.SYS registration and a corresponding bindings registration
                var existingBindings = new List<string>();

                HttpSysAPIUtils api = new HttpSysAPIUtils();
                api.QueryURLsForPath("/ws/gws/", existingBindings);


                string[] ports = actualWebSitePorts.Split(new char[] { ',' });
                foreach (string port in ports)
                {
                    // For each port, a missing registry value named by the port's URL, with the
                    // port as data, is added. A reservation for the gateway path is added unless
                    // one already exists.
                    var url = ComputeHttpSysUrlFromPort(port);
                    var urlForReservation = url + "ws/gws/";
                    /* create "bindings" subkey entries for web ports */
                    bool foundBinding = false;
                    foreach (var itemInRegistry in WebConsoleRegistryBindingList)
                    {
                        if (url == itemInRegistry)
                        {
                            foundBinding = true;
                        }
                    }
                    if (!foundBinding)
                    {
                        changeRequestList.Add(new ChangeRequest_WriteRegistryValue(
                            CommonHelper.REGKEY_SOFTWARE_PROXYV10_HKLM + "\\" + CommonHelper.PROXYV10_WC_REG_PATH + "\\Bindings",
                            url, // the key
                            port)); // the value
                    }

                    // Matched reservations are taken out of existingBindings, so the entries left
                    // after the loop belong to ports that are no longer listed.
                    if (existingBindings.Find(x =>
                    {
                        return x.Equals(urlForReservation, StringComparison.CurrentCultureIgnoreCase);
                    }) != null)
                    {
                        existingBindings.Remove(existingBindings.Find(x => x.Equals(urlForReservation, StringComparison.CurrentCultureIgnoreCase)));
                    }
                    else
                    {
                        changeRequestList.Add(new ChangeRequest_AddHttpSysReservation(urlForReservation));
                    }
                }

                /* remove items from registry no longer needed */
                foreach (var itemInRegistry in WebConsoleRegistryBindingList)
                {
                    // Registry values whose URL matches no current port are deleted.
                    bool foundBinding = false;
                    foreach (string port in ports)
                    {
                        var url = ComputeHttpSysUrlFromPort(port);
                        if (url == itemInRegistry)
                        {
                            foundBinding = true;
                        }
                    }
                    if (!foundBinding)
                    {
                        changeRequestList.Add(new ChangeRequest_DeleteRegistryValue(
                            CommonHelper.REGKEY_SOFTWARE_PROXYV10_HKLM + "\\" + CommonHelper.PROXYV10_WC_REG_PATH + "\\Bindings",
                            itemInRegistry)); // the value
                    }
                }

                // Remove any http.sys registrations that no longer match
                foreach (var existingBinding in existingBindings)
                {
                    // Every reservation left after the matching loop above is removed.
                    changeRequestList.Add(new ChangeRequest_RemoveHttpSysReservation(existingBinding));
                }
            }

            if (bIsGWSInstalled)
            {
                // Only a gateway port that differs from the original queues a rebinding.
                if (gwsSSLPort != _orig.gwsSSLPort)
                {
                    changeRequestList.Add(new ChangeRequest_ChangeGWSBinding(gwsSSLPort
                        )
                        );
                }

                // Compared against the gateway certificate as collected, not against _orig, so the
                // request is queued whenever newCertificateSelection differs from the certificate
                // the gateway uses now. A null gwsCertInfo always queues it.
                if (gwsCertInfo == null || !gwsCertInfo.Thumbprint.Equals(newCertificateSelection.Thumbprint))
                {
                    changeRequestList.Add(new ChangeRequest_ChangeGWSCertificate(newCertificateSelection)
                        );
                }
            }


            return (changeRequestList.Count > 0);
        }
    }
}
