/*
 * Fixes SettingItem to a SettingGroup key and a plain string value, adding no members.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class HodExtensionTagSettingItem : SettingItem<SettingGroup, string>
    {
    }
}
