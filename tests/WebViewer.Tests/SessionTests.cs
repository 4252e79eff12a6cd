/*
 * Plays a recording written to a temporary file through WebRC and checks its pictures and playback
 * states, then checks that the two CryptoV6 key agreements reach the same key. Events are awaited
 * through tasks from When, each subscribed before the step that raises it, and WithTimeout bounds
 * every wait.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Proxy.Mono.Transport.Security;
using Proxy.WebApps.ClientSDK.WebRC;
using Session.Tests;
using Viewer.Tests;
using Xunit;
using static Transport.Tests.RecordingFile;

namespace WebViewer.Tests
{
    /// <summary>
    /// WebRC's sessions: a host watched, a recording played, the key agreement.
    /// </summary>
    public class SessionTests
    {
        /// <summary>
        /// Completes on the first raise and ignores later ones; continuations run asynchronously,
        /// so the awaiting test never runs inside the raiser's handler.
        /// </summary>
        static Task When(Action<EventHandler> subscribe)
        {
            var raised = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            subscribe((s, e) => raised.TrySetResult(true));
            return raised.Task;
        }

        /// <summary>
        /// What a host sends at each start of its screen medium: the switch to SSP2007, the mode,
        /// the desktop's layout and one picture of the whole screen.
        /// </summary>
        static byte[] Opening(Color color, int width, int height)
        {
            return Concat(ScreenData.OsModeSsp2007, ScreenData.Enable(width, height, 32), ScreenData.ClipRegion(width, height),
                ScreenData.Rect(3, 0, 0, width, height, ScreenData.Jpeg(color, width, height)), ScreenData.Complete());
        }

        [Fact]
        public async Task ARecordingOnDiskPlaysPausesSeeksAndEnds()
        {
            string path = Path.GetTempFileName();
            WebRC rc = WebRCStart.New();
            try
            {
                // Red comes first and blue second, each filling 160 by 120, so the centre pixel
                // (80, 60) tells which one is shown.
                File.WriteAllBytes(path, Recording(ScreenData.Recorded(Opening(Color.Red, 160, 120)), ScreenData.Recorded(Opening(Color.Blue, 160, 120)), 200));
                var states = new List<PlaybackState>();
                var ended = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                rc.PlaybackStateChanged += (s, state) =>
                {
                    // State changes may arrive on another thread, so the list is locked both when
                    // written and when read.
                    lock (states) states.Add(state);
                    if (state == PlaybackState.Stopped) ended.TrySetResult(true);
                };
                // Subscribed before connecting, so neither the first picture nor the end of the
                // seek can be missed.
                Task seekComplete = When(h => rc.SeekComplete += h);
                Task drawn = When(h => rc.ImageUpdatesAvailable += h);
                rc.ConnectToRecordingSessionOnDisk(path);
                int viewer = rc.CreateNewUpdatesInstance();
                // At four times the speed the second frame, 2 s in, would come half a second after the first.
                rc.ChangePlaybackSpeed(viewer, 4);

                await drawn.WithTimeout();
                var encoder = new TestEncoder();
                Assert.True(rc.GetEncodedUpdates(viewer, encoder).KeyFrame);
                Assert.True(TestEncoder.Close(Color.Red, encoder.Images[0].Value.GetPixel(80, 60)));
                rc.Pause(viewer);
                // A fresh task catches only pictures drawn after the pause; the one-second wait is
                // twice the half-second gap after which the blue frame would otherwise arrive.
                drawn = When(h => rc.ImageUpdatesAvailable += h);
                await Task.Delay(1000);
                Assert.False(drawn.IsCompleted);

                // Seeking while paused leaves playback paused until Resume, as the
                // Seeking,Paused,Playing run in the expected states shows.
                rc.Seek(viewer, 2);
                await seekComplete.WithTimeout();
                rc.Resume(viewer);
                await drawn.WithTimeout();
                encoder = new TestEncoder();
                rc.GetEncodedUpdates(viewer, encoder);
                Assert.True(TestEncoder.Close(Color.Blue, encoder.Images[0].Value.GetPixel(80, 60)));
                Assert.Equal(2400u, rc.GetRecordingSessionLength(viewer));
                await ended.Task.WithTimeout();
                lock (states)
                {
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
        public void NativeKeyAgreementMeetsTheManagedOne()
        {
            var native = new CryptoV6(new DiffieHellmanFactoryImpl());
            // The second side is built with no Diffie-Hellman factory; each side completes with
            // the other's public value, the two using opposite flags.
            var managed = new CryptoV6((IDiffieHellmanPrxFactory)null);
            byte[] nativePublic = native.CreateKeyExchange();
            byte[] managedPublic = managed.CreateKeyExchange();
            // 256 bytes is a 2048-bit public value.
            Assert.Equal(256, nativePublic.Length);
            native.CompleteKeyExchange(managedPublic, true);
            managed.CompleteKeyExchange(nativePublic, false);

            var wire = new MemoryStream();
            byte[] plain = Encoding.ASCII.GetBytes("the web viewer's session");
            native.CreateEncryptedStream(wire).Write(plain, 0, plain.Length);
            var buffer = new byte[100];
            // The native side encrypts into wire and the managed side decrypts a copy of it; the
            // 24 plaintext bytes fit in one read of the 100-byte buffer, and the ArraySegment is
            // compared by content.
            int n = managed.CreateEncryptedStream(new MemoryStream(wire.ToArray())).Read(buffer, 0, buffer.Length);
            Assert.Equal(plain, new ArraySegment<byte>(buffer, 0, n));
            native.Dispose();
        }
    }
}
