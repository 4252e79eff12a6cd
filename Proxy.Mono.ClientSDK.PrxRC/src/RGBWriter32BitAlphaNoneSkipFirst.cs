/*
 * Writes a 32-bit colour as four bytes, with a zero pad byte in place of the top byte, ordered by
 * BigEndian.
 */
namespace Proxy.Mono.ClientSDK.PrxRC
{
	/// <summary>
	/// Works on all current platforms
	/// </summary>
	public class RGBWriter32BitAlphaNoneSkipFirst :
		HextileDecoderWriter
	{
		private bool bigEndian;

		public RGBWriter32BitAlphaNoneSkipFirst()
		{
			// Starts big-endian, unlike RGBWriter16Bit, which starts little-endian.
			bigEndian = true;
		}

		public void ConvertColor32ToDestination(
			uint Color32,
			byte[] DestinationColor,
			int DestinationColorOffset )
		{
			if( bigEndian )
			{
				// For Color32 0x00112233 this branch writes 00 11 22 33; the top byte of Color32
				// is never copied, and the pad byte is always 0.
				DestinationColor[DestinationColorOffset] = 0;

				DestinationColor[1 + DestinationColorOffset] =
					(byte)( ( Color32 & 0x00FF0000) >> 16 );

				DestinationColor[2 + DestinationColorOffset] =
					(byte)( ( Color32 & 0x0000FF00) >> 8 );

				DestinationColor[3 + DestinationColorOffset] =
					(byte)(Color32 & 0x000000FF);
			}
			else
			{
				// The same value here becomes 33 22 11 00.
				DestinationColor[3 + DestinationColorOffset] = 0;

				DestinationColor[2 + DestinationColorOffset] =
					(byte)( ( Color32 & 0x00FF0000) >> 16 );

				DestinationColor[1 + DestinationColorOffset] =
					(byte)( ( Color32 & 0x0000FF00) >> 8 );

				DestinationColor[DestinationColorOffset] =
					(byte)(Color32 & 0x000000FF);
			}
		}

		public int BytesPerPixel
		{
			get
			{
				return 4;
			}
		}

		public bool BigEndian
		{
			get
			{
				return bigEndian;
			}
			set
			{
				bigEndian = value;
			}
		}
	}
}
