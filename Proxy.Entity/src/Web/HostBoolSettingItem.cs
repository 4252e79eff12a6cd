/*
 * A host setting with a bool value that can also carry the caller's browser locale, set through
 * the inherited BrowserLocale.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class HostBoolSettingItem : SettingItem<HostSettingGroup, bool>
    {
        /// <summary>
        /// Kept because declaring the other constructor removes the implicit parameterless one.
        /// </summary>
        public HostBoolSettingItem()
        {
        }

        public HostBoolSettingItem(string name, HostSettingGroup group, bool value, string locale)
            : base(name, group, value)
        {
            BrowserLocale = locale;
        }
    }
}
