/*
 * A host setting with an int value; its constructors mirror the bool variant except that no locale
 * is taken.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class HostIntSettingItem : SettingItem<HostSettingGroup, int>
    {
        public HostIntSettingItem()
        {
        }

        public HostIntSettingItem(string name, HostSettingGroup group, int value)
            : base(name, group, value)
        {
        }
    }
}
