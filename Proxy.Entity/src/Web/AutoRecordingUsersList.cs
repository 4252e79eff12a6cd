/*
 * Setting item whose value is a ProxyAccountCollection, with a DataState kept alongside it.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class AutoRecordingUsersList : SettingItem<SettingGroup, ProxyAccountCollection>
    {
        public DataState DataState { get; set; }
    }
}
