/*
 * Status reporting state: -1 error, 0 initializing, 1 ok.
 */
namespace Proxy.Mono.Common.Host {
    public enum StatusReportingModuleState {
        initializing = 0,
        error = -1,
        ok = 1,
    }
}
