/*
 * Host run states, numbered 0 to 3 from not running to running and connected.
 */
namespace Proxy.Mono.Common.Host {
    public enum HostState {
        stateNotRunning,
        stateRunningDisabled,
        stateRunningNotConnected,
        stateRunningConnected,
    }
}
