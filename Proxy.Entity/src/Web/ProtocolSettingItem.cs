/*
 * Fixes SettingItem to a SettingGroup key whose value is a GatewayProtocolDescriptor.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class ProtocolSettingItem : SettingItem<SettingGroup, GatewayProtocolDescriptor>
    {
    }
}
