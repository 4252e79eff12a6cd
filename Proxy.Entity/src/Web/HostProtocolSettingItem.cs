/*
 * Fixes SettingItem to a HostSettingGroup key whose value is a HostProtocolDescriptor.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class HostProtocolSettingItem : SettingItem<HostSettingGroup, HostProtocolDescriptor>
    {
    }
}
