/*
 * Placeholder inbound handler for the Windows protocol. It keeps neither the stream nor the
 * display. Its InterpretNextCommand always throws UnsupportedScreenModeError, which InboundManager
 * reports directly, or as an unsupported recording format when playback timing is enabled.
 */
using System.IO;
using Proxy.Mono.Transport.PrxNetClient;

namespace Proxy.Mono.ClientSDK.PrxRC
{
   public class InboundHandlerWindows : InboundHandler
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="Proxy.Mono.ClientSDK.PrxRC.InboundHandlerWindows"/> class.
      /// This screen protocol is currently not implemented by the PrxRC library.
      /// </summary>
      /// <param name="InStream">Incoming stream.</param>
      /// <param name="Display">Display target.</param>
      public InboundHandlerWindows (Stream InStream, PrxGraphicsDisplay Display)
      {
      }

      /// <summary>
      /// Interprets the incoming screen protocol stream.
      /// </summary>
      /// <returns>The next command.</returns>
      public ScreenProtocol InterpretNextCommand ()
      {
         throw new UnsupportedScreenModeError ();
      }
   }
}
