/*
 * Host permission modes numbered 0 to 2: none, grant and request.
 */
namespace Proxy.Common.Enums
{
    public enum HostPermission
    {
        permitNone = 0,
        permitGrant,
        permitRequest
    }
}
