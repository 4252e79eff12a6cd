/*
 * Exposes IIS maintenance actions to COM clients: recycling an application pool by name or by an
 * application's physical path, stopping and restarting a pool while polling its state, fetching a
 * URL to report its HTTP status, and creating a self-signed certificate whose private key is then
 * made readable. Each pool method opens a fresh ServerManager and finds the pool by exact name,
 * and the path variant first resolves that name from site configuration. All methods log through
 * one static logger that the constructor sets up.
 */
using System;
using System.Net.Http;
using System.Net;
using System.Threading.Tasks;

using System.Runtime.InteropServices;

using Microsoft.Web.Administration;
using System.Threading;

using PrxCertificateLib;
using CERTENROLLLib;

namespace Proxy.OnDemandMgr.Helper
{
    /// <summary>
    /// COM clients bind to these members by position, so reordering or inserting methods changes
    /// the interface they see.
    /// </summary>
    [Guid("F6323561-2910-11E2-A0AC-005056C00008")]
    [ComVisible(true)]
    public interface IProxyOnDemandMgrHelper
    {
        bool RecycleApplicationPool(String appPoolName);
        int TouchURL(String appURL);

        bool CreateSigningCertificate(String certName, String userName);
    }

    [Guid("F632357A-2910-11E2-A0AC-005056C00008")]
    [ComVisible(true)]
    public interface IProxyOnDemandMgrHelper2
    {
        bool RecycleApplicationPoolByPath(String appDomainAppId, String appDomainAppPath);
    }

    /// <summary>
    /// ClassInterfaceType.None means COM clients reach the class only through the two interfaces
    /// above, so public methods not declared there, such as RecycleApplicationPoolStepByStep or
    /// TouchURLAsync, are callable only from .NET.
    /// </summary>
    [Guid("F632320F-2910-11E2-A0AC-005056C00008"), ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None), ProgId("Proxy.OnDemandManager.Helper")]
    public class ProxyOnDemandMgrHelperClass : IProxyOnDemandMgrHelper2, IProxyOnDemandMgrHelper
    {
        /// <summary>
        /// Static, so every instance shares one logger, and each construction replaces it with a
        /// newly initialized one.
        /// </summary>
        private static Proxy.Interface.Log.ISymeVio logger_;

        public ProxyOnDemandMgrHelperClass()
        {
            logger_ = Proxy.Log.LogManager.InitializeDebugLogger("OnDemandHelper", "OD#", false);         
        }

        public bool RecycleApplicationPoolByPath(string appDomainAppId, string appDomainAppPath)
        {
            logger_.WriteInfo("RecycleApplicationPoolByPath: appDomainAppId='{0}', appDomainAppPath='{1}'", appDomainAppId, appDomainAppPath);

            ServerManager serverManager = new ServerManager();
            string appPoolName = string.Empty;
            // matchLength starts at -1 so any matching directory beats it, and appPoolName stays
            // empty until a match is found.
            int matchLength = -1;

            foreach (Site site in serverManager.Sites)
            {
                foreach (Application app in site.Applications)
                {
                    foreach (VirtualDirectory vDir in app.VirtualDirectories)
                    {
                        // The match is a case-insensitive prefix on the physical path, so a
                        // shorter directory path also matches deeper paths; the longest match found
                        // across all sites wins.
                        if (appDomainAppPath.StartsWith(vDir.PhysicalPath, StringComparison.CurrentCultureIgnoreCase)
                            && vDir.PhysicalPath.Length > matchLength)
                        {
                            appPoolName = app.ApplicationPoolName;
                            matchLength = vDir.PhysicalPath.Length;
                            // The break leaves only this application's directory list, and later
                            // applications and sites are still checked. Example: with directories
                            // C:\web (length 6) and C:\web\shop (length 11), the path
                            // C:\web\shop\bin matches both and the second one's pool wins. A later
                            // match of equal length does not replace an earlier one.
                            break;
                        }
                    }
                }
            }

            // An empty name here means no directory matched.
            if (appPoolName == string.Empty)
            {
                logger_.WriteInfo("RecycleApplicationPoolByPath: Unable to find Path='{0}'", appDomainAppPath);
                return false;
            }

            logger_.WriteInfo("RecycleApplicationPoolByPath: Path='{0}' is running in ApplicationPool={1}", appDomainAppPath, appPoolName);

            foreach (ApplicationPool pool in serverManager.ApplicationPools)
            {
                // Pool names are compared with ==, which is ordinal and case-sensitive, unlike the
                // path match above.
                if (pool.Name == appPoolName)
                {
                    var oldState = pool.State;
                    logger_.WriteInfo("RecycleApplicationPoolByPath: State of '{0}' is {1}", appPoolName, oldState);
                    logger_.WriteInfo("RecycleApplicationPoolByPath: Requesting recycle of '{0}'", appPoolName);
                    // Recycle only requests the action. The short sleep lets the re-read state
                    // reflect it before logging, and true is returned whatever that state is.
                    pool.Recycle();
                    Thread.Sleep(100);
                    oldState = pool.State;
                    logger_.WriteInfo("RecycleApplicationPoolByPath: State of '{0}' is {1}", appPoolName, oldState);
                    return true;
                }
            }

            logger_.WriteInfo("RecycleApplicationPool: did not find pool = {0}", appPoolName);
            return false;
        }

        public bool RecycleApplicationPool(String appPoolName)
        {
            ServerManager serverManager = new ServerManager();

            foreach (ApplicationPool pool in serverManager.ApplicationPools)
            {
                if (pool.Name == appPoolName)
                {
                    var oldState = pool.State;
                    logger_.WriteInfo("RecycleApplicationPool: State of '{0}' is {1}", appPoolName, oldState);
                    logger_.WriteInfo("RecycleApplicationPool: Requesting recycle of '{0}'", appPoolName);
                    pool.Recycle();
                    Thread.Sleep(100);
                    oldState = pool.State;
                    logger_.WriteInfo("RecycleApplicationPool: State of '{0}' is {1}", appPoolName, oldState);
                    return true;
                }
            }

            logger_.WriteInfo("RecycleApplicationPool: did not find pool = {0}", appPoolName);
            return false;
        }

        public bool RecycleApplicationPoolStepByStep(String appPoolName)
        {
            ServerManager serverManager = new ServerManager();

            foreach (ApplicationPool pool in serverManager.ApplicationPools)
            {
                if (pool.Name == appPoolName)
                {
                    logger_.WriteInfo("RecycleApplicationPool: Stopping {0}", appPoolName);
                    // Stop returns the state right after the request, which may still be Stopping,
                    // so the loop polls every 500 ms until Stopped.
                    var state = pool.Stop();
                    // These loops have no timeout: if the pool never reaches Stopped, or never
                    // leaves the starting state, the call blocks indefinitely.
                    while (state != ObjectState.Stopped)
                    {
                        Thread.Sleep(500);
                        state = pool.State;
                    }
                    logger_.WriteInfo("RecycleApplicationPool: Pool is stopped; starting it now...");
                    state = pool.Start();
                    while (state != ObjectState.Started)
                    {
                        // While waiting for Started, a fall back to Stopped is taken as a failed
                        // start.
                        if (state == ObjectState.Stopped)
                        {
                            logger_.WriteInfo("RecycleApplicationPool: Pool {0} failed to start, returning FALSE", appPoolName);
                            return false;
                        }
                        Thread.Sleep(500);
                        state = pool.State;
                    }
                    logger_.WriteInfo("RecycleApplicationPool: Pool is started, returning TRUE");
                    return true;
                }
            }

            logger_.WriteInfo("RecycleApplicationPool: did not find pool = {0}", appPoolName);
            return false;
        }

        public async Task<int> TouchURLAsync(String appURL)
        {
            int httpStatusCode = -1;

            // This assignment is process-wide and replaces the whole enabled protocol set, so it
            // affects all later connections in the process, not just this request.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            using (HttpClient client = new HttpClient())
            {
                // GetAsync completes with any status, including 4xx and 5xx, whose code is
                // returned as an int. Transport failures throw instead, so the -1 initial value is
                // never actually returned.
                using (HttpResponseMessage msg = await client.GetAsync(appURL))
                {
                    httpStatusCode = (int)msg.StatusCode;
                }
            }

            return httpStatusCode;
        }

        public int TouchURL(String appURL)
        {
            var tsk = TouchURLAsync(appURL);
            // Wait blocks the COM caller until the request finishes, and an exception from the
            // request surfaces here wrapped in an AggregateException.
            tsk.Wait();
            logger_.WriteInfo("TouchURL({0}) http status = {1}", appURL, tsk.Result);

            return tsk.Result;
        }

        public bool CreateSigningCertificate(String certName, String userName)
        {
            var certUtils = new CertificateUtils();
            var distinguishedName = new CERTENROLLLib.CX500DistinguishedName();
            // The subject is encoded as a single common name built from certName.
            distinguishedName.Encode(string.Format("CN={0}", certName), CERTENROLLLib.X500NameFlags.XCN_CERT_X500_NAME_STR);

            var certHash = certUtils.CreateSelfSignedCertificate(distinguishedName, new System.Collections.Generic.List<string>
            {
                certName
            }, certName,
                false,
                CertificateUtils.ProviderType.XCN_PROV_RSA_AES,
                2048,
                365
            );

            // A null or empty hash from the creator counts as failure and returns false without
            // touching permissions.
            if (!string.IsNullOrEmpty(certHash))
            {
                try
                {
                    certUtils.SetPrivateKeyAccessRightReadForTheIIS(certHash);
                    // A user grant is added only for a non-empty name whose last character is not
                    // '$'. Such names get only the IIS grant.
                    if (!string.IsNullOrEmpty(userName) && userName.Substring(userName.Length - 1) != "$")
                    {
                        certUtils.SetPrivateKeyAccessRightReadForTheUser(certHash, userName);
                    }
                }
                catch (Exception ex)
                {
                    logger_.WriteError("CreateSigningCertificate('{0}', '{1}') failed to set permissions for System or Administrators", certName, userName);
                    logger_.WriteException(ex);
                    return false;
                }
                return true;
            }

            return false;
        }
    }
}
