/*
 * Fixes SettingItem to a HostSettingGroup key and a bare int value, adding no members.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class HostNotificationsSettingItem : SettingItem<HostSettingGroup, int>
    {
    }
}
