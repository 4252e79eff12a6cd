/*
 * Numbered categories of securable gateway, group, workstation and host objects, counting up from
 * 1 in declaration order.
 */
namespace Proxy.Mono.Utility.PrxCom
{
	enum ProxySecurityType
	{
		sectypeGatewayDataServices = 1,
		sectypeGatewaySettings,
		sectypeGatewayOperations,
		sectypeGroupGroupAccess,
		sectypeGroupHostAccess,
		sectypeGroupSessionAccess,
		sectypeWorkstationHostAccess,
		sectypeWorkstationSessionAccess,
		sectypeHostService,
		sectypeHostAdmin,
		sectypeHostSettings,
		sectypeHostTSUsers
	}
}
