/*
 * Two access modes, stored as 0 and 1: grant-all-except and deny-all-except.
 */
namespace Proxy.Mono.Common.Host {
    public enum AccessMode {
        GrantAllExcept = 0,
        DenyAllExcept = 1
    }
}
