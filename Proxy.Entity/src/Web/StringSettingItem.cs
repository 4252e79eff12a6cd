/*
 * A string-valued setting item in a SettingGroup.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class StringSettingItem : SettingItem<SettingGroup, string>
    {
        public StringSettingItem()
        {
        }

        /// <summary>
        /// Passes name, group and value straight to the base; the parameterless constructor leaves
        /// them unset.
        /// </summary>
        public StringSettingItem(string name, SettingGroup group, string value)
            : base(name, group, value)
        {
        }
    }
}
