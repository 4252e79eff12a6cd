/*
 * Gateway security models, numbered 0 through 3 in declaration order.
 */
namespace Proxy.Mono.Common.Host {
    public enum GatewaySecurityModel {
        securityModelNew = 0,
        securityModelSimple = 1,
        securityModelWindows = 2,
        securitymodelWindowsAuthOnly = 3,
    }
}
