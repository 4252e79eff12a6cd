/*
 * Gateway control mode: -1 auto, 0 never, 1 always; auto is the only negative value.
 */
namespace Proxy.Mono.Common.Host {
    public enum GatewayControlMode {
        controlmodeAuto = -1,
        controlmodeNever = 0,
        controlmodeAlways = 1,
    }
}
