/*
 * Window appearance: 0 hide, 2 icon; value 1 is unassigned.
 */
namespace Proxy.Mono.Common.Host {
    public enum WindowAppearance {
        windowHide = 0,
        windowIcon = 2
    }
}
