/*
 * Host access states: 0 permit, 1 locked, 2 time.
 */
namespace Proxy.Mono.Common.Host {
    public enum HostAccess {
        accessPermit = 0,
        accessLocked = 1,
        accessTime = 2,
    }
}
