namespace Proxy.Common.Enums
{
    /// <summary>
    /// Negative values are recording ids and non-negative values are live host kinds.
    /// hostTransienceLast aliases the highest value, 5, so keep it updated when values are added.
    /// </summary>
    public enum HostTransience
    {
        hostDeletedHostRecordingID = -100,//Internal purpose only
        hostTransientVDIRecordingID = -4,//used in External Recording only
        hostLoadTestSimulationRecordingID = -3,//Internal purpose only
        hostHostOnDemandRecordingID = -2,//Internal purpose only
        hostTerminalServicesRecordingID = -1,//Internal purpose only
        hostNormal = 0,
        hostTerminalServicesSession,
        hostHostOnDemand,
        hostLoadTestSimulation,
        hostTransientVDI,
        hostHostOnDemandPinned,
        hostTransienceLast = hostHostOnDemandPinned//Marker
    }

}
