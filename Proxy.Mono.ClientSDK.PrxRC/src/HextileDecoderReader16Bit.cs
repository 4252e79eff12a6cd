/*
 * Reads 2-byte pixels into the low 16 bits of a uint and swaps those two bytes when the wire
 * format is big-endian.
 */
using System;

namespace Proxy.Mono.ClientSDK.PrxRC
{
	class HextileDecoderReader16Bit :
		HextileDecoderReader
	{
		public HextileDecoderReader16Bit()
		{
		}

		public uint ConvertColorTo32(
			byte[] ColorBytes,
			int ColorBytesOffset )
		{
			// BitConverter uses the machine's byte order, so wire byte order is handled separately
			// by ConvertPixelFormat.
			return BitConverter.ToUInt16( ColorBytes, ColorBytesOffset );
		}

		public uint ConvertPixelFormat(
			uint _pixel,
			bool PixelFormatBigEndian )
		{
			if( PixelFormatBigEndian )
			{
				// A single uint can be turned into only one word
				// and then converted using the byteSwap method
				_pixel = HextileDecoder.byteSwap( (ushort)_pixel );
			}

			return _pixel;
		}

		public int BytesPerPixel
		{
			get
			{
				return 2;
			}
		}
	}
}
