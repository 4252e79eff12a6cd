/*
 * Screen blanking choices, stored as 0 always, 1 permit, 2 never.
 */
namespace Proxy.Mono.Common.Host {
    public enum BlankScreen {
        blankAlways = 0,
        blankPermit = 1,
        blankNever  = 2,
    }
}
