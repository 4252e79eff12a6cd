/*
 * Boolean setting in a HostSettingGroup that also carries supported and preferred cipher strings.
 * The full constructor hands name, group and value to the base, then sets the two cipher strings
 * and the inherited BrowserLocale. The parameterless constructor leaves them null.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class EncryptionSettingItem : SettingItem<HostSettingGroup, bool>
    {
        public EncryptionSettingItem()
        {
        }

        public EncryptionSettingItem(string name, HostSettingGroup group, bool value, string supportedCiphers, string preferredCiphers, string locale)
            : base(name, group, value)
        {
            SupportedCiphers = supportedCiphers;
            PreferredCiphers = preferredCiphers;
            BrowserLocale = locale;
        }

        public string SupportedCiphers { get; set; }

        public string PreferredCiphers { get; set; }
    }
}
