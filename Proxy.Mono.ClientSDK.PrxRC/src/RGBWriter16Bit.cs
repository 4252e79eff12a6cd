/*
 * Writes the low 16 bits of a 32-bit colour into two bytes, in the order BigEndian picks;
 * bigEndian starts false.
 */
namespace Proxy.Mono.ClientSDK.PrxRC
{
	public class RGBWriter16Bit : HextileDecoderWriter
	{
		private bool bigEndian;

		public void ConvertColor32ToDestination(
			uint Color32,
			byte[] DestinationColor,
			int DestinationColorOffset )
		{
			// For Color32 0x00ABCDEF, big-endian writes CD then EF and little-endian writes EF
			// then CD; the upper 16 bits are dropped.
			if( bigEndian )
			{
				DestinationColor[DestinationColorOffset] =
					(byte)(( Color32 & 0x0000FF00) >> 8);

				DestinationColor[DestinationColorOffset + 1] =
					(byte)(Color32 & 0x000000FF );
			}
			else
			{
				DestinationColor[DestinationColorOffset] =
					(byte)(Color32 & 0x000000FF );

				DestinationColor[DestinationColorOffset + 1] =
					(byte)(( Color32 & 0x0000FF00) >> 8);
			}
		}

		public int BytesPerPixel
		{
			get
			{
				return 2;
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
