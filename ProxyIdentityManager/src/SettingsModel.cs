/*
 * Loads the identity manager's stored settings and network configuration from the database into a
 * name-to-value map, and writes that map back. Typed properties read the map and fall back to
 * defaults when an entry is missing or cannot be parsed. InitializeSettingsFromDatabase fills the
 * map, the network strings and PIMConfigHash in one pass, so a model made with new starts empty
 * and unhashed. Setters write straight into the map under the stored key names, and
 * WriteSettingsToDatabase sends the map on. ComputePIMConfigHash rebuilds the hash from current
 * state on every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Proxy.Data;
using Proxy.Entity.Common;

namespace ProxyIdentityManager
{
    /// <summary>
    /// The identity manager's settings: the rows of PrxPIMSetting (named as in
    /// Settings.PIMSettingProperties), with defaults for those not stored, and the farm's network
    /// configuration.
    /// </summary>
    public class SettingsModel
    {
        /// <summary>
        /// Sorted ordinal keys give the hash a fixed line order, whatever order the database
        /// returns rows in.
        /// </summary>
        private readonly SortedDictionary<string, string> values = new SortedDictionary<string, string>(StringComparer.Ordinal);

        public string IdentityManagerRoot { get { return Get("IdentityManagerRoot", ""); } set { values["IdentityManagerRoot"] = value; } }
        public string WebConsoleRootInternal { get { return Get("WebConsoleRootInternal", ""); } set { values["WebConsoleRootInternal"] = value; } }
        public string WebConsoleRootExternal { get { return Get("WebConsoleRootExternal", ""); } set { values["WebConsoleRootExternal"] = value; } }
        /// <summary>
        /// Stored key names can differ from property names; this one is kept as UseLocalDomain.
        /// Setters store bool.ToString() text, "True" or "False", which GetBool parses back.
        /// </summary>
        public bool UseLocalDomainAuthentication { get { return GetBool("UseLocalDomain", true); } set { values["UseLocalDomain"] = value.ToString(); } }
        public bool RequireLDAPS { get { return GetBool("RequireLDAPS", false); } set { values["RequireLDAPS"] = value.ToString(); } }
        public bool AllowMasterSingleSignOn { get { return GetBool("AllowMasterSSO", false); } set { values["AllowMasterSSO"] = value.ToString(); } }
        public bool PreferUPNname { get { return GetBool("PreferUPNname", false); } set { values["PreferUPNname"] = value.ToString(); } }
        public bool UseAzureADAuthentication { get { return GetBool("UseAzureAD", false); } set { values["UseAzureAD"] = value.ToString(); } }
        public string AzureAD_azureDomain { get { return Get("AzureADDomain", ""); } set { values["AzureADDomain"] = value; } }
        public string AzureAD_ClientId { get { return Get("AzureADClientId", ""); } set { values["AzureADClientId"] = value; } }
        public string AzureAD_AppKey { get { return Get("AzureADApplicationKey", ""); } set { values["AzureADApplicationKey"] = value; } }
        public bool ExternalLoginAllowed { get { return GetBool("ExternalLoginAllowed", true); } set { values["ExternalLoginAllowed"] = value.ToString(); } }

        /// <summary>
        /// The name the Azure AD directory has among the account authorities: its domain.
        /// </summary>
        public string AzureAD_AuthorityUIName { get { return AzureAD_azureDomain; } }

        public string TrustedDeviceList { get; set; } = "";
        public string LocalNetworkAddresses { get; set; } = "";
        public string LocalNetworkAddressExceptions { get; set; } = "";

        /// <summary>
        /// The hash of the settings as the site started with them.
        /// </summary>
        public string PIMConfigHash { get; set; }

        /// <summary>
        /// A hash of the stored settings and network configuration, to notice a change in the
        /// database.
        /// </summary>
        public string ComputePIMConfigHash
        {
            get
            {
                var text = new StringBuilder();
                foreach (var pair in values)
                {
                    // Each stored entry becomes a line such as "RequireLDAPS=True". Defaults that
                    // were never stored add nothing, so only stored rows change the hash.
                    text.Append(pair.Key).Append('=').Append(pair.Value).Append('\n');
                }
                // The three network strings follow, split by newlines but not labelled.
                text.Append(TrustedDeviceList).Append('\n').Append(LocalNetworkAddresses).Append('\n').Append(LocalNetworkAddressExceptions);
                using (var sha = SHA256.Create())
                {
                    // Returns the SHA-256 of the UTF-8 text as Base64, which is 44 characters.
                    return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(text.ToString())));
                }
            }
        }

        private string Get(string name, string defaultValue)
        {
            string value;
            // A missing key and a stored null both give the default.
            return values.TryGetValue(name, out value) && value != null ? value : defaultValue;
        }

        private bool GetBool(string name, bool defaultValue)
        {
            bool value;
            // An absent or unparseable value such as "yes" gives the default. bool.TryParse
            // ignores case, so "TRUE" reads as true.
            return bool.TryParse(Get(name, ""), out value) ? value : defaultValue;
        }

        public static SettingsModel InitializeSettingsFromDatabase()
        {
            var model = new SettingsModel();
            using (var config = new PrxConfigDataManager())
            {
                foreach (ProxyConfig setting in config.GetAllPIMSetting())
                {
                    // A repeated key overwrites the earlier row.
                    model.values[setting.Key] = setting.Value;
                }
                config.GetNetworkConfiguration(out string networkAddresses, out string networkAddressExceptions, out string trustedDeviceList);
                model.LocalNetworkAddresses = networkAddresses;
                model.LocalNetworkAddressExceptions = networkAddressExceptions;
                model.TrustedDeviceList = trustedDeviceList;
            }
            // The hash is taken after the network strings are set, so it covers them as well.
            model.PIMConfigHash = model.ComputePIMConfigHash;
            return model;
        }

        public void WriteSettingsToDatabase()
        {
            // Only the map is passed on; the network strings and the hash are not written here.
            Database.SetPIMSettings(values);
        }
    }
}
