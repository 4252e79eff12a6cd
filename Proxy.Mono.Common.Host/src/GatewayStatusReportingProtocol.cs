/*
 * Status reporting protocol versions: 0 original, 1 the v8_10_1 variant.
 */
namespace Proxy.Mono.Common.Host {
    public enum GatewayStatusReportingProtocol {
        statusReportingProtocolOriginal = 0,
        statusReportingProtocolv8_10_1 = 1
    }
}
