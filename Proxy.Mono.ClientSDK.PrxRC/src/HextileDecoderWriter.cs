/*
 * Writes a 32-bit colour into BytesPerPixel destination bytes; BigEndian is set by
 * HextileDecoderWriterFactory from the format flags.
 */
namespace Proxy.Mono.ClientSDK.PrxRC
{
	public interface HextileDecoderWriter
	{
		void ConvertColor32ToDestination(
			uint Color32,
			byte[] DestinationColor,
			int DestinationColorOffset );

		int BytesPerPixel
		{
			get;
		}

		bool BigEndian
		{
			get;
			set;
		}
	}
}
