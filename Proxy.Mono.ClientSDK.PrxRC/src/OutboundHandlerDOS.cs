/*
 * Outbound handler for the DOS protocol. It accepts the writer and the input events but writes
 * nothing, so input is dropped in this mode.
 */
using System.IO;

namespace Proxy.Mono.ClientSDK.PrxRC
{
   internal class OutboundHandlerDOS : IOutboundHandler
   {
      public void Init (BinaryWriter Writer)
      {
      }

      public void SendMouseMessage (MouseControl Event, MouseKeyState Flags, int X, int Y, int WheelData)
      {
      }

      public void SendKeyboardMessage (byte WinVirtualKeyCode, uint RepetitionCount, bool KeyUp, ushort ScanCode)
      {
      }
   }


}
