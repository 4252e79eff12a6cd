/*
 * Holds the lazily built table that describes each editable identity-manager setting for a
 * settings UI, plus small carrier types for name/value rows. The table maps a setting key to an
 * entry whose get and put delegates read and write one SettingsModel property as text. A UI can
 * therefore list, show and store settings without code for each property. The table is built once,
 * on the first read of PIMSettingProperties under a lock, and then shared by all callers. A helper
 * turns user categories into display text.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace ProxyIdentityManager
{
    /// <summary>
    /// Static holder, so the settings table is one per process and is shared by every thread that
    /// reads it.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// Cached table. It stays null until the first read of PIMSettingProperties builds it, and
        /// in the code shown nothing sets it again after that.
        /// </summary>
        private static Dictionary<string, UIProperties> _pimProperties = null;
        /// <summary>
        /// Guards only the one-time build, so that threads reading the property at the same time
        /// produce a single table.
        /// </summary>
        private static object syncObjPIM = new object(); // Sync objects for multithreaded behavior

        /// <summary>
        /// The outer null test lets reads skip the lock once the table exists. The inner test,
        /// under the lock, stops a thread that waited on the lock from building a second dictionary
        /// and replacing the one the first thread stored.
        /// </summary>
        internal static Dictionary<string, UIProperties> PIMSettingProperties
        {
            get
            {
                if (_pimProperties == null)
                {
                    lock (syncObjPIM)
                    {
                        if (_pimProperties == null)
                            _pimProperties = InitializePIMSettings();
                    }
                }
                // Every caller gets the same dictionary instance, so a change made to it through
                // one caller is seen by all the others.
                return _pimProperties;
            }
        }

        /// <summary>
        /// Each value carries a label, a help text, a UIDataType hint and two delegates. String and
        /// URI entries pass text through unchanged. Boolean entries render with bool.ToString,
        /// giving "True" or "False", and parse with Convert.ToBoolean. That call accepts those
        /// words in any case and with surrounding whitespace, turns null into false, and throws
        /// FormatException for other text such as "1" or "yes".
        /// </summary>
        private static Dictionary<string, UIProperties> InitializePIMSettings()
        {
            // A repeated key in this initializer would throw ArgumentException while the table is
            // built, so each key must be unique. Lookups go by the key; UIName is only display
            // text.
            return new Dictionary<string, UIProperties>() {
                { "IdentityManagerRoot",
                  new UIProperties() {
                             UIName = "Identity Manager url",
                             UIDescription =  "Example: https://serveraddress/pim/",
                             UIDataType = UIDataType.isURI,
                             UIGetProp = (SettingsModel m) => { return m.IdentityManagerRoot; },
                             UIPutProp = (SettingsModel m, string s) => { m.IdentityManagerRoot = s; }
                  }
                },
                { "WebConsoleRootInternal",
                  new UIProperties() {
                             UIName = "Web Console url (internal network)",
                             UIDescription =  "Example: https://serveraddress/",
                             UIDataType = UIDataType.isURI,
                             UIGetProp = (SettingsModel m) => { return m.WebConsoleRootInternal; },
                             UIPutProp = (SettingsModel m, string s) => { m.WebConsoleRootInternal = s; }
                  }
                },
                { "WebConsoleRootExternal",
                  new UIProperties() {
                             UIName = "Web Console url (external network)",
                             UIDescription =  "Example: https://serveraddress/",
                             UIDataType = UIDataType.isURI,
                             UIGetProp = (SettingsModel m) => { return m.WebConsoleRootExternal; },
                             UIPutProp = (SettingsModel m, string s) => { m.WebConsoleRootExternal = s; }
                  }
                },
                { "UseLocalDomain",
                  new UIProperties() {
                             UIName = "Allow local Active Directory Login",
                             UIDescription =  "Set to TRUE to allow local Active Directory login",
                             UIDataType = UIDataType.isBoolean,
                             UIGetProp = (SettingsModel m) => { return m.UseLocalDomainAuthentication.ToString(); },
                             UIPutProp = (SettingsModel m, string s) => { m.UseLocalDomainAuthentication = Convert.ToBoolean(s); }
                  }
                },
                { "RequireLDAPS",
                  new UIProperties() {
                             UIName = "Use LDAPS for directory searches",
                             UIDescription =  "Set to TRUE to require use of LDAPS (LDAP over SSL) instead of unencrypted LDAP when accessing Active Directory",
                             UIDataType = UIDataType.isBoolean,
                             UIGetProp = (SettingsModel m) => { return m.RequireLDAPS.ToString(); },
                             UIPutProp = (SettingsModel m, string s) => { m.RequireLDAPS = Convert.ToBoolean(s); }
                  }
                },
                { "AllowMasterSSO",
                  new UIProperties() {
                             UIName = "Allow installed Master to Single Sign On",
                             UIDescription =  "Set to TRUE to allow installed Master to SSO with Windows login credentials; otherwise, requires browser-based login",
                             UIDataType = UIDataType.isBoolean,
                             UIGetProp = (SettingsModel m) => { return m.AllowMasterSingleSignOn.ToString(); },
                             UIPutProp = (SettingsModel m, string s) => { m.AllowMasterSingleSignOn = Convert.ToBoolean(s); }
                  }
                },
                { "PreferUPNname",
                  new UIProperties() {
                             UIName = "Prefer UPN name format",
                             UIDescription =  "Set to TRUE to prefer User Principal Name (user@domain) over SAM (DOMAIN\\user) account format",
                             UIDataType = UIDataType.isBoolean,
                             UIGetProp = (SettingsModel m) => { return m.PreferUPNname.ToString(); },
                             UIPutProp = (SettingsModel m, string s) => { m.PreferUPNname = Convert.ToBoolean(s); }
                  }
                },
                
                { "UseAzureAD",
                  new UIProperties() {
                             UIName = "Allow Azure AD login",
                             UIDescription =  "Set to TRUE to allow Azure AD login; Azure settings must be filled in",
                             UIDataType = UIDataType.isBoolean,
                             UIGetProp = (SettingsModel m) => { return m.UseAzureADAuthentication.ToString(); },
                             UIPutProp = (SettingsModel m, string s) => { m.UseAzureADAuthentication = Convert.ToBoolean(s); }
                  }
                },
                { "AzureADDomain",
                  new UIProperties() {
                             UIName = "Azure Domain",
                             UIDescription =  "This is the domain name of the directory containing the user accounts",
                             UIDataType = UIDataType.isString,
                             UIGetProp = (SettingsModel m) => { return m.AzureAD_azureDomain; },
                             UIPutProp = (SettingsModel m, string s) => { m.AzureAD_azureDomain = s; }
                  }
                },
                { "AzureADClientId",
                  new UIProperties() {
                             UIName = "Azure Application ID (aka Client ID)",
                             UIDescription =  "This is the Application ID found in the Azure management portal, under Application Registrations",
                             UIDataType = UIDataType.isString,
                             UIGetProp = (SettingsModel m) => { return m.AzureAD_ClientId; },
                             UIPutProp = (SettingsModel m, string s) => { m.AzureAD_ClientId = s; }
                  }
                },
                { "AzureADApplicationKey",
                  new UIProperties() {
                             UIName = "Azure Client Secret (aka Application Key)",
                             UIDescription =  "This is the application password found in the Azure management portal, under the Application Registration, Certificates and Secrets, Client Secrets",
                             UIDataType = UIDataType.isString,
                             UIGetProp = (SettingsModel m) => { return m.AzureAD_AppKey; },
                             UIPutProp = (SettingsModel m, string s) => { m.AzureAD_AppKey = s; }
                  }
                },
                { "ExternalLoginAllowed",
                  new UIProperties() {
                             UIName = "Allow access to Find a Desktop from External Addresses",
                             UIDescription =  "Set to FALSE to prevent users from logging into Web Console from external addresses",
                             UIDataType = UIDataType.isBoolean,
                             UIGetProp = (SettingsModel m) => { return m.ExternalLoginAllowed.ToString(); },
                             UIPutProp = (SettingsModel m, string s) => { m.ExternalLoginAllowed = Convert.ToBoolean(s); }
                  }
                }
            };
        }

        #region Helper Methods
        // Convert user category to display text for UI
        internal static string GetUserCategoryDisplay(ProxyUserCategory userCategory)
        {
            // Maps each of the five listed categories to its label. Any other value, such as an
            // integer cast to the enum with no matching member, falls through to "Unknown" instead
            // of throwing.
            switch (userCategory)
            {
                case ProxyUserCategory.usercatAdministrator:
                    return "Administrative";
                case ProxyUserCategory.usercatMaster:
                    return "Master";
                case ProxyUserCategory.usercatPersonal:
                    return "Personal";
                case ProxyUserCategory.usercatSystem:
                    return "System";
                case ProxyUserCategory.usercatLimitedAdmin:
                    return "Limited Administrator";
                default:
                    return "Unknown";
            }
        } // GetUserCategoryDisplay()
        #endregion
    } // class Settings

    /// <summary>
    /// Mutable pair of public fields. The parameterless constructor leaves Name and Value null
    /// until they are assigned.
    /// </summary>
    public class ProxyNameValuePair
    {
        public string Name;
        public string Value;
        public ProxyNameValuePair() { }
        public ProxyNameValuePair(string name, string value)
        {
            Name = name;
            Value = value;
        }
    } // class ProxyNameValuePair

    /// <summary>
    /// Adds no members to List, so every List operation, including duplicates and null entries,
    /// applies unchanged.
    /// </summary>
    public class ProxyNameValuePairCollection : List<ProxyNameValuePair>
    {
        public ProxyNameValuePairCollection() : base() { }
    } // ProxyNameValuePairCollection

    /// <summary>
    /// One row of named values, kept as an ordered list of pairs rather than a dictionary, so names
    /// may repeat.
    /// </summary>
    public class ProxyRow
    {
        public ProxyNameValuePairCollection Properties;
        public ProxyRow() : base()
        {
            // Created here so that a new row never starts with a null Properties, although the
            // public field can still be reassigned later.
            Properties = new ProxyNameValuePairCollection();
        }
    } // class ProxyRow

    /// <summary>
    /// Plain list of rows with no extra behavior of its own.
    /// </summary>
    public class ProxyRowCollection : List<ProxyRow>
    {
        public ProxyRowCollection() : base() { }
    } // class ProxyRowCollection
}
