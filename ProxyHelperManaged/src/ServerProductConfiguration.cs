using Microsoft.Win32;
using Proxy.Log;
using System;
using System.Collections.Generic;
using System.Security.AccessControl;

namespace ProxyHelperManaged
{
    /// <summary>
    /// <para>This code manages the Proxy server installation settings that are stored in the
    /// Windows registry.</para>
    ///
    /// <para>It provides a simple, uncomplicated interface that abstracts away the
    /// details of how to store and retrieve these settings. the upside is ease-of-use,
    /// the downside is that this is a kind of private mini-database, a technical
    /// debt that should be paid off in a future version.
    /// </para>
    /// </summary>
    ///
    public class ServerProductConfiguration
    {
        private RegistryKey productConfigurationKey;

        /// <summary>
        /// ReadOnly opens the key with ExecuteKey rights, so the setters would fail; pass false to
        /// create or open it for writing. Any failure throws and no instance is created.
        /// </summary>
        public ServerProductConfiguration(string SubKey, bool ReadOnly=true)
        {
            bool ok = false;
            if (ReadOnly)
            {
                ok = Open(SubKey, out productConfigurationKey);
            }
            else
            {
                ok = Create(SubKey, out productConfigurationKey);
            }
            if (!ok)
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// Returns false, with the key null, when the key is missing or access is denied;
        /// exceptions are logged, not rethrown.
        /// </summary>
        private bool Open(string SubKey, out RegistryKey ProductConfigurationKey)
        {
            bool retVal = false;
            ProductConfigurationKey = null;
            try
            {
                ProductConfigurationKey = Registry.LocalMachine.OpenSubKey(SubKey, RegistryKeyPermissionCheck.Default, RegistryRights.ExecuteKey);
                if (ProductConfigurationKey != null)
                {
                    retVal = true;
                }
                else
                {
                    LogManager.SymeVio.WriteInfo("Could not open key {0}", SubKey);
                }
            }
            catch (Exception exc)
            {
                LogManager.SymeVio.WriteInfo("Failure: {0}", exc.Message);
                // eat exceptions, just return false;
            }
            return retVal;
        }

        /// <summary>
        /// CreateSubKey opens the key if it already exists, so existing values are kept.
        /// </summary>
        private bool Create(string SubKey, out RegistryKey ProductConfigurationKey)
        {
            bool retVal = false;
            ProductConfigurationKey = null;
            try
            {
                LogManager.SymeVio.WriteInfo("creating key {0}", SubKey);
                ProductConfigurationKey = Registry.LocalMachine.CreateSubKey(SubKey);
                if (ProductConfigurationKey != null)
                {
                    retVal = true;
                }
                else
                {
                    LogManager.SymeVio.WriteInfo("Failed to create key: {0}", SubKey);
                }
            }
            catch (Exception exc)
            {
                LogManager.SymeVio.WriteInfo("Failure: {0}", exc.Message);
                // eat exceptions, just return false;
            }
            return retVal;
        }

        /// <summary>
        /// This will be the SQL instance to use for hosting the Proxy database.
        /// </summary>
        public string SqlInstance
        {
            // Returns null when the value is not set.
            get
            {
                return (string)productConfigurationKey.GetValue(CommonHelper.REG_NAM_SQLINSTANCE);
            }
            set
            {
                productConfigurationKey.SetValue(CommonHelper.REG_NAM_SQLINSTANCE, value);
            }
        }

        public string SqlDatabase
        {
            get
            {
                return (string)productConfigurationKey.GetValue(CommonHelper.REG_NAM_SQLDATABASE);
            }
            set
            {
                productConfigurationKey.SetValue(CommonHelper.REG_NAM_SQLDATABASE, value);
            }
        }

        /// <summary>
        /// This will be the main directory where the server will be hosted.
        /// </summary>
        public string ProgramDir
        {
            get
            {
                return (string)productConfigurationKey.GetValue(CommonHelper.REG_NAM_PROGRAMDIR);
            }
            set
            {
                productConfigurationKey.SetValue(CommonHelper.REG_NAM_PROGRAMDIR, value);
            }
        }

        /// <summary>
        /// The name of the IIS Site where the ProxyAgent server is installed.
        /// </summary>
        public string SecureSiteName
        {
            get
            {
                return (string)productConfigurationKey.GetValue(CommonHelper.REG_NAM_SECURESITE_NAME);
            }
            set
            {
                productConfigurationKey.SetValue(CommonHelper.REG_NAM_SECURESITE_NAME, value);
            }
        }

        /// <summary>
        /// Stored as one comma-separated string, for example 443,8443 reads back as [443, 8443].
        /// </summary>
        public List<long> SecureSitePort
        {
            get 
            {
                // An unset value makes val null and Split throws. Non-numeric parts make
                // long.Parse throw.
                String val = (string)productConfigurationKey.GetValue(CommonHelper.REG_NAM_SECURESITE_PORT);
                List<long> ports = new List<long>();
                foreach (string portStr in val.Split(','))
                {
                    ports.Add(long.Parse(portStr));
                }
                return ports;
            }
            // An empty list writes "", which the getter cannot parse back.
            set 
            {
                // prepare to save
                string portStr = "";
                foreach (long port in value)
                {
                    if (portStr != "")
                    {
                        portStr += ",";
                    }
                    portStr += port.ToString();
                }
                productConfigurationKey.SetValue(CommonHelper.REG_NAM_SECURESITE_PORT, portStr);
            }
        }

        /// <summary>
        /// The name of the secure app pool we created.  Note that if we were to
        /// later change the code so that it would always use the default app pool,
        /// then we would simply not save the app pool name value in the registry,
        /// and this property would return null.
        /// </summary>
        public string SecureSiteAppPool
        {
            get { return (string)productConfigurationKey.GetValue(CommonHelper.REG_NAM_SECURESITE_APPPOOL); }
            set { productConfigurationKey.SetValue(CommonHelper.REG_NAM_SECURESITE_APPPOOL, value); }
        }

        public byte[] CertificateHash
        {
            get
            {
                // Null when no hash is stored.
                return (byte[])productConfigurationKey.GetValue(CommonHelper.REG_NAM_CERTIFICATE_HASH);
            }
            set
            {
                productConfigurationKey.SetValue(CommonHelper.REG_NAM_CERTIFICATE_HASH, value, RegistryValueKind.Binary);
            }
        }

        /// <summary>
        /// Throws if the value does not exist.
        /// </summary>
        public void DeleteCertificateHash()
        {
            productConfigurationKey.DeleteValue(CommonHelper.REG_NAM_CERTIFICATE_HASH);
        }

    }
}
