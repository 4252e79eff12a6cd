using System;
using System.Diagnostics;
using System.IO;
using Proxy.Mono.Transport.PrxNetClient.Asf;

namespace Proxy.Mono.ClientSDK.PrxRC
{
   public class OutboundManager
   {
      private BinaryWriter outgoingStreamWriter;
      private IOutboundHandler outboundHandler;
      private ScreenProtocol lastMode;

      /// <summary>
      /// Initializes a new instance of the <see cref="Proxy.Mono.ClientSDK.PrxRC.OutboundManager"/> class.
      /// </summary>
      public OutboundManager ()
      {
         outgoingStreamWriter = null;
         lastMode = ScreenProtocol.DOS;
      }

      /// <summary>
      /// Sets the stream.
      /// </summary>
      /// <value>The stream.</value>
      public Stream Stream {
         set {
            if (value == null) {
               outgoingStreamWriter = null;
               outboundHandler = null;
            } else {
               outgoingStreamWriter = new BinaryWriter (value);
               SwitchMode (lastMode);
            }
         }
      }

      /// <summary>
      /// Switch modes (called when prx rc connects).
      /// </summary>
      /// <param name="NewMode">New mode.</param>
      public void SwitchMode (ScreenProtocol NewMode)
      {
         lastMode = NewMode;

         if (outgoingStreamWriter == null) {
            return;
         }

         switch (NewMode) {
            case ScreenProtocol.Windows:
               outboundHandler = new OutboundHandlerWindows ();
               outboundHandler.Init (outgoingStreamWriter);
               break;

            case ScreenProtocol.UMSC:
               outboundHandler = new OutboundHandlerWindows ();
               outboundHandler.Init (outgoingStreamWriter);
               break;

            case ScreenProtocol.DOS:
               outboundHandler = new OutboundHandlerDOS ();
               outboundHandler.Init (outgoingStreamWriter);
               break;   

            default:
               throw new System.NotImplementedException (string.Format ("Screen protocol {0} not implemented", NewMode.ToString ()));
         }
      }

      /// <summary>
      /// Event notifying of left button double click
      /// </summary>
      /// <param name="Flags">Flags.</param>
      /// <param name="point">Point.</param>
      public void OnLButtonDblClk (MouseKeyState Flags, Point point)
      {
         if (outboundHandler != null) {
            outboundHandler.SendMouseMessage (MouseControl.SF_MOVEMENT | MouseControl.SF_B1_DOWN, Flags, point.X, point.Y, 0);
         }
      }

      /// <summary>
      /// Event notifying of left button press
      /// </summary>
      /// <param name="Flags">Flags.</param>
      /// <param name="point">Point.</param>
      public void OnLButtonDown (MouseKeyState Flags, Point point)
      {
         if (outboundHandler != null) {
            outboundHandler.SendMouseMessage (MouseControl.SF_MOVEMENT | MouseControl.SF_B1_DOWN, Flags, point.X, point.Y, 0);
         }
      }

      /// <summary>
      /// Event notifying of left button release
      /// </summary>
      /// <param name="Flags">Flags.</param>
      /// <param name="point">Point.</param>
      public void OnLButtonUp (MouseKeyState Flags, Point point)
      {
         if (outboundHandler != null) {
            outboundHandler.SendMouseMessage (MouseControl.SF_MOVEMENT | MouseControl.SF_B1_UP, Flags, point.X, point.Y, 0);
         }
      }

      /// <summary>
      /// Event notifying of mouse movement
      /// </summary>
      /// <param name="Flags">Flags.</param>
      /// <param name="point">Point.</param>
      public void OnMouseMove (MouseKeyState Flags, Point point)
      {
         if (outboundHandler != null) {
            outboundHandler.SendMouseMessage (MouseControl.SF_MOVEMENT, Flags, point.X, point.Y, 0);
         }
      }

      /// <summary>
      /// Event notifying of right double click
      /// </summary>
      /// <param name="Flags">Flags.</param>
      /// <param name="point">Point.</param>
      public void OnRButtonDblClk (MouseKeyState Flags, Point point)
      {
         if (outboundHandler != null) {
            outboundHandler.SendMouseMessage (MouseControl.SF_MOVEMENT | MouseControl.SF_B2_DOWN, Flags, point.X, point.Y, 0);
         }
      }

      /// <summary>
      /// Event notifying of right button press
      /// </summary>
      /// <param name="Flags">Flags.</param>
      /// <param name="point">Point.</param>
      public void OnRButtonDown (MouseKeyState Flags, Point point)
      {
         if (outboundHandler != null) {
            outboundHandler.SendMouseMessage (MouseControl.SF_MOVEMENT | MouseControl.SF_B2_DOWN, Flags, point.X, point.Y, 0);
         }
      }

      /// <summary>
      /// Event notifying of right button release
      /// </summary>
      /// <param name="Flags">Flags.</param>
      /// <param name="point">Point.</param>
      public void OnRButtonUp (MouseKeyState Flags, Point point)
      {
         if (outboundHandler != null) {
            outboundHandler.SendMouseMessage (MouseControl.SF_MOVEMENT | MouseControl.SF_B2_UP, Flags, point.X, point.Y, 0);
         }
      }

      /// <summary>
      /// Event notifying of middle button double click
      /// </summary>
      /// <param name="Flags">Flags.</param>
      /// <param name="point">Point.</param>
      public void OnMButtonDblClk (MouseKeyState Flags, Point point)
      {
         if (outboundHandler != null) {
            outboundHandler.SendMouseMessage (MouseControl.SF_MOVEMENT | MouseControl.SF_B3_DOWN, Flags, point.X, point.Y, 0);
         }
      }

      /// <summary>
      /// Event notifying of middle button press
      /// </summary>
      /// <param name="Flags">Flags.</param>
      /// <param name="point">Point.</param>
      public void OnMButtonDown (MouseKeyState Flags, Point point)
      {
         if (outboundHandler != null) {
            outboundHandler.SendMouseMessage (MouseControl.SF_MOVEMENT | MouseControl.SF_B3_DOWN, Flags, point.X, point.Y, 0);
         }
      }

      /// <summary>
      /// Event notifying of middle button release
      /// </summary>
      /// <param name="Flags">Flags.</param>
      /// <param name="point">Point.</param>
      public void OnMButtonUp (MouseKeyState Flags, Point point)
      {
         if (outboundHandler != null) {
            outboundHandler.SendMouseMessage (MouseControl.SF_MOVEMENT | MouseControl.SF_B3_UP, Flags, point.X, point.Y, 0);
         }
      }

      /// <summary>
      /// Event notifying of mouse wheel movement
      /// </summary>
      /// <param name="Flags">Flags.</param>
      /// <param name="point">Point.</param>
      /// <param name="nDelta">N delta.</param>
      public void OnMouseWheel (MouseKeyState Flags, Point point, int nDelta)
      {
         if (outboundHandler != null) {
            outboundHandler.SendMouseMessage (MouseControl.SF_WHEEL, Flags, point.X, point.Y, nDelta);
         }
      }

      /// <summary>
      /// Event notifying of extended (side) button double click
      /// </summary>
      /// <param name="Flags">Flags.</param>
      /// <param name="point">Point.</param>
      /// <param name="Button">Button.</param>
      public void OnXButtonDblClk (MouseKeyState Flags, Point point, XButton Button)
      {
         if (outboundHandler != null) {
            outboundHandler.SendMouseMessage (Button == XButton.XBUTTON1 ? MouseControl.SF_B4_DOWN : MouseControl.SF_B5_DOWN, Flags, point.X, point.Y, 0);
         }
      }

      /// <summary>
      /// Event notifying of extended (side) button press
      /// </summary>
      /// <param name="Flags">Flags.</param>
      /// <param name="point">Point.</param>
      /// <param name="Button">Button.</param>
      public void OnXButtonDown (MouseKeyState Flags, Point point, XButton Button)
      {
         if (outboundHandler != null) {
            outboundHandler.SendMouseMessage (Button == XButton.XBUTTON1 ? MouseControl.SF_B4_DOWN : MouseControl.SF_B5_DOWN, Flags, point.X, point.Y, 0);
         }
      }

      /// <summary>
      /// Event notifying of extended (side) button release
      /// </summary>
      /// <param name="Flags">Flags.</param>
      /// <param name="point">Point.</param>
      /// <param name="Button">Button.</param>
      public void OnXButtonUp (MouseKeyState Flags, Point point, XButton Button)
      {
         if (outboundHandler != null) {
            outboundHandler.SendMouseMessage (Button == XButton.XBUTTON1 ? MouseControl.SF_B4_UP : MouseControl.SF_B5_UP, Flags, point.X, point.Y, 0);
         }
      }

      /// <summary>
      /// Event notifying of key press
      /// </summary>
      /// <param name="WinVirtualKeyCode">Win virtual key code.</param>
      /// <param name="RepetitionCount">Repetition count.</param>
      /// <param name="ScanCode">Scan code.</param>
      public void OnKeyDown (byte WinVirtualKeyCode, UInt32 RepetitionCount, UInt16 ScanCode)
      {
         if (outboundHandler != null) {
            outboundHandler.SendKeyboardMessage (WinVirtualKeyCode, RepetitionCount, false, ScanCode);
         }
      }

      /// <summary>
      /// Event notifying of key release
      /// </summary>
      /// <param name="WinVirtualKeyCode">Win virtual key code.</param>
      /// <param name="RepetitionCount">Repetition count.</param>
      /// <param name="ScanCode">Scan code.</param>
      public void OnKeyUp (byte WinVirtualKeyCode, UInt32 RepetitionCount, UInt16 ScanCode)
      {
         if (outboundHandler != null) {
            outboundHandler.SendKeyboardMessage (WinVirtualKeyCode, RepetitionCount, true, ScanCode);
         }
      }
   }


}
