/*
 * Turns BytesPerPixel wire bytes into a 32-bit colour and optionally byte-swaps it.
 */
namespace Proxy.Mono.ClientSDK.PrxRC
{
	interface HextileDecoderReader
	{
		uint ConvertColorTo32(
			byte[] ColorBytes,
			int ColorBytesOffset );

		uint ConvertPixelFormat(
			uint _pixel,
			bool PixelFormatBigEndian );

		int BytesPerPixel
		{
			get;
		}
	}
}
