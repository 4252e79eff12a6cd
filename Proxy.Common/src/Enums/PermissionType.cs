/*
 * Permission filter: all (0), explicit (1) or inherited (2).
 */
namespace Proxy.Common.Enums
{
    public enum PermissionType
    {
        All = 0,
        Explicit,
        Inherited
    }
}
