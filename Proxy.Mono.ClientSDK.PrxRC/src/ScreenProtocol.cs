/*
 * Names the four screen protocols: DOS, UMSC, Windows and VNC.
 */
namespace Proxy.Mono.ClientSDK.PrxRC
	{
	public enum ScreenProtocol
		{
		DOS,
		UMSC,
		Windows,
		VNC
		}
	}
