namespace Proxy.Common.Enums
{
    /// <summary>
    /// This is interpreted ProxySecurityType from proxconfig. Primary terms standing for what it functionally used for
    /// </summary>
    public enum ProxySecurityType
    {
        sectypeGatewayDataServices = 1,
        sectypeGatewaySettings = 2,
        sectypeGatewayOperations = 3,
        sectypeGroupGroupAccess = 4,
        sectypeGroupHostAccess = 5,
        sectypeGroupSessionAccess = 6,
        sectypeWorkstationHostAccess = 7,
        sectypeWorkstationSessionAccess = 8,
        sectypeHostService = 9,
        sectypeHostAdmin = 10,
        sectypeHostSettings = 11,
        sectypeHostTSUsers = 12,
        sectypeGatewayAutoRecording = 13,
        // The names the gateway SDK (047) and its security library (048) use.
        GatewayData = sectypeGatewayDataServices,
        GatewaySettings = sectypeGatewaySettings,
        GatewayOperations = sectypeGatewayOperations,
        GroupGroup = sectypeGroupGroupAccess,
        GroupHost = sectypeGroupHostAccess,
        GroupSession = sectypeGroupSessionAccess,
        WksHost = sectypeWorkstationHostAccess,
        WksSession = sectypeWorkstationSessionAccess
    }
}
