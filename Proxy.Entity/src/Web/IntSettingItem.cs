/*
 * The same int setting as the host variant, but keyed by SettingGroup instead of HostSettingGroup.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class IntSettingItem : SettingItem<SettingGroup, int>
    {
        public IntSettingItem()
        {
        }

        public IntSettingItem(string name, SettingGroup group, int value)
            : base(name, group, value)
        {
        }
    }
}
