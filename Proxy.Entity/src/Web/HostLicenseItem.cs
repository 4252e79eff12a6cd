/*
 * Fixes SettingItem to a HostSettingGroup key whose value is a HostLicense.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class HostLicenseItem : SettingItem<HostSettingGroup, HostLicense>
    {
    }
}
