/*
 * String-valued setting item in a SettingGroup that adds an AutoRecordingEnabled flag.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class AutoRecordingGroupsList : SettingItem<SettingGroup, string>
    {
        public bool AutoRecordingEnabled { get; set; }
    }
}
