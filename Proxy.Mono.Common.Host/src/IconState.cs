/*
 * Icon states from 0, none, through 4, connected.
 */
namespace Proxy.Mono.Common.Host {
    public enum IconState {
        iconNone = 0,
        iconNotRunning,
        iconDisabled,
        iconNormal,
        iconConnected
    }
}
