using System;

namespace Proxy.Mono.ClientSDK.PrxRC
	{
	/// <summary>
	/// (MDN) Reference : WM_MOUSEWHEEL https://msdn.microsoft.com/en-us/library/windows/desktop/ms645617(v=vs.85).aspx
	/// (MDN) Reference : WM_MOUSEMOVE https://msdn.microsoft.com/en-us/library/windows/desktop/ms645616(v=vs.85).aspx
	/// </summary>
	[Flags]
	public enum MouseKeyState
		{
		/// <summary>
		/// Values are bit flags and can be combined, for example MK_LBUTTON | MK_SHIFT gives
		/// 0x0005.
		/// </summary>
		NONE = 0, // 0 seems to be value for WM_MOUSEWHEEL and WM_MOUSEMOVE unless other keys are depressed

		/// <summary>
		/// The left mouse button is down.
		/// </summary>
		MK_LBUTTON = 0x0001,

		/// <summary>
		/// The right mouse button is down.
		/// </summary>
		MK_RBUTTON = 0x0002,

		/// <summary>
		/// The SHIFT key is down.
		/// </summary>
		MK_SHIFT = 0x0004,

		/// <summary>
		/// The CTRL key is down.
		/// </summary>
		MK_CONTROL = 0x0008,

		/// <summary>
		/// The middle mouse button is down.
		/// </summary>
		MK_MBUTTON = 0x0010,

		/// <summary>
		/// The first X button is down.
		/// 
		/// Windows 2000/XP: This value is not supported.
		/// </summary>
		MK_XBUTTON1 = 0x0020,

		/// <summary>
		/// The second X button is down.
		/// 
		/// Windows 2000/XP: This value is not supported.
		/// </summary>
		MK_XBUTTON2 = 0x0040
		}
	}
