/*
 * A string-valued setting item in a SettingGroup.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class SecureStringSettingItem : SettingItem<SettingGroup, string>
    {
        public SecureStringSettingItem()
        {
        }

        /// <summary>
        /// Unlike StringSettingItem, this constructor takes no value, so only the name and group
        /// reach the base.
        /// </summary>
        public SecureStringSettingItem(string name, SettingGroup group)
            : base(name, group)
        {
        }
    }
}
