using System;

namespace Proxy.Mono.ClientSDK.PrxRC
	{
	/// <summary>
	/// (MDN) Reference : WM_MOUSEWHEEL https://msdn.microsoft.com/en-us/library/windows/desktop/ms645617(v=vs.85).aspx
	/// (MDN) Reference : WM_MOUSEMOVE https://msdn.microsoft.com/en-us/library/windows/desktop/ms645616(v=vs.85).aspx
	/// </summary>
	[Flags]
	public enum MouseControl : ushort
		{
		/// <summary>
		/// mouse movement is flagged when the data xy are valid
		/// </summary>
		SF_MOVEMENT = 0x0001,

		/// <summary>
		/// Each button has separate down and up bits, so one event can report a press and a
		/// release.
		/// </summary>
		SF_B1_DOWN = 0x0002,
		SF_B1_UP = 0x0004,

		SF_B2_DOWN = 0x0008,
		SF_B2_UP = 0x0010,

		SF_B3_DOWN = 0x0020,
		SF_B3_UP = 0x0040,

		SF_B4_DOWN = 0x0080,
		SF_B4_UP = 0x0100,

		SF_B5_DOWN = 0x0200,
		SF_B5_UP = 0x0400,



		/// <summary>
		/// the data is a wheel movement on the z-axis
		/// </summary>
		SF_WHEEL = 0x0800,    

		/// <summary>
		/// if specified, the coordinates are in virtual screen units,
		/// 0,0 is the top left corner and 0x10000,0x10000 is the bottom right corner
		/// </summary>
		SF_ABSOLUTE = 0x8000,

		/// <summary>
		/// Mask of every button down and up bit; it excludes movement, wheel and absolute.
		/// </summary>
		SF_BUTTONS = SF_B1_DOWN | SF_B1_UP | SF_B2_DOWN | SF_B2_UP | SF_B3_DOWN | SF_B3_UP | SF_B4_DOWN | SF_B4_UP | SF_B5_DOWN | SF_B5_UP,
		}
	}
