/*
 * Reads 4-byte pixels in machine byte order and reverses all four bytes for big-endian wire data.
 */
using System;

namespace Proxy.Mono.ClientSDK.PrxRC
{
	class HextileDecoderReader32Bit :
		HextileDecoderReader
	{
		public uint ConvertColorTo32(
			byte[] ColorBytes,
			int ColorBytesOffset )
		{
			uint _colorBytes = 0;

			// If BitConverter throws, for example when fewer than four bytes follow the offset,
			// the method returns 0.
			try
			{
				_colorBytes = BitConverter.ToUInt32(
					ColorBytes,
					ColorBytesOffset );
			}
			catch( Exception )
			{
			}

			return _colorBytes;
		}

		public uint ConvertPixelFormat(
			uint _pixel,
			bool PixelFormatBigEndian )
		{
			// Correct endiannes of the pixel if needed
			if( PixelFormatBigEndian )
			{
				_pixel = HextileDecoder.byteSwap( _pixel );
			}

			return _pixel;
		}

		public int BytesPerPixel
		{
			get
			{
				return 4;
			}
		}
	}
}
