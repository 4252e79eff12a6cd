/*
 * Receives the current stream position whenever bytes are read.
 */
namespace Proxy.Mono.ClientSDK.PrxRC
	{
	public interface IRingBufferStreamWithReadTrackingReceiver
		{
		void BytesRead(long CurrentPosition);
		}
	}
