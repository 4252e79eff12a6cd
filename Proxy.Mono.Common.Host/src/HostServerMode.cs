namespace Proxy.Mono.Common.Host {
    public enum HostServerMode {
        /// <summary>
        /// Debug is -1 and Normal is 0, so the remaining modes count up from 1.
        /// </summary>
        Debug = -1,  // means use what was in settings.
        Normal = 0,
        TerminalServicesSession,
        HostOnDemand,
        HostOnDemandPinned,
        LoadTestSimulation,
        LoadTestSimulationNonTransient,
        TransientVDI,
    }
}
