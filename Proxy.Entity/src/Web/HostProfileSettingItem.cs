/*
 * Fixes SettingItem to a HostSettingGroup key whose value is a HostUserModeProfile.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class HostProfileSettingItem : SettingItem<HostSettingGroup, HostUserModeProfile>
    {
    }
}
