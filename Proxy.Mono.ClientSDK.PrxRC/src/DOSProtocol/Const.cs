using System;

namespace Proxy.Mono.ClientSDK.PrxRC.DOSProtocol
	{
	public class Const
		{
		// text mode screen size limits
		public const Int32 MAX_TEXTSCREEN_WIDTH = 160;
		/// <summary>
		/// Text screens are limited to 160 rows and 160 columns.
		/// </summary>
		public const Int32 MAX_TEXTSCREEN_HEIGHT = 160;
		}
	}
