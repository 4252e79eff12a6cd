/*
 * Boolean setting item in a SettingGroup. The parameterless constructor leaves every value at its
 * default, while the other passes name, group and value to the base and then sets the locale.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class BoolSettingItem : SettingItem<SettingGroup, bool>
    {
        public BoolSettingItem()
        {
        }

        public BoolSettingItem(string name, SettingGroup group, bool value, string locale)
            : base(name, group, value)
        {
            // BrowserLocale is inherited from SettingItem and is set here because the base
            // constructor does not receive it.
            BrowserLocale = locale;
        }
    }
}
