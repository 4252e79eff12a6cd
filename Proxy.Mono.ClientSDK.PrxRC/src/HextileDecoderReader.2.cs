/*
 * Describes a pixel source that converts color bytes or raw pixels to 32-bit values and reports
 * its bytes per pixel.
 */
namespace Proxy.Mono.ClientSDK.PrxRC
	{
	interface HextileDecoderReader
		{
		uint ConvertColorTo32(byte[] ColorBytes, int ColorBytesOffset);

		uint ConvertPixelFormat(uint _pixel, bool PixelFormatBigEndian);

		int BytesPerPixel
			{
			get;
			}
		}
	}
