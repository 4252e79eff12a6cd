/*
 * Runs the receive side of a session on a long-running task. It builds the inbound handler for the
 * current screen protocol, then interprets one command at a time from a ring-buffer stream, pacing
 * each step through PlaybackTimeKeeper. Start, RequestStop and WaitForStop share the task,
 * cancellation source and task state under a lock, and a continuation clears them when the task
 * ends. Protocol changes reported by the handler also switch the OutboundManager. Errors end the
 * loop and are raised through InboundError; an end of stream after a stop request passes silently.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Proxy.Mono.Transport.PrxNetClient;

namespace Proxy.Mono.ClientSDK.PrxRC
{
   internal class InboundManager : IRingBufferStreamWithReadTrackingReceiver
   {
      /// <summary>
      /// Carries the exception that ended the inbound task to InboundError subscribers; the
      /// parameterless constructor leaves it null.
      /// </summary>
      public class InboundErrorEventArgs : EventArgs
      {
         private Exception exception;

         public InboundErrorEventArgs ()
         {
            exception = null;
         }

         public InboundErrorEventArgs (Exception Exception)
         {
            exception = Exception;
         }

         public Exception Exception {
            get {
               return exception;
            }
         }
      }

      private Task inboundManagerTask;
      private Task inboundManagerCleanupTask;
      private CancellationTokenSource inboundManagerTaskCancel;
      private InboundHandler inboundHandler;
      private InboundTaskState inboundManagerTaskState;
      private OutboundManager outboundManager;
      private PlaybackTimeKeeper timeKeeper;

      public event EventHandler<InboundErrorEventArgs> InboundError;

      public InboundManager (OutboundManager Outbound, PlaybackTimeKeeper TimeKeeper)
      {
         outboundManager = Outbound;
         timeKeeper = TimeKeeper;
         inboundManagerTaskCancel = null;
         inboundManagerTask = null;
         inboundHandler = null;
         inboundManagerCleanupTask = null;
      }

      public void Start (RingBufferStreamWithReadTracking IncomingStream, PrxGraphicsDisplay Display)
      {
         lock (this) {
            try {
               // Waiting for the previous run's continuation keeps it from clearing the fields
               // this call is about to set.
               if (inboundManagerCleanupTask != null) {
                  inboundManagerCleanupTask.Wait ();
               }

               inboundManagerTaskState = new InboundTaskState (IncomingStream, Display);
               inboundManagerTaskCancel = new CancellationTokenSource ();
               // LongRunning requests a dedicated thread because the loop blocks on reads and
               // render waits for the whole session. The token only prevents a task that has not
               // started yet; the running loop polls IsCancellationRequested itself.
               inboundManagerTask = new Task (InboundManagerTask, inboundManagerTaskState, inboundManagerTaskCancel.Token, TaskCreationOptions.LongRunning);
               // This continuation runs however the task ended, including cancellation. It takes
               // no lock, so WaitForStop can hold the lock while waiting without blocking it.
               inboundManagerCleanupTask = inboundManagerTask.ContinueWith ((arg) => {
                  Debug.Log.WriteInfo (0x800000UL, "InboundManager: Task stopped"); /* UNLOC */
                  inboundManagerTaskState.Display = null;
                  inboundManagerTask = null;
                  inboundManagerTaskState = null;
                  inboundManagerTaskCancel = null;
               }
               );
               inboundManagerTask.Start ();
            } catch (Exception ex) {
               // The fields are reset before rethrowing, so a later Start does not see a
               // half-built run.
               inboundManagerTask = null;
               inboundManagerTaskCancel = null;
               inboundManagerTaskState = null;
               throw ex;
            } // try/catch
         } // lock
      }


      public void RequestStop ()
      {
         lock (this) {
            if (inboundManagerTask != null) {
               // Cancelling only signals the loop, which keeps reading until the stream is empty;
               // call WaitForStop to know it has finished.
               inboundManagerTaskCancel.Cancel ();
            }
         } // lock
      }

      public void WaitForStop ()
      {
         lock (this) {
            if (inboundManagerTask != null) {
               Debug.Log.WriteInfo (0x800000UL, "InboundManager.WaitForStop: Waiting for task to stop"); /* UNLOC */
               // Waits for the task itself; the continuation that clears the fields may still be
               // running afterwards.
               inboundManagerTask.Wait ();
               Debug.Log.WriteInfo (0x800000UL, "InboundManager.WaitForStop: Task stopped"); /* UNLOC */
            }
         }
      }

      public void SwitchMode (InboundTaskState TaskState)
      {
         // A mode without a case leaves the previous handler in place. OutboundManager is still
         // switched, and it throws for modes it does not handle, which ends the task through its
         // error path.
         switch (TaskState.CurrentMode) {
            case ScreenProtocol.DOS:
               inboundHandler = new InboundHandlerDOS (TaskState.ReadStream, TaskState.Display);
               break;
            case ScreenProtocol.UMSC:
               inboundHandler = new InboundHandlerSSP2007 (TaskState.ReadStream, TaskState.Display);
               break;
            case ScreenProtocol.Windows:
               inboundHandler = new InboundHandlerWindows (TaskState.ReadStream, TaskState.Display);
               break;
         }

         outboundManager.SwitchMode (TaskState.CurrentMode);
      }

      private void InboundManagerTask (object TaskStateObj)
      {
         InboundTaskState taskState = null;

         try {
            Debug.Log.WriteInfo (0x800000UL, "InboundManager.InboundManagerTask start"); /* UNLOC */
            taskState = (InboundTaskState)TaskStateObj;
            SwitchMode (taskState);
            timeKeeper.RendererPlaybackStarted ();
            // Registers this object as the stream's read-tracking receiver; BytesRead below
            // forwards the positions to the time keeper.
            taskState.ReadStream.SetReceiver (this);
            // After a stop request the loop keeps going while the stream still holds data, so
            // buffered commands are drained. It exits once the stop is requested and the stream is
            // empty, or when an exception is thrown.
            while (!inboundManagerTaskCancel.IsCancellationRequested || (inboundManagerTaskCancel.IsCancellationRequested && taskState.ReadStream.Length != 0)) {
               ScreenProtocol commandMode = inboundHandler.InterpretNextCommand ();
               // A command can report a different protocol; in that case the handler and the
               // outbound side are rebuilt before the next command is read.
               if (taskState.CurrentMode != commandMode) {
                  taskState.CurrentMode = commandMode;
                  SwitchMode (taskState);
               }
               // Do not pause if cancellation requested and end of stream
               if (inboundManagerTaskCancel.IsCancellationRequested == false) {
                  timeKeeper.PerformRenderWait ();
               }
            }
         } // try
         catch (EndOfStreamException ex) {
            // eat this exception - this is the graceful way to exit the receiver loop because we don't know in advance
            // how long the stream is
            if (!inboundManagerTaskCancel.IsCancellationRequested) {
               // A short read with no stop requested means the stream ended early, so it is
               // reported.
               NotifyError (ex);
            }
         } catch (UnsupportedScreenModeError usmex) {
            // With the time keeper enabled, an unsupported screen mode is reported as an
            // unsupported recording format instead.
            if (timeKeeper.Enabled) {
               NotifyError (new UnsupportedRecordingFormatError ());
            } else {
               NotifyError (usmex);
            }
         } catch (Exception ex) {
            NotifyError (ex);
         } finally {
            if (taskState != null) {
               // The receiver is cleared on every exit path, including errors.
               taskState.ReadStream.ClearReceiver ();
            }
         }
         Debug.Log.WriteInfo (0x800000UL, "InboundManagerTask exiting ( IsCancellationRequested={0} )", inboundManagerTaskCancel.IsCancellationRequested); /* UNLOC */
      }

      private void NotifyError (Exception Error)
      {
         // Raised on the inbound task's thread; if there are no subscribers, the error is dropped.
         if (InboundError != null) {
            InboundError (this, new InboundErrorEventArgs (Error));
         }
      }

      public void BytesRead (Int64 CurrentPosition)
      {
         timeKeeper.UpdateRendererDataPosition (CurrentPosition);
      }
   }
}
