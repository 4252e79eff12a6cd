/*
 * Writes all four bytes of a 32-bit colour, least significant first unless BigEndian is set:
 * 0x44332211 becomes bytes 11 22 33 44, or 44 33 22 11 when big-endian.
 */
namespace Proxy.Mono.ClientSDK.PrxRC
{
	public class RGBWriter32Bit :
		HextileDecoderWriter
	{
		/// <summary>
		/// Set by HextileDecoderWriterFactory; when it is set, HextileDecoder also converts every
		/// pixel instead of block copying.
		/// </summary>
		private bool bigEndian;

		public void ConvertColor32ToDestination(
			uint Color32,
			byte[] DestinationColor,
			int DestinationColorOffset )
		{
			// Each branch writes exactly four bytes from the offset, so the caller must leave room
			// for all of them.
			if( bigEndian )
			{
				DestinationColor[DestinationColorOffset + 3] =
					(byte)(Color32 & 0x000000FF);

				DestinationColor[DestinationColorOffset + 2] =
					(byte)( ( Color32 & 0x0000FF00) >> 8 );

				DestinationColor[DestinationColorOffset + 1] =
					(byte)( ( Color32 & 0x00FF0000) >> 16 );

				DestinationColor[DestinationColorOffset] =
					(byte)( ( Color32 & 0xFF000000) >> 24 );
			}
			else
			{
				DestinationColor[DestinationColorOffset] =
					(byte)(Color32 & 0x000000FF);

				DestinationColor[DestinationColorOffset + 1] =
					(byte)( ( Color32 & 0x0000FF00) >> 8 );

				DestinationColor[DestinationColorOffset + 2] =
					(byte)( ( Color32 & 0x00FF0000) >> 16 );

				DestinationColor[DestinationColorOffset + 3] =
					(byte)( ( Color32 & 0xFF000000) >> 24 );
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
