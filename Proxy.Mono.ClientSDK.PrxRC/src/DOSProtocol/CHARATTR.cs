/*
 * Holds one text-screen cell as a character byte and an attribute byte.
 */
namespace Proxy.Mono.ClientSDK.PrxRC.DOSProtocol
	{
	public struct CHARATTR
		{
		public byte ch;
		public byte attr;
		}
	}
