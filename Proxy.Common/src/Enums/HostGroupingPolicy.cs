/*
 * Host grouping policies, numbered 0 to 3 in declaration order.
 */
namespace Proxy.Common.Enums
{
    public enum HostGroupingPolicy
    {
        hostgrouppolicyManagement = 0,
        hostgrouppolicyRuleGroupsOnly,
        hostgrouppolicyAdditiveOnly,
        hostgrouppolicyManageIfMatched
    }
}
