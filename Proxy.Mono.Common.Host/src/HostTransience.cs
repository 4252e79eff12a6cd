/*
 * Host kinds take 0 and up, while the negative values -1 to -4 are recording IDs.
 */
namespace Proxy.Mono.Common.Host {
    public enum HostTransience {
        hostTransientVDIRecordingID = -4,
        hostLoadTestSimulationRecordingID = -3,
        hostHostOnDemandRecordingID = -2,
        hostTerminalServicesRecordingID = -1,
        hostNormal = 0,
        hostTerminalServicesSession = 1,
        hostHostOnDemand,
        hostLoadTestSimulation,
        hostTransientVDI,
        hostHostOnDemandPinned,
        /// <summary>
        /// Last equals Pinned, which is 5 and the highest positive value.
        /// </summary>
        hostTransienceLast = hostHostOnDemandPinned
    }
}
