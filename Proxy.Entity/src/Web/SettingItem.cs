using System;

namespace Proxy.Entity.Web
{
    /// <summary>
    /// One named setting of a gateway (grouped by SettingGroup) or a host (by HostSettingGroup).
    /// </summary>
    public class SettingItem<TGroup, T>
    {
        private T m_Value;

        public SettingItem()
        {
        }

        public SettingItem(string name, TGroup group)
        {
            Name = name;
            Group = group;
        }

        public SettingItem(string name, TGroup group, T value)
            : this(name, group)
        {
            Value = value;
        }

        public string Name { get; set; }

        public TGroup Group { get; set; }

        public string BrowserLocale { get; set; }

        /// <summary>Setting the value marks it set (ValueSet), so an unset write-only value is left alone.</summary>
        public T Value
        {
            get { return m_Value; }
            set { m_Value = value; ValueSet = true; }
        }

        public bool ValueSet { get; private set; }
    }
}
