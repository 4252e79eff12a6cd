/*
 * A host setting with a string value whose named constructor takes no value at all.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class HostSecureStringSettingItem : SettingItem<HostSettingGroup, string>
    {
        public HostSecureStringSettingItem()
        {
        }

        /// <summary>
        /// Passes only name and group, so no secret string is handed over through this constructor.
        /// </summary>
        public HostSecureStringSettingItem(string name, HostSettingGroup group)
            : base(name, group)
        {
        }
    }
}
