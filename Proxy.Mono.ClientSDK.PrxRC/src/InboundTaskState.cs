/*
 * Holds what the inbound task needs across mode switches: the stream it reads, the display it
 * draws on and the protocol currently being decoded. The protocol starts as DOS and is updated by
 * InboundManager when a command reports another mode. The display is settable so the task's
 * continuation can release it.
 */
namespace Proxy.Mono.ClientSDK.PrxRC
{
   public class InboundTaskState
   {
      private RingBufferStreamWithReadTracking readStream;
      private PrxGraphicsDisplay display;
      private ScreenProtocol currentMode;

      public InboundTaskState (RingBufferStreamWithReadTracking ReadStream, PrxGraphicsDisplay Display)
      {
         readStream = ReadStream;
         display = Display;
         currentMode = ScreenProtocol.DOS; // force a mode switch on first iteration
      }

      public RingBufferStreamWithReadTracking ReadStream {
         get {
            return readStream;
         }
      }

      public PrxGraphicsDisplay Display {
         get {
            return display;
         }
         set {
            display = value;
         }
      }

      public ScreenProtocol CurrentMode {
         get {
            return currentMode;
         }
         set {
            currentMode = value;
         }
      }
   }
}
