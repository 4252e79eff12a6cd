/*
 * Implements the IIS configuration operations for IIS 7 through Microsoft.Web.Administration, with
 * a COM admin manager for one pool setting and raw advapi32 calls for listing installed IIS
 * components. All site and pool work goes through one lazily created ServerManager held in
 * serverObj, so edits from any method stay pending in that object until a CommitChanges writes
 * them. Site lookups by id or physical path scan the site collection, and pool start and stop poll
 * the pool state for about ten seconds. Failures are logged through msi; some methods swallow them
 * and return false, 0 or null, others rethrow, and some let the user choose via an OK/Cancel
 * dialog whether to abort.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.DirectoryServices;
using System.Threading;
using Microsoft.Web.Administration;

namespace ProxyHelperManaged
{
    public class IISCfg7 : IISCfg
    {
        /// <summary>
        /// Names matched exactly against the value names found under HKLM
        /// Software\Microsoft\InetStp\Components by CheckComponents.
        /// </summary>
        public const string COMPONENT_ASPNET = "ASPNET";
        public const string COMPONENT_BASICAUTH = "BasicAuthentication";
        public const string COMPONENT_WINDOWSAUTH = "WindowsAuthentication";
        public const string COMPONENT_MANAGEMENTCONSOLE = "ManagementConsole";
        public const string COMPONENT_STATICCONTENT = "StaticContent";
        public const string COMPONENT_HTTPREDIRECTION = "HttpRedirect";
        /// <summary>
        /// The ServerManager created on first access of Server; it is stored as object and cast
        /// back in the getter, and stays null until then.
        /// </summary>
        private object serverObj;

        #region Native methods
        //
        // Interop methods for reading component info from the registry
        //
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        public static extern int RegOpenKeyExW(
                       IntPtr hKey,
                       string subKey,
                       int ulOptions,
                       int samDesired,
                       out IntPtr hkResult);

        /// <summary>
        /// Only the value name is requested by GetRegValueNames; the type, data and data-size
        /// arguments are passed as IntPtr.Zero.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        public static extern int RegEnumValueW(
                        IntPtr hKey,
                        uint dwIndex,
                        IntPtr lpValueName,
                        ref uint lpcValueName,
                        IntPtr lpReserved,
                        IntPtr lpType,
                        IntPtr lpData,
                        IntPtr lpcbData);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        public static extern int RegCloseKey(IntPtr hKey);
        #endregion

        #region Public Methods
        public IISCfg7(IMsi MsiObj)
            : base(MsiObj)
        {
            // Creation of the ServerManager is deferred until the first use of Server.
            serverObj = null;
            msi.Log("Created IIS 7 configuration object");
        }

        /// <summary>
        /// Replaces every binding of the site with https bindings on all addresses, one per port,
        /// each using the certificate with the given hash from the MY store, and turns on
        /// preloadEnabled for the first application. A null or empty Ports gives a single 443
        /// binding. On any error the user may press OK to return without rethrowing, or Cancel to
        /// rethrow and abort.
        /// </summary>
        public override void ConfigureWebSiteAsSSL(string WebSiteName, byte[] SSLCertHash, List<Int64> Ports = null)
        {
            try
            {
                msi.Log("Clearing existing bindings");
                // Clearing first means the resulting bindings are exactly those listed in Ports;
                // nothing is written until the CommitChanges below.
                Server.Sites[WebSiteName].Bindings.Clear();

                if (Ports == null)
                {
                    Ports = new List<Int64>();
                }

                // The 443 is added to the caller's list itself, so an empty list passed in holds
                // 443 after the call.
                if (Ports.Count == 0) // If empty, just add the standard binding
                {
                    Ports.Add(443);
                }

                msi.Log("Adding new bindings");

                Site iisWebSite = Server.Sites[WebSiteName];

                foreach (Int64 port in Ports)
                {
                    // The binding information is address:port:host; port 8443 gives "*:8443:",
                    // meaning every IP address, port 8443 and no host name.
                    string binding = string.Format("*:{0}:", port);
                    // This Add overload attaches the certificate hash and store name; the protocol
                    // is then set to https on the returned binding.
                    iisWebSite.Bindings.Add(binding, SSLCertHash, "MY").Protocol = "https";
                    msi.Log("Added binding: {0}", binding);
                }

                msi.Log("Application count: {0}", Server.Sites[WebSiteName].Applications.Count);
                if (Server.Sites[WebSiteName].Applications.Count > 0)
                {
                    // enable application init (pre-loading) for WebSockets-compatible applications (main, eula, etc.)
                    Server.Sites[WebSiteName].Applications[0].SetAttributeValue("preloadEnabled", true);
                }

                // One commit writes the binding replacement and the preload setting together.
                Server.CommitChanges();
            }
            catch (Exception ex)
            {
                msi.Log(ex);
                // OK returns quietly without logging "Done"; Cancel rethrows so the caller can
                // abort the installation.
                if (msi.ShowErrorDialog(MessageBoxFlags.MB_OKCANCEL, "Error while configuring the {0} website: {1}\r\n\r\nClick OK to continue, or CANCEL to abort the installation", WebSiteName, ex.Message) == (uint)MessageBoxResults.MB_OK)
                {
                    return;
                }
                else
                {
                    throw ex;
                }
            }
            msi.Log("Done");
        }

        /// <summary>
        /// Assigns the application with the given path key inside the named site to the pool and
        /// commits; any failure is logged with the three names and rethrown.
        /// </summary>
        public override void ConfigureWebApplicationAppPool(string WebSiteName, string WebApplicationName, string AppPoolName)
        {
            try
            {
                msi.Log("ConfigureWebApplicationAppPool {0} {1} {2}", WebSiteName, WebApplicationName, AppPoolName);
                Server.Sites[WebSiteName].Applications[WebApplicationName].ApplicationPoolName = AppPoolName;
                Server.CommitChanges();
            }
            catch (Exception ex)
            {
                msi.Log("Failed to configure {0}/{1} with app pool {2}", WebSiteName, WebApplicationName, AppPoolName);
                msi.Log(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Renames a site found by name and commits. Equal names or a site that cannot be found
        /// make this a no-op. An error asks the user whether to continue (OK) or rethrow (Cancel).
        /// </summary>
        public override void RenameWebSite(string CurrentWebSiteName, string NewWebSiteName)
        {
            if (CurrentWebSiteName == NewWebSiteName)
            {
                return;
            }

            // Relies on FindWebSiteId returning 0 when the lookup throws, which also logs the
            // lookup error.
            if (FindWebSiteId(CurrentWebSiteName) == 0)
            {
                return;
            }

            try
            {
                msi.Log("Updating web site name {0} to {1}", CurrentWebSiteName, NewWebSiteName);
                Server.Sites[CurrentWebSiteName].Name = NewWebSiteName;
                Server.CommitChanges();
            }
            catch (Exception ex)
            {
                if (msi.ShowErrorDialog(MessageBoxFlags.MB_OKCANCEL, "Error while renaming web site {0} to {1}. Click OK to continue, or CANCEL to abort the installation", CurrentWebSiteName, NewWebSiteName) == (uint)MessageBoxResults.MB_OK)
                {
                    return;
                }
                else
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Renames the site with the given id; an unknown id does nothing. Unlike the name
        /// overload, an error shows an OK-only dialog and is always rethrown.
        /// </summary>
        public override void RenameWebSite(Int64 WebSiteId, string NewWebSiteName)
        {
            try
            {
                msi.Log("Updating web site {0} name to {1}", WebSiteId, NewWebSiteName);
                Site site = FindSiteById(WebSiteId);
                if (site != null)
                {
                    site.Name = NewWebSiteName;
                    Server.CommitChanges();
                }
            }
            catch (Exception ex)
            {
                msi.ShowErrorDialog(MessageBoxFlags.MB_OK, "Error while renaming web site {0} to {1}", WebSiteId, NewWebSiteName);
                throw ex;
            }
        }

        /// <summary>
        /// Renames the pool and commits, then repoints every application in every site that used
        /// the old pool name, and commits again. Equal names or a pool that cannot be found make
        /// this a no-op. Errors go through the OK/Cancel dialog.
        /// </summary>
        public override void RenameAppPool(string CurrentAppPoolName, string NewAppPoolName)
        {
            if (CurrentAppPoolName == NewAppPoolName)
            {
                return;
            }

            if (!FindAppPoolId(CurrentAppPoolName))
            {
                return;
            }

            try
            {
                msi.Log("Updating application pool {0} to {1}", CurrentAppPoolName, NewAppPoolName);
                Server.ApplicationPools[CurrentAppPoolName].Name = NewAppPoolName;
                Server.CommitChanges();

                // Update any site apps that are using the old app pool name 
                foreach (Site site in Server.Sites)
                {
                    foreach (Application app in site.Applications)
                    {
                        if (app.ApplicationPoolName == CurrentAppPoolName)
                        {
                            msi.Log("Updating site {0}:{1} to use new application pool", site.Name, app.Path);
                            app.ApplicationPoolName = NewAppPoolName;
                        }
                    }
                }

                Server.CommitChanges();
            }
            catch (Exception ex)
            {
                if (msi.ShowErrorDialog(MessageBoxFlags.MB_OKCANCEL, "Error while renaming application pool {0} to {1}. Click OK to continue, or CANCEL to abort the installation", CurrentAppPoolName, NewAppPoolName) == (uint)MessageBoxResults.MB_OK)
                {
                    return;
                }
                else
                {
                    throw ex;
                }
            }
        }

        public override void StartWebSite(string WebSiteName)
        {
            // During install, there may be configuration changes that must settle prior to starting the site
            msi.Log("Pausing for configuration change settle");
            Thread.Sleep(2000);

            msi.Log("Starting website");
            // Unlike the pool methods, no state polling follows, and any exception from the lookup
            // or Start reaches the caller.
            Server.Sites[WebSiteName].Start();
        }

        public override void StopWebSite(string WebSiteName)
        {
            msi.Log("Stopping website");
            Server.Sites[WebSiteName].Stop();
        }

        /// <summary>
        /// Returns true when the pool is already stopped or reaches Stopped within
        /// WaitForAppPoolState's polling. It returns false on timeout or on any exception, such as
        /// one raised by a pool that cannot be found; the exception is logged, never rethrown.
        /// </summary>
        public override bool StopAppPool(string AppPoolName)
        {   // NOTE: This function is synchronous!

            bool bResults = false;

            try
            {
                if (Server.ApplicationPools[AppPoolName].State == ObjectState.Stopped)
                {
                    return true;
                }

                msi.Log("Stopping application pool {0}", AppPoolName);

                Server.ApplicationPools[AppPoolName].Stop();

                // Wait for state change
                if (WaitForAppPoolState(AppPoolName, ObjectState.Stopped))
                {
                    bResults = true;
                }
            }
            catch (Exception ex)
            {
                msi.Log("Failed to stop application pool: {0}", ex.Message);
            }

            return bResults;
        }

        /// <summary>
        /// Finds or creates the pool, then sets the pipeline mode, 32-bit mode, runtime v4.0 and
        /// startMode AlwaysRunning, and a specific-user identity when credentials are given. For
        /// IsPIM it also zeroes the idle timeout and periodic recycle time, and after committing it
        /// sets idleTimeoutAction to Suspend through the COM admin manager. Returns true only if
        /// every step succeeds; any exception is logged and gives false.
        /// </summary>
        public override bool CreateOrUpdateAppPool(string AppPoolName,
                                                   bool ManagedPipelineModeClassic,
                                                   string Username,
                                                   string Password,
                                                   bool IsPIM
                                                   )
        {
            bool bResults = false;

            try
            {
                ApplicationPool appPool = null;

                // Try to find existing
                try
                {
                    // A failed lookup is only logged; both a thrown lookup and a null result fall
                    // through to creating the pool.
                    appPool = Server.ApplicationPools[AppPoolName];
                }
                catch (Exception ex)
                {
                    msi.Log("Failed to find application pool '{0}': {1}", AppPoolName, ex.Message);
                }

                // Create New
                if (appPool == null)
                {
                    msi.Log("Creating application pool '{0}'", AppPoolName);
                    appPool = Server.ApplicationPools.Add(AppPoolName);
                }

                msi.Log("Modifying pool properties: ManagedPipelineModeClassic={0}", ManagedPipelineModeClassic);
                // ManagedPipelineModeClassic true gives Classic, false gives Integrated.
                appPool.ManagedPipelineMode = ManagedPipelineModeClassic ? ManagedPipelineMode.Classic : ManagedPipelineMode.Integrated;
                // Always enable 32-bit mode here
                appPool.Enable32BitAppOnWin64 = true;
                appPool.ManagedRuntimeVersion = "v4.0";

                // Applying fix of OO 72547343 - Start proxy
                appPool.SetAttributeValue("startMode", "AlwaysRunning");
                // END fix of OO 72547343 - Start proxy

                if (IsPIM)
                {
                    // A zero TimeSpan turns off the idle-timeout shutdown and the time-based
                    // recycle for this pool.
                    appPool.ProcessModel.IdleTimeout = TimeSpan.Zero;
                    appPool.Recycling.PeriodicRestart.Time = TimeSpan.Zero;
                }

                // Both strings must be non-empty; otherwise the pool's current identity settings
                // are left as they are.
                if (Username != "" && Password != "")
                {
                    msi.Log("Modifying pool properties: username={0}", Username);
                    appPool.ProcessModel.IdentityType = ProcessModelIdentityType.SpecificUser;
                    appPool.ProcessModel.UserName = Username;
                    appPool.ProcessModel.Password = Password;
                }

                // This commit must come before the COM step, because the admin manager is a
                // separate object that works on the saved configuration, where a newly created
                // pool exists only after this write.
                Server.CommitChanges();

                // For Piphi and Master, need to use appHostwriteable object to 
                // change apppool idletimeoutaction to Suspend
                if (IsPIM)
                {
                    //IIS7 Doesnt provide API to set AppPool idleTimeoutAction field to anything but terminate
                    //We do not want the idle timeout action to terminate during the website idle timeout period
                    //Taking COM approach to change idle Timeout Action to Suspend
                    AppHostAdminLibrary.AppHostWritableAdminManager adminManagerObj = new AppHostAdminLibrary.AppHostWritableAdminManager();
                    // Opens the applicationPools section at the server level of applicationHost
                    // configuration for writing.
                    AppHostAdminLibrary.IAppHostElement appPoolsIAppHostElement = adminManagerObj.GetAdminSection("system.applicationHost/applicationPools", "MACHINE/WEBROOT/APPHOST");

                    // Scans every pool element by index and edits each one whose Name equals
                    // AppPoolName exactly.
                    for (int index = 0; index < appPoolsIAppHostElement.Collection.Count; index++)
                    {
                        AppHostAdminLibrary.IAppHostElement appPoolElement = appPoolsIAppHostElement.Collection[index];
                        string name = appPoolElement.Properties["Name"].StringValue;

                        if (name == AppPoolName)
                        {
                            AppHostAdminLibrary.IAppHostElement appPoolProcessModel = appPoolElement.GetElementByName("processModel");

                            // Modify applicationPool element's processModel IdleTimeOut Action to Suspend to support persistant socket connections
                            appPoolProcessModel.GetPropertyByName("idleTimeoutAction").Value = "Suspend";
                        }
                    }
                    // Writes the idleTimeoutAction change; it is separate from the ServerManager
                    // commit above.
                    adminManagerObj.CommitChanges();
                }
                bResults = true;
            }
            catch (Exception ex)
            {
                msi.Log("Failed to stop application pool: {0}", ex.Message);
            }

            return bResults;
        }

        /// <summary>
        /// Looks the pool up, removes it and commits. Any failure, including one caused by a pool
        /// that cannot be found, is logged and gives false.
        /// </summary>
        public override bool RemoveAppPool(string AppPoolName)
        {
            bool bResults = false;
            ApplicationPool appPool = null;

            try
            {
                appPool = Server.ApplicationPools[AppPoolName];
                Server.ApplicationPools.Remove(appPool);
                Server.CommitChanges();

                bResults = true;
            }
            catch (Exception ex)
            {
                msi.Log("Failed to remove application pool '{0}': {1}", AppPoolName, ex.Message);
            }

            return bResults;
        }

        /// <summary>
        /// Mirror of StopAppPool: true if the pool is already started or reaches Started within the
        /// polling, false on timeout or on a logged exception.
        /// </summary>
        public override bool StartAppPool(string AppPoolName)
        {
            bool bResults = false;

            try
            {
                msi.Log("Starting application pool {0}", AppPoolName);

                if (Server.ApplicationPools[AppPoolName].State == ObjectState.Started)
                {
                    return true;
                }

                Server.ApplicationPools[AppPoolName].Start();

                // Wait for state change
                if (WaitForAppPoolState(AppPoolName, ObjectState.Started))
                {
                    bResults = true;
                }
            }
            catch (Exception ex)
            {
                msi.Log("Failed to start application pool: {0}", ex.Message);
            }

            return bResults;
        }

        /// <summary>
        /// Returns the site's id, or 0 when the lookup or the Id read throws, as for a name with no
        /// site; callers such as RenameWebSite use 0 as "not found".
        /// </summary>
        public override Int64 FindWebSiteId(string WebSiteName)
        {
            Int64 SiteId = 0;

            try
            {
                SiteId = Server.Sites[WebSiteName].Id;
            }
            catch (Exception ex)
            {
                msi.Log("Error getting site id for web site {0}: {1}", WebSiteName, ex.Message);
            }

            return SiteId;
        }

        /// <summary>
        /// Adds a leading '/' to both paths, e.g. "docs" becomes "/docs", then renames every
        /// virtual directory of the site's root application whose path equals the old one,
        /// committing after each rename. It returns true if at least one directory was renamed; a
        /// site that cannot be found, no match, or a caught exception gives false. An empty or null
        /// path throws here, before the try.
        /// </summary>
        public override bool RenameVirtualDirectory(Int64 WebSiteId, string OldVirtualDirectoryPath, string NewVirtualDirectoryPath)
        {
            bool bResults = false;

            if (OldVirtualDirectoryPath[0] != '/')
            {
                OldVirtualDirectoryPath = "/" + OldVirtualDirectoryPath;
            }

            if (NewVirtualDirectoryPath[0] != '/')
            {
                NewVirtualDirectoryPath = "/" + NewVirtualDirectoryPath;
            }

            try
            {
                msi.Log("Looking for virtual directory {0} in site {1}", OldVirtualDirectoryPath, WebSiteId);
                Site webSite = FindSiteById(WebSiteId);
                if (webSite != null)
                {
                    // Only the virtual directories of the root application "/" are searched, and
                    // the path comparison is exact and case-sensitive.
                    foreach (VirtualDirectory vDir in webSite.Applications["/"].VirtualDirectories)
                    {
                        msi.Log("Checking {0}", vDir.Path);
                        if (vDir.Path == OldVirtualDirectoryPath)
                        {
                            msi.Log("Renaming {0} to {1}", vDir.Path, NewVirtualDirectoryPath);
                            vDir.Path = NewVirtualDirectoryPath;
                            Server.CommitChanges();
                            bResults = true;
                        }
                    }
                }
                else
                {
                    msi.Log("Site with id={0} not found", WebSiteId);
                }
            }
            catch (Exception ex)
            {
                msi.Log("Error renaming virtual directory {0} in site {1}: {2}", OldVirtualDirectoryPath, WebSiteId, ex.Message);
            }

            return bResults;
        }

        /// <summary>
        /// Adds a leading '/' to the path, removes the first matching virtual directory of the
        /// site's root application, and commits. No match or a site that cannot be found only logs;
        /// exceptions are logged and rethrown.
        /// </summary>
        public override void DeleteVirtualDirectory(Int64 WebSiteId, string VirtualDirectoryPath)
        {
            if (VirtualDirectoryPath[0] != '/')
            {
                VirtualDirectoryPath = "/" + VirtualDirectoryPath;
            }

            try
            {
                msi.Log("Looking for virtual directory {0} in site {1}", VirtualDirectoryPath, WebSiteId);
                Site webSite = FindSiteById(WebSiteId);
                if (webSite != null)
                {
                    Application app = webSite.Applications["/"];
                    foreach (VirtualDirectory vDir in app.VirtualDirectories)
                    {
                        msi.Log("Checking {0}", vDir.Path);
                        if (vDir.Path == VirtualDirectoryPath)
                        {
                            msi.Log("Removing {0}", vDir.Path);
                            app.VirtualDirectories.Remove(vDir);
                            Server.CommitChanges();
                            // Returning right after Remove also stops the foreach from continuing
                            // over the collection it has just changed.
                            return;
                        }
                    }
                }
                else
                {
                    msi.Log("Site with id={0} not found", WebSiteId);
                }
            }
            catch (Exception ex)
            {
                msi.Log("Error removing virtual directory {0} in site {1}: {2}", VirtualDirectoryPath, WebSiteId, ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Sets the physical path of the root virtual directory of the root application, which is
        /// the site's content folder. A site that cannot be found is only logged; errors are
        /// rethrown.
        /// </summary>
        public override void SetWebSitePath(Int64 WebSiteId, string NewPath)
        {
            try
            {
                Site webSite = FindSiteById(WebSiteId);
                if (webSite != null)
                {
                    webSite.Applications["/"].VirtualDirectories["/"].PhysicalPath = NewPath;
                    Server.CommitChanges();
                }
                else
                {
                    msi.Log("Site with id={0} not found", WebSiteId);
                }
            }
            catch (Exception ex)
            {
                msi.Log("Error setting path for web site {0}", ex.Message);
                throw ex;
            }

        }

        /// <summary>
        /// Reads the same root physical path that SetWebSitePath writes; it returns null when the
        /// site cannot be found or an exception is logged.
        /// </summary>
        public override string GetWebSitePath(Int64 WebSiteId)
        {
            try
            {
                Site webSite = FindSiteById(WebSiteId);
                if (webSite != null)
                {
                    return webSite.Applications["/"].VirtualDirectories["/"].PhysicalPath;
                }
                else
                {
                    msi.Log("Site with id={0} not found", WebSiteId);
                }
            }
            catch (Exception ex)
            {
                msi.Log("Error getting path for web site {0}", ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Returns null when no site has the id or the lookup fails.
        /// </summary>
        public override string GetWebSiteName(Int64 WebSiteId)
        {
            try
            {
                Site webSite = FindSiteById(WebSiteId);
                if (webSite != null)
                {
                    return webSite.Name;
                }
                else
                {
                    msi.Log("Site with id={0} not found", WebSiteId);
                }
            }
            catch (Exception ex)
            {
                msi.Log("Error getting name for web site {0}", ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Removes the site and commits; a site that cannot be found or any error is only logged,
        /// never thrown.
        /// </summary>
        public override void DeleteWebSite(Int64 WebSiteId)
        {
            try
            {
                Site webSite = FindSiteById(WebSiteId);
                if (webSite != null)
                {
                    Server.Sites.Remove(webSite);
                    Server.CommitChanges();
                }
                else
                {
                    msi.Log("Site with id={0} not found", WebSiteId);
                }
            }
            catch (Exception ex)
            {
                msi.Log("Error deleting web site {0}: {1}", WebSiteId, ex.Message);
            }
        }

        public override void SetWebSiteAuthenticationAnonymous(string WebSiteName, string ApplicationName, Boolean Enabled)
        {
            SetWebSiteAuthentication(WebSiteName, ApplicationName, Enabled, "anonymousAuthentication");
        }

        public override void SetWebSiteAuthenticationWindows(string WebSiteName, string ApplicationName, Boolean Enabled)
        {
            SetWebSiteAuthentication(WebSiteName, ApplicationName, Enabled, "windowsAuthentication");
        }

        public override void SetWebSiteAuthenticationBasic(string WebSiteName, string ApplicationName, Boolean Enabled)
        {
            SetWebSiteAuthentication(WebSiteName, ApplicationName, Enabled, "basicAuthentication");
        }

        /// <summary>
        /// Builds the configuration location path from the site and optional application, e.g.
        /// ("Default Web Site", "app") gives "Default Web Site/app", and an empty ApplicationName
        /// targets the site itself. It then sets the "enabled" attribute of the named
        /// authentication section there as "true" or "false", commits, and rethrows any error.
        /// </summary>
        private void SetWebSiteAuthentication(string WebSiteName, string ApplicationName, Boolean Enabled, string AuthAttribute)
        {
            try
            {
                string path = WebSiteName;

                if (ApplicationName != "")
                {
                    if (ApplicationName[0] != '/')
                    {
                        ApplicationName = "/" + ApplicationName;
                    }

                    path += ApplicationName;
                }

                msi.Log("Setting '{0}' authentication for '{1}' to {2}", AuthAttribute, path, Enabled.ToString());
                // The section is taken from applicationHost configuration at that location path,
                // not from the site's own web.config.
                ConfigurationSection authSection = Server.GetApplicationHostConfiguration().GetSection("system.webServer/security/authentication/" + AuthAttribute, path);
                authSection["enabled"] = Enabled == true ? "true" : "false";

                Server.CommitChanges();
            }
            catch (Exception ex)
            {
                msi.Log("Error setting anonymous authentication for web site{0}: {1}", WebSiteName, ex.Message);
                throw ex;
            }
        }


        //
        // Helper methods
        //

        private Boolean FindAppPoolId(string AppPoolName)
        {
            // Reports whether the pool exists by reading its Name; any exception from the lookup
            // counts as not found and is logged.
            try
            {
                string name = Server.ApplicationPools[AppPoolName].Name;
            }
            catch (Exception ex)
            {
                msi.Log("Error getting site id for application pool site {0}: {1}", AppPoolName, ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Searches the root-application virtual directories of every site for an exact path match
        /// and returns that site's id, or 0 if none matches. The path is not given a leading '/'
        /// here, unlike the rename and delete methods. The loop never breaks, so when several sites
        /// match, the last one scanned wins. An error in one site is logged and the scan moves on
        /// to the next site.
        /// </summary>
        public override Int64 FindWebSiteIdWithVirtualDirectory(string VirtualDirectoryPath)
        {
            Int64 siteId = 0;

            try
            {
                msi.Log("Looking for {0}", VirtualDirectoryPath);

                foreach (Site site in Server.Sites)
                {
                    try
                    {
                        foreach (VirtualDirectory item in site.Applications["/"].VirtualDirectories)
                        {
                            msi.Log("Checking virtual directory {0} in site {1}", item.Path, site.Id);
                            if (item.Path == VirtualDirectoryPath)
                            {
                                siteId = site.Id;
                                msi.Log("Found virtual directory {0} in site {1}", VirtualDirectoryPath, siteId);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        msi.Log("Exception (site id {0}): {1}", site.Id, ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                msi.Log("Error search for virtual directory {0}: {1}", VirtualDirectoryPath, ex.Message);
            }

            msi.Log("Returning site id {0}", siteId);
            return siteId;
        }

        /// <summary>
        /// Returns "" and an empty list when no site has that physical path. Otherwise it gives the
        /// site's name and the ports of only its https bindings, e.g. bindings http:80 and
        /// https:443 give [443].
        /// </summary>
        public override void FindWebSiteWithPhysicalPath(string PhysicalPath, out string Name, out List<Int64> Ports)
        {
            Name = "";
            Ports = new List<Int64>();

            Site site = FindSiteByPhysicalPath(PhysicalPath);

            if (site != null)
            {
                Name = site.Name;

                foreach (Binding binding in site.Bindings)
                {
                    if (binding.Protocol == "https")
                    {
                        Ports.Add(binding.EndPoint.Port);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the first binding matching both port and protocol, and commits only when one was
        /// removed. An unknown site name is not caught here, so the error reaches the caller.
        /// </summary>
        public override void RemoveWebSitePortBinding(string WebSiteName, string BindingProtocol, int BindingPort)
        {
            Site iisSite = Server.Sites[WebSiteName];
            Boolean bFound = false;

            foreach (Binding binding in iisSite.Bindings)
            {
                msi.Log("Found binding {0} {1}", binding.Protocol, binding.EndPoint.Port);
                if (binding.EndPoint.Port == BindingPort && binding.Protocol == BindingProtocol)
                {
                    msi.Log("Removing binding {0} {1}", binding.Protocol, binding.EndPoint.Port);
                    iisSite.Bindings.Remove(binding);
                    bFound = true;
                    // Leaving the loop at once is needed because the collection has just been
                    // changed during the foreach.
                    break;
                }
            }

            if (bFound)
            {
                Server.CommitChanges();
            }
        }

        /// <summary>
        /// If a binding with this port and protocol exists, only its certificate is replaced, and
        /// only when SSLCertHash is non-null; otherwise it is left unchanged. If none exists, an
        /// all-address binding is added, e.g. ("http", 80) gives "*:80:" over http, and https
        /// bindings get the certificate from the MY store. Errors are not caught here.
        /// </summary>
        public override void AddWebSitePortBinding(string WebSiteName, string BindingProtocol, int BindingPort, byte[] SSLCertHash)
        {
            Site iisSite = Server.Sites[WebSiteName];

            foreach (Binding binding in iisSite.Bindings)
            {
                msi.Log("Found binding {0} {1}", binding.Protocol, binding.EndPoint.Port);
                if (binding.EndPoint.Port == BindingPort && binding.Protocol == BindingProtocol)
                {
                    // Binding already exists
                    // Update cert
                    if (SSLCertHash != null)
                    {
                        binding.CertificateHash = SSLCertHash;
                        binding.CertificateStoreName = "MY";
                        Server.CommitChanges();
                    }
                    return;
                }
            }

            if (BindingProtocol == "https")
            {
                iisSite.Bindings.Add("*:" + BindingPort.ToString() + ":", SSLCertHash, "MY").Protocol = "https";
            }
            else
            {
                iisSite.Bindings.Add("*:" + BindingPort.ToString() + ":", BindingProtocol);
            }

            Server.CommitChanges();
        }
        #endregion

        #region Private Helper Methods
        /// <summary>
        /// Linear scan comparing ids; returns the first match, or null when none matches or
        /// enumeration throws.
        /// </summary>
        private Site FindSiteById(Int64 WebSiteId)
        {
            try
            {
                msi.Log("Looking for site {0}", WebSiteId);
                foreach (Site webSite in Server.Sites)
                {
                    if (webSite.Id == WebSiteId)
                    {
                        return webSite;
                    }
                }
            }
            catch (Exception ex)
            {
                msi.Log("Error search for site {0}: {1}", WebSiteId, ex.Message);
            }

            return null;
        }


        /// <summary>
        /// Normalises both paths with GetFullPath and a trailing backslash and compares them
        /// case-insensitively, so "C:\inetpub\wwwroot" matches "c:\InetPub\wwwroot\". The first
        /// matching site is returned. One try surrounds the whole loop, so an exception from any
        /// single site ends the search with null.
        /// </summary>
        private Site FindSiteByPhysicalPath(string SearchPath)
        {
            try
            {
                SearchPath = System.IO.Path.GetFullPath(SearchPath);
                EnsureEndingSlash(ref SearchPath);

                msi.Log("Looking for site with path {0} ({1})", SearchPath, Server.Sites.Count);
                foreach (Site webSite in Server.Sites)
                {
                    String sitePath = System.IO.Path.GetFullPath(webSite.Applications["/"].VirtualDirectories["/"].PhysicalPath);
                    msi.Log("Comparing site {0} {1}", webSite.Name, sitePath);

                    EnsureEndingSlash(ref sitePath);

                    if (sitePath.ToLower() == SearchPath.ToLower())
                    {
                        return webSite;
                    }
                }
            }
            catch (Exception ex)
            {
                msi.Log("Error search for site {0}: {1}", SearchPath, ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Appends a backslash only when one is missing, e.g. "C:\site" becomes "C:\site\", so
        /// paths with and without a trailing separator compare equal.
        /// </summary>
        private void EnsureEndingSlash(ref String Path)
        {
            if (!Path.EndsWith("\\"))
            {
                Path += "\\";
            }
        }

        /// <summary>
        /// Checks four of the component names; BASICAUTH and WINDOWSAUTH are not part of this
        /// check.
        /// </summary>
        public override bool VerifyRequiredComponents(out List<string> MissingComponents)
        {
            return (CheckComponents(new string[] { 
                IISCfg7.COMPONENT_ASPNET,
                IISCfg7.COMPONENT_MANAGEMENTCONSOLE,
                IISCfg7.COMPONENT_STATICCONTENT,
                IISCfg7.COMPONENT_HTTPREDIRECTION
            }, out MissingComponents));
        }

        /// <summary>
        /// Every name is tested with an exact, case-sensitive Contains against the registry list,
        /// and missing names are collected in input order. If the registry key cannot be opened,
        /// the installed list is empty, so every name is reported missing and false is returned.
        /// </summary>
        protected bool CheckComponents(string[] SearchComponents, out List<string> MissingComponents)
        {
            bool bSuccess = true;
            MissingComponents = new List<string>();

            List<string> installedComponents = GetInstalledComponents();

            foreach (string srchComponent in SearchComponents)
            {
                msi.Log("Checking component {0}", srchComponent);
                if (!installedComponents.Contains(srchComponent))
                {
                    msi.Log("Missing component {0}", srchComponent);
                    MissingComponents.Add(srchComponent);
                    bSuccess = false;
                }
            }

            return bSuccess;
        }

        //
        // Get list of installed IIS components from the registry
        // Pass HKEY_LOCAL_MACHINE, but we use it unsigned (64-bit)
        // KEY_WOW64_64KEY forces access to the 64-bit registry on 64-bit systems, and will fail on 32-bit systems
        //
        private static ulong HKEY_LOCAL_MACHINE = 0x80000002;
        private static int KEY_WOW64_64KEY = 0x00000100;

        private List<string> GetInstalledComponents()
        {
            List<string> returnValue = new List<string>();
            // The open call below narrows HKEY_LOCAL_MACHINE to int, which in the default
            // unchecked context makes 0x80000002 negative; IntPtr then sign-extends it, giving the
            // predefined-key handle form in 64-bit processes too.
            IntPtr keyHandle;

            //Open RegKey For Reads
            int retVal = RegOpenKeyExW(new IntPtr((int)HKEY_LOCAL_MACHINE),
                                       "Software\\Microsoft\\InetStp\\Components",
                                       0,
                                       KEY_WOW64_64KEY | 0x00020019, // KEY_READ
                                       out keyHandle);

            // Zero is ERROR_SUCCESS; any other Win32 error code is logged and the empty list is
            // returned.
            if (retVal == 0)
            {
                returnValue.AddRange(GetRegValueNames(keyHandle));
                msi.Log("Installed components: {0}", string.Join(",", returnValue.ToArray()));

                // The handle is closed only on this path, because only a successful open yields
                // one.
                RegCloseKey(keyHandle);
            }
            else
            {
                //If failed print the returned error designator
                msi.Log("Error: RegOpenKeyExW failed: {0}", retVal);
            }

            return returnValue;
        }

        /// <summary>
        /// Returns all the Registry value names for a given Key Handle
        /// </summary>
        /// <param name="KeyHandle">The Key Handle</param>
        /// <returns>List(String) Of value names</returns>
        private static List<string> GetRegValueNames(System.IntPtr KeyHandle)
        {
            // Enumerates value names by index from 0 until RegEnumValueW returns non-zero. That
            // covers the normal end of the values and any other failure, such as a name longer
            // than the buffer, which ends the list early.
            uint Index = 0;
            uint uiValueNameSize = 500;
            bool bContinue = true;
            List<string> ValueNames = new List<string>();

            IntPtr ValueName = Marshal.AllocHGlobal((int)uiValueNameSize);

            Index = 0;
            while (bContinue)
            {
                //Reset the ValueName buffer size
                uiValueNameSize = 500;

                // The size argument is in and out: the call overwrites it with the length of the
                // name it returned, which is why it is reset to 500 before every call.
                if (RegEnumValueW(KeyHandle,
                                  Index,
                                  ValueName,
                                  ref uiValueNameSize,
                                  IntPtr.Zero,
                                  IntPtr.Zero,
                                  IntPtr.Zero,
                                  IntPtr.Zero) == 0)
                {
                    // PtrToStringUni reads up to the terminating null that RegEnumValueW writes
                    // after the name.
                    string sName = Marshal.PtrToStringUni(ValueName);
                    ValueNames.Add(sName);
                }
                else
                {
                    bContinue = false;
                }

                Index++;
            }

            // The single buffer is reused for every index and freed once after the loop.
            Marshal.FreeHGlobal(ValueName);

            return (ValueNames);
        }

        /// <summary>
        /// Checks the pool state up to 20 times and sleeps 500 ms after each miss, so it gives up
        /// after about ten seconds; it returns true as soon as the state matches. Lookup exceptions
        /// are not caught here, so they reach StartAppPool or StopAppPool, which catch them.
        /// </summary>
        private Boolean WaitForAppPoolState(string AppPoolName, ObjectState WaitForState)
        {
            Boolean bResults = false;

            for (int i = 0; !bResults && i < 20; i++)
            {
                if (Server.ApplicationPools[AppPoolName].State != WaitForState)
                {
                    msi.Log("Application pool {0} not in requested state {1} yet", AppPoolName, WaitForState.ToString());
                    Thread.Sleep(500);
                }
                else
                {
                    bResults = true;
                }
            }

            return bResults;
        }

        /// <summary>
        /// Every method shares this one instance for the object's lifetime, so edits that one call
        /// made but did not commit stay in it and are written by the next CommitChanges from any
        /// method.
        /// </summary>
        private ServerManager Server
        {
            get
            {
                if (serverObj == null)
                {
                    serverObj = new ServerManager();
                }

                return (ServerManager)serverObj;
            }
        }

        #endregion
    }
}
