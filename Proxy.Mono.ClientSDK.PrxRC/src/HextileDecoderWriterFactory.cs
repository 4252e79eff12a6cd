/*
 * Builds the HextileDecoderWriter for a BitmapFormatEnum value: the FormatMask bits pick the
 * writer class, and the BigEndian bit within FlagMask sets its BigEndian property. Any format
 * other than the four listed throws, so HextileDecoder's constructor fails for it.
 */
using System;

namespace Proxy.Mono.ClientSDK.PrxRC
{
	class HextileDecoderWriterFactory
	{
		public static HextileDecoderWriter Create(
			BitmapFormatEnum BitmapFormat )
		{
			HextileDecoderWriter _writer = null;

			// Flags are masked off first, so a big-endian variant selects the same writer as the
			// plain format.
			switch( BitmapFormat & BitmapFormatEnum.FormatMask )
			{
			case BitmapFormatEnum.RGB16Bit:
				{
					_writer = new RGBWriter16Bit();
					break;
				}
			case BitmapFormatEnum.RGB24Bit:
				{
					_writer = new RGBWriter24Bit();
					break;
				}
			case BitmapFormatEnum.RGB32Bit:
				{
					_writer = new RGBWriter32Bit();
					break;
				}
			case BitmapFormatEnum.RGB32BitAlphaNoneSkipFirst:
				{
					_writer = new RGBWriter32BitAlphaNoneSkipFirst();
					break;
				}
			default:
				{
					throw new Exception("Unknown bitmap format specified");
				}
			}

			// Check if the big endian flag has been passed
			if( ( ( BitmapFormat & BitmapFormatEnum.FlagMask ) & BitmapFormatEnum.BigEndian ) != 0 )
			{
				_writer.BigEndian = true;
			}

			return _writer;
		}
	}
}
