/*
 * Setting item in a SettingGroup whose value is a ProxySDKv10.AuditRollover; it adds no members.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class AuditFileRolloverSettingItem : SettingItem<SettingGroup, ProxySDKv10.AuditRollover>
    {
    }
}
