/*
 * Setting item in a HostSettingGroup whose value is a ProxyNamedValueCollection; it adds no
 * members.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class ExtensionTagsItem : SettingItem<HostSettingGroup, ProxyNamedValueCollection>
    {
    }
}
