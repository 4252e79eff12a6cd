/*
 * Key suppression choices: 0 always, 1 permit, 2 never.
 */
namespace Proxy.Mono.Common.Host {
    public enum SuppressKeys {
        suppressAlways = 0,
        suppressPermit = 1,
        suppressNever = 2,
    }
}
