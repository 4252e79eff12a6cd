/*
 * Sends mouse and keyboard events to the host, writing through the BinaryWriter given to Init.
 */
using System.IO;
using static Proxy.Mono.ClientSDK.PrxRC.SSP2007Protocol;

namespace Proxy.Mono.ClientSDK.PrxRC
	{
	public interface IOutboundHandler
		{
		void Init(BinaryWriter Writer);

		void SendMouseMessage(MouseControl Event, MouseKeyState Flags, int X, int Y, int WheelData);

		void SendKeyboardMessage(byte WinVirtualKeyCode, uint RepetitionCount, bool KeyUp, ushort ScanCode);
		}
	}
