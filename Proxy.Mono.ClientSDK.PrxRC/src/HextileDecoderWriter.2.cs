/*
 * Describes a pixel destination that writes 32-bit colors into byte arrays, with a settable byte
 * order.
 */
namespace Proxy.Mono.ClientSDK.PrxRC
	{
	public interface HextileDecoderWriter
		{
		void ConvertColor32ToDestination(uint Color32, byte[] DestinationColor, int DestinationColorOffset);

		bool BigEndian
			{
			get;
			set;
			}

		int BytesPerPixel
			{
			get;
			}
		}
	}
