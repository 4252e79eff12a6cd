/*
 * Kinds of host grouping rule, numbered 0 to 3 in order.
 */
namespace Proxy.Common.Enums
{
    public enum HostGroupingRuleType
    {
        hostgroupruleOrganizationalUnit = 0,
        hostgroupruleIPv4Address,
        hostgroupruleExtensionTag,
        hostgroupruleSecurityGroups
    }
}
