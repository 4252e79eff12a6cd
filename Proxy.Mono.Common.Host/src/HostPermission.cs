/*
 * Host permission values: 0 none, 1 grant, 2 request.
 */
namespace Proxy.Mono.Common.Host {
    public enum HostPermission {
        permitNone = 0,
        permitGrant = 1,
        permitRequest = 2,
    }
}
