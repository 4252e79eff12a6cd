/*
 * Plays a small recording through RemoteControlApplication and checks what it draws, the
 * PlaybackStateChanged sequence and the reported length. The recording is written by
 * RecordingFile.Recording to a temporary file. SDK events complete TaskCompletionSource objects,
 * and each await on them is bounded by Within. One test drives PlaybackTimeKeeper directly.
 * Another opens a file that does not exist. Tests that create a file close the viewer and delete
 * the file in finally, even when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using Proxy.Mono.ClientSDK.PrxRC;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Transport.TransportDisk;
using Xunit;

namespace Viewer.Tests
{
    /// <summary>
    /// A recording file played by the viewer SDK (042) through the disk transport (044).
    /// </summary>
    public class PlaybackTests
    {
        /// <summary>
        /// The limit on every event or render wait, so that an event which never comes fails the
        /// test instead of hanging it.
        /// </summary>
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(15);

        static async Task Within(Task task)
        {
            // WhenAny returns whichever task ends first; if the delay wins, the Same check fails.
            // Otherwise the next await rethrows any exception the task holds, such as one set by
            // ConnectFailed.
            Assert.Same(task, await Task.WhenAny(task, Task.Delay(Timeout)));
            await task;
        }

        /// <summary>A recording on disk, in a temporary file: a red frame, then a blue one 2 s later.</summary>
        static string RedThenBlueRecording()
        {
            // The tests that open a file from disk call this before connecting.
            TransportDiskReader.Initialize();
            string path = Path.GetTempFileName();
            // blockBTime 200 hundredths puts block B (blue) at 2000 ms and makes the header's
            // elapsed time 200 + 40 = 240 hundredths. That is the 2400 ms length checked after
            // playback ends.
            File.WriteAllBytes(path, Transport.Tests.RecordingFile.Recording(
                ScreenData.RecordedFrame(Color.Red, 64, 48), ScreenData.RecordedFrame(Color.Blue, 64, 48), 200));
            return path;
        }

        [Fact]
        public async Task ARecordingOnDiskDrawsItsFramesPausesResumesSeeksAndEnds()
        {
            string path = RedThenBlueRecording();
            var rc = new RemoteControlApplication();
            try
            {
                var display = new TestDisplay();
                var states = new List<PlaybackStateEnum>();
                // Continuations run asynchronously, so code after an await does not run inline on
                // the thread raising the SDK event.
                var connected = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                var ended = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                var seekComplete = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                rc.ConnectSucceeded += (s, e) => connected.TrySetResult(true);
                rc.ConnectFailed += (s, e) => connected.TrySetException(e.Exception);
                rc.PlaybackStateChanged += (s, e) =>
                {
                    // The lock is needed because events may arrive on SDK threads while the test
                    // thread reads the list.
                    lock (states) states.Add(e.PlaybackState);
                    if (e.PlaybackState == PlaybackStateEnum.Stopped) ended.TrySetResult(true);
                };
                rc.SeekComplete += (s, e) => seekComplete.TrySetResult(true);
                rc.Display = display;
                Task red = display.WhenRendered(10, 10, Color.Red);
                Task blue = display.WhenRendered(10, 10, Color.Blue);

                // At four times the speed the second frame, 2 s in, would be drawn half a second
                // after the first.
                rc.ChangePlaybackSpeed(4);
                rc.ConnectToRecordingSessionOnDisk(path);
                await Within(connected.Task);
                await Within(red);
                // After the pause, one second is twice the half second at which blue would appear
                // at 4x speed. Blue not being drawn shows that the pause held.
                rc.Pause();
                await Task.Delay(1000);
                Assert.False(blue.IsCompleted);

                // A seek while paused, then play on, as 001 does it.
                rc.Seek(2);
                await Within(seekComplete.Task);
                rc.Resume();
                await Within(blue);
                await Within(ended.Task);
                Assert.Equal(2400u, rc.RecordingSessionLength);
                lock (states)
                {
                    // Seeking is reported between two Paused states because the seek happens while
                    // paused; Stopped follows the last block.
                    Assert.Equal("Playing,Paused,Seeking,Paused,Playing,Stopped", string.Join(",", states));
                }
            }
            finally
            {
                rc.Close();
                File.Delete(path);
            }
        }

        [Fact]
        public async Task ARecordingOpenedAgainOnTheSameViewerReportsItsPlayback()
        {
            string path = RedThenBlueRecording();
            var rc = new RemoteControlApplication();
            try
            {
                var states = new List<PlaybackStateEnum>();
                var playing = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                var ended = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                var disconnected = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                rc.PlaybackStateChanged += (s, e) =>
                {
                    lock (states) states.Add(e.PlaybackState);
                    if (e.PlaybackState == PlaybackStateEnum.Playing) playing.TrySetResult(true);
                    if (e.PlaybackState == PlaybackStateEnum.Stopped) ended.TrySetResult(true);
                };
                rc.Disconnected += (s, e) => disconnected.TrySetResult(true);
                rc.Display = new TestDisplay();
                rc.ChangePlaybackSpeed(4);

                rc.ConnectToRecordingSessionOnDisk(path);
                await Within(ended.Task);
                // The second connect only happens once Disconnected has fired, so it starts from a
                // closed viewer.
                rc.Close();
                await Within(disconnected.Task);

                // New sources are needed because the first ones are already complete, and
                // TrySetResult on them would be ignored.
                playing = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                ended = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                rc.ConnectToRecordingSessionOnDisk(path);
                await Within(playing.Task);
                lock (states)
                {
                    // NoConnection, between the two runs, comes from the Close call.
                    Assert.Equal("Playing,Stopped,NoConnection,Playing", string.Join(",", states));
                }
            }
            finally
            {
                rc.Close();
                File.Delete(path);
            }
        }

        [Fact]
        public void AfterASeekTheRendererWaitsUntilTheNextSlotIsDue()
        {
            var keeper = new PlaybackTimeKeeper();
            // Enabled is turned off again in finally, even if an assertion fails.
            keeper.Enabled = true;
            try
            {
                keeper.ReceivedMediumStart();
                // A seek to 10 s, the medium restarted there, then a slot at 10 s and one at 11 s.
                keeper.Seek(10);
                keeper.ReceivedMediumStart();
                keeper.ReceivedTime(10000);
                keeper.QueuedBytes(100);
                keeper.ReceivedTime(11000);
                keeper.QueuedBytes(100);
                Assert.Equal(PlaybackTimeKeeperStateEnum.Playing, keeper.State);

                // The renderer has drawn the 10 s slot; the 11 s one is due a second later.
                keeper.UpdateRendererDataPosition(100);
                var watch = Stopwatch.StartNew();
                keeper.PerformRenderWait();
                // Roughly one second is expected; the range allows for timer slack on a busy
                // machine.
                Assert.InRange(watch.ElapsedMilliseconds, 700, 5000);
            }
            finally
            {
                keeper.Enabled = false;
            }
        }

        [Fact]
        public async Task AMissingRecordingFileFailsTheConnection()
        {
            TransportDiskReader.Initialize();
            var rc = new RemoteControlApplication();
            var failed = new TaskCompletionSource<Exception>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Starting at Playing means the NoConnection assertion only passes if a state event
            // actually arrived.
            PlaybackStateEnum state = PlaybackStateEnum.Playing;
            rc.ConnectFailed += (s, e) => failed.TrySetResult(e.Exception);
            rc.PlaybackStateChanged += (s, e) => state = e.PlaybackState;
            rc.Display = new TestDisplay();

            // A fresh GUID name makes it practically certain that no such file exists.
            rc.ConnectToRecordingSessionOnDisk(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".rec"));
            await Within(failed.Task);
            var error = Assert.IsAssignableFrom<PrxNetClientException>(failed.Task.Result);
            Assert.Equal(Proxy.Mono.Utility.PrxCom.HRESULT.E_NETSESSION_HOST_NOT_FOUND, error.HResult);
            Assert.Equal(PlaybackStateEnum.NoConnection, state);
        }
    }
}
