/*
 * A host setting with a string value; its constructor mirrors the int variant and takes no locale.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class HostStringSettingItem : SettingItem<HostSettingGroup, string>
    {
        public HostStringSettingItem()
        {
        }

        public HostStringSettingItem(string name, HostSettingGroup group, string value)
            : base(name, group, value)
        {
        }
    }
}
