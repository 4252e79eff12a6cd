/*
 * Fixes SettingItem to a HostSettingGroup key whose value is a DiagnoticsItemCollection.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class HostDiagnoticsItem : SettingItem<HostSettingGroup, DiagnoticsItemCollection>
    {
    }
}
