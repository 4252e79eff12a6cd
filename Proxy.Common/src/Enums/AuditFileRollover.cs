/*
 * Audit file rollover choices; Weekly's 168 is seven times Daily's 24.
 */
namespace Proxy.Common.Enums
{
    public enum AuditFileRollover
    {
        auditFileRolloverMin = 6,
        auditFileRolloverDaily = 24,
        auditFileRolloverWeekly = 168
    }
}
