/*
 * Interprets the next inbound command and returns a ScreenProtocol value.
 */
namespace Proxy.Mono.ClientSDK.PrxRC
	{
	public interface InboundHandler
		{
		ScreenProtocol InterpretNextCommand();
		}
	}
