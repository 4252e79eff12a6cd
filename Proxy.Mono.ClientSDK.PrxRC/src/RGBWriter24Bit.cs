/*
 * Writes the low three bytes of a 32-bit colour lowest first: 0x00332211 becomes bytes 11 22 33.
 */
namespace Proxy.Mono.ClientSDK.PrxRC
{
	public class RGBWriter24Bit :
		HextileDecoderWriter
	{
		private bool bigEndian;

		public void ConvertColor32ToDestination(
			uint Color32,
			byte[] DestinationColor,
			int DestinationColorOffset )
		{
			DestinationColor[DestinationColorOffset] =
				(byte)(Color32 & 0x000000FF);

			DestinationColor[1 + DestinationColorOffset] =
				(byte)( ( Color32 & 0x0000FF00) >> 8 );

			DestinationColor[2 + DestinationColorOffset] =
				(byte)( ( Color32 & 0x00FF0000) >> 16 );
		}

		public int BytesPerPixel
		{
			get
			{
				return 3;
			}
		}

		/// <summary>
		/// HextileDecoder reads this flag and skips its direct copy when it is set; the byte order
		/// written above is the same for both values.
		/// </summary>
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
