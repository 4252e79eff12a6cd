/*
 * Admin password rule: 0 same as connect password, 1 different.
 */
namespace Proxy.Mono.Common.Host {
    public enum RequireAdminPassword {
        requireSameAsConnect=0,
        requireDifferent,
    }
}
