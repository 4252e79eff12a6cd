namespace Proxy.Mono.ClientSDK.PrxRC
	{
	using System;

	/// <summary>
	/// The low 16 bits hold the pixel format and the high 16 bits hold option flags such as
	/// BigEndian.
	/// </summary>
	[Flags]
	public enum BitmapFormatEnum : uint
		{
		/// <summary>
		/// BGR565
		/// </summary>
		RGB16Bit = 0x0001,
		RGB24Bit = 0x0002,
		RGB32Bit = 0x0004,
		RGB32BitAlphaNoneSkipFirst = 0x0008,
		

		/// <summary>
		/// clients running on a big endian machine can flag this to request big endian data
		/// </summary>
		BigEndian = 0x10000000,
		
		/// <summary>
		/// Masks separate the format bits from the flag bits.
		/// </summary>
		FormatMask = 0xffff,
		FlagMask = 0xffff0000
		}
	}
