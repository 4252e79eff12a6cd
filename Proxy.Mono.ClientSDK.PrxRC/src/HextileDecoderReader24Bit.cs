/*
 * Assembles 3-byte pixels with the first byte lowest: bytes 11 22 33 become 0x332211.
 */
namespace Proxy.Mono.ClientSDK.PrxRC
{
	class HextileDecoderReader24Bit : HextileDecoderReader
	{
		public uint ConvertColorTo32(
			byte[] ColorBytes,
			int ColorBytesOffset )
		{
			return (uint) ColorBytes[2 + ColorBytesOffset] << 16 |
				(uint) ColorBytes[1 + ColorBytesOffset] << 8 |
				(uint) ColorBytes[ColorBytesOffset];
		}

		public uint ConvertPixelFormat(
			uint _pixel,
			bool PixelFormatBigEndian )
		{
			// No swap is done for either flag value.
			return _pixel;
		}

		public int BytesPerPixel
		{
			get
			{
				return 3;
			}
		}
	}
}
