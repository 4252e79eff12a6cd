/*
 * Admin password rule: the same as the connect password (0) or a different one (1).
 */
namespace Proxy.Common.Enums
{
    public enum RequiredAdminPassword
    {
        requireSameAsConnect = 0,
        requireDifferent
    }
}
