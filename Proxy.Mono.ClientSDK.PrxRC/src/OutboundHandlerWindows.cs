/*
 * Encodes mouse and keyboard input as small binary messages for the writer given to Init, which
 * must run before any send. Each message is built in a memory buffer, then copied to the writer
 * and flushed at once.
 */
using System.IO;
using System;
using Proxy.Mono.Transport.PrxNetClient.Asf;

namespace Proxy.Mono.ClientSDK.PrxRC
{
   public class OutboundHandlerWindows : IOutboundHandler
   {
      private BinaryWriter writer;

      public void Init (BinaryWriter Writer)
      {
         writer = Writer;
      }

      public void SendMouseMessage (MouseControl Event, MouseKeyState Flags, int X, int Y, int WheelData)
      {
         using (BinaryWriter mStream = new BinaryWriter (new MemoryStream (16))) {
            // Layout: a one-byte message code, a 16-bit payload length of 8, then event, X, Y and
            // wheel as 16-bit values, 11 bytes in all. Values outside 0 to 65535 wrap, so a wheel
            // delta of -120 is written as 65416.
            mStream.Write ((byte)18);
            mStream.Write ((UInt16)8);
            mStream.Write ((UInt16)Event);
            mStream.Write ((UInt16)X);
            mStream.Write ((UInt16)Y);
            mStream.Write ((UInt16)WheelData);
            mStream.Flush ();

            writer.Write (((MemoryStream)mStream.BaseStream).ToArray ());
            writer.Flush ();
         }
      }

      public void SendKeyboardMessage (byte WinVirtualKeyCode, uint RepetitionCount, bool KeyUp, ushort ScanCode)
      {
         Debug.Log.WriteInfo (0x800000UL, "KEYBOARD: {0} {1} {2} {3:x}", WinVirtualKeyCode, RepetitionCount, KeyUp ? "UP" : "DOWN", ScanCode);
         byte emuScanCode =  WinVirtualKeyCode;
         ushort uniCode = ScanCode;
         // Determine proper keyboard event up/down setting
         byte extKeyMode;
         if (KeyUp) {
            // The up/down state travels in this byte: 0x80 for a release, 0 for a press.
            extKeyMode = (byte)0x80;
         } else {
            extKeyMode = (byte)0x00;
         }
         using (BinaryWriter mStream = new BinaryWriter (new MemoryStream (16))) {
            // Same 11-byte layout as the mouse message: the code, length 8, the virtual-key byte,
            // the up/down byte, ScanCode as 16 bits and two zero words. RepetitionCount is only
            // logged.
            mStream.Write ((byte)17);
            mStream.Write ((UInt16)8);
            mStream.Write (emuScanCode);
            mStream.Write (extKeyMode);
            mStream.Write (uniCode);
            mStream.Write ((UInt16)0);
            mStream.Write ((UInt16)0);
            mStream.Flush ();
            writer.Write (((MemoryStream)mStream.BaseStream).ToArray ());
            writer.Flush ();
         }
      }
   }
}
