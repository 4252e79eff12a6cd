/*
 * Abstract base for the IIS configuration steps of an installation, with a factory that picks the
 * concrete class from the IIS major version. CreateInstance takes the version from the caller or
 * from the registry, rejects anything that does not parse or is below 7, and returns IISCfg7 for 7
 * and IISCfg8 otherwise. Every implementation receives the IMsi object at construction and keeps
 * it in a shared field. The shown IISCfg7 uses that object for logging and for error dialogs.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace ProxyHelperManaged
{
    /// <summary>
    /// IIS configuration for one major version of IIS; CreateInstance picks the class.
    /// </summary>
    public abstract class IISCfg
    {
        /// <summary>
        /// Installer session shared with derived classes; assigned by the constructor from the
        /// object given to CreateInstance.
        /// </summary>
        protected IMsi msi;

        protected IISCfg(IMsi MsiObj)
        {
            msi = MsiObj;
        }

        /// <summary>
        /// IISVersion is the major version as the installer holds it ("#10", or "10"); null reads
        /// it from IIS's W3SVC\Parameters MajorVersion. 7 gives IISCfg7, 8 and later IISCfg8;
        /// anything else throws.
        /// </summary>
        public static IISCfg CreateInstance(IMsi MsiObj, string IISVersion)
        {
            if (IISVersion == null)
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\W3SVC\Parameters"))
                {
                    // A missing Parameters key or MajorVersion value leaves IISVersion as an empty
                    // string, so the parse below fails and NotSupportedException is thrown rather
                    // than a NullReferenceException.
                    object major = key == null ? null : key.GetValue("MajorVersion");
                    IISVersion = major == null ? "" : major.ToString();
                }
            }
            int version;
            // TrimStart removes any leading '#' characters, so "#10" parses to 10; a value such as
            // "7.5" or "" fails int.TryParse and throws.
            if (!int.TryParse(IISVersion.TrimStart('#'), out version) || version < 7)
            {
                throw new NotSupportedException(string.Format("IIS version '{0}' is not supported.", IISVersion));
            }
            // The check above guarantees version is at least 7 here, so this two-way choice covers
            // every accepted value.
            return version == 7 ? new IISCfg7(MsiObj) : new IISCfg8(MsiObj);
        }

        public abstract void ConfigureWebSiteAsSSL(string WebSiteName, byte[] SSLCertHash, List<Int64> Ports = null);
        public abstract void ConfigureWebApplicationAppPool(string WebSiteName, string WebApplicationName, string AppPoolName);
        public abstract void RenameWebSite(string CurrentWebSiteName, string NewWebSiteName);
        public abstract void RenameWebSite(Int64 WebSiteId, string NewWebSiteName);
        public abstract void RenameAppPool(string CurrentAppPoolName, string NewAppPoolName);
        public abstract void StartWebSite(string WebSiteName);
        public abstract void StopWebSite(string WebSiteName);
        public abstract bool StopAppPool(string AppPoolName);
        public abstract bool CreateOrUpdateAppPool(string AppPoolName, bool ManagedPipelineModeClassic, string Username, string Password, bool IsPIM);
        public abstract bool RemoveAppPool(string AppPoolName);
        public abstract bool StartAppPool(string AppPoolName);
        /// <summary>
        /// IISCfg7 returns 0 when the site cannot be found, and its RenameWebSite treats 0 as "no
        /// such site".
        /// </summary>
        public abstract Int64 FindWebSiteId(string WebSiteName);
        public abstract bool RenameVirtualDirectory(Int64 WebSiteId, string OldVirtualDirectoryPath, string NewVirtualDirectoryPath);
        public abstract void DeleteVirtualDirectory(Int64 WebSiteId, string VirtualDirectoryPath);
        public abstract void SetWebSitePath(Int64 WebSiteId, string NewPath);
        public abstract string GetWebSitePath(Int64 WebSiteId);
        public abstract string GetWebSiteName(Int64 WebSiteId);
        public abstract void DeleteWebSite(Int64 WebSiteId);
        public abstract void SetWebSiteAuthenticationAnonymous(string WebSiteName, string ApplicationName, Boolean Enabled);
        public abstract void SetWebSiteAuthenticationWindows(string WebSiteName, string ApplicationName, Boolean Enabled);
        public abstract void SetWebSiteAuthenticationBasic(string WebSiteName, string ApplicationName, Boolean Enabled);
        public abstract Int64 FindWebSiteIdWithVirtualDirectory(string VirtualDirectoryPath);
        public abstract void FindWebSiteWithPhysicalPath(string PhysicalPath, out string Name, out List<Int64> Ports);
        public abstract void RemoveWebSitePortBinding(string WebSiteName, string BindingProtocol, int BindingPort);
        public abstract void AddWebSitePortBinding(string WebSiteName, string BindingProtocol, int BindingPort, byte[] SSLCertHash);
        public abstract bool VerifyRequiredComponents(out List<string> MissingComponents);
    }
}
