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
            return Concat(ScreenData.OsModeSsp2007, ScreenData.Enable(width, height, 32), TestHost.ClipRegion(width, height),
                ScreenData.Rect(3, 0, 0, width, height, ScreenData.Jpeg(color, width, height)), ScreenData.Complete());
        }

        [Fact]
        public async Task AViewerGetsAKeyFrameOfTilesThenTheHostsUpdatesAndItsPointer()
        {
            using (var host = new TestHost(Opening(Color.Green, 640, 480)))
            {
                WebRC rc = WebRCStart.New();
                try
                {
                    var connected = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                    rc.ConnectSucceeded += (s, e) => connected.TrySetResult(true);
                    rc.ConnectionError += (s, e) => connected.TrySetException(e.InnerException);
                    Task drawn = When(h => rc.ImageUpdatesAvailable += h);
                    rc.ConnectToHostViaGateway("TCP", "127.0.0.1", host.Port, "host-1", "u", "p", true, false, "ANY-KEY", "Browser user");
                    int viewer = rc.CreateNewUpdatesInstance();
                    await connected.Task.WithTimeout();
                    Assert.Equal("Browser user", (await host.Served.WithTimeout()).CurrentConnection.Peer.DisplayName);
                    Assert.True(WebRCStart.Log.Contains("Error getting Interoperability ID from License key"));

                    await drawn.WithTimeout();
                    var encoder = new TestEncoder();
                    Assert.True(rc.GetEncodedUpdates(viewer, encoder).KeyFrame);
                    Assert.Equal(4, encoder.Images.Count);
                    Assert.True(TestEncoder.Close(Color.Green, encoder.Images[3].Value.GetPixel(100, 100)));

                    drawn = When(h => rc.ImageUpdatesAvailable += h);
                    await host.Send(ScreenData.Rect(5, 100, 100, 164, 148, ScreenData.Hextile(new byte[] { 0, 0, 255, 0 }, 64, 48)), ScreenData.Complete());
                    await drawn.WithTimeout();
                    encoder = new TestEncoder();
                    Assert.False(rc.GetEncodedUpdates(viewer, encoder).KeyFrame);
                    Assert.Equal(new Rectangle(100, 100, 64, 48), encoder.Images[0].Key);
                    Assert.True(TestEncoder.Close(Color.Red, encoder.Images[0].Value.GetPixel(30, 20)));

                    // An arrow of 16 x 16: the AND mask clear on its left half, the XOR mask clear.
                    var andMask = new byte[32];
                    for (int row = 0; row < 16; row++)
                    {
                        andMask[row * 2 + 1] = 0xFF;
                    }
                    Task moved = When(h => rc.MoveCursorEvent += h);
                    await host.Send(TestHost.PointerShape(7, 320, 240, 16, 16, 2, 3, andMask, new byte[32]), TestHost.PointerPosition(330, 250));
                    await moved.WithTimeout();
                    for (int i = 0; i < 50 && rc.GetCursorPosition(viewer) != new CursorPos(330, 250, false); i++)
                    {
                        await Task.Delay(100);
                    }
                    Assert.Equal(new CursorPos(330, 250, false), rc.GetCursorPosition(viewer));
                    CursorCacheEntry cursor = rc.GetCursorShape(viewer);
                    Assert.Equal(7, cursor.Id);
                    CursorCacheEntry.RenderedShape shape = cursor.RenderedShapeCached;
                    Assert.Equal(new Point(2, 3), new Point(shape.HotX, shape.HotY));
                    Assert.Equal(new Size(16, 16), shape.MaskImage.Size);
                    Assert.NotEqual(shape.MaskImage.GetPixel(2, 5), shape.MaskImage.GetPixel(12, 5));
                }
                finally
                {
                    rc.Close();
                }
            }
        }

        [Fact]
        public async Task ARecordingOnDiskPlaysPausesSeeksAndEnds()
        {
            string path = Path.GetTempFileName();
            WebRC rc = WebRCStart.New();
            try
            {
                File.WriteAllBytes(path, Recording(ScreenData.Recorded(Opening(Color.Red, 160, 120)), ScreenData.Recorded(Opening(Color.Blue, 160, 120)), 200));
                var states = new List<PlaybackState>();
                var ended = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                rc.PlaybackStateChanged += (s, state) =>
                {
                    lock (states) states.Add(state);
                    if (state == PlaybackState.Stopped) ended.TrySetResult(true);
                };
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
                drawn = When(h => rc.ImageUpdatesAvailable += h);
                await Task.Delay(1000);
                Assert.False(drawn.IsCompleted);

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
            var managed = new CryptoV6((IDiffieHellmanPrxFactory)null);
            byte[] nativePublic = native.CreateKeyExchange();
            byte[] managedPublic = managed.CreateKeyExchange();
            Assert.Equal(256, nativePublic.Length);
            native.CompleteKeyExchange(managedPublic, true);
            managed.CompleteKeyExchange(nativePublic, false);

            var wire = new MemoryStream();
            byte[] plain = Encoding.ASCII.GetBytes("the web viewer's session");
            native.CreateEncryptedStream(wire).Write(plain, 0, plain.Length);
            var buffer = new byte[100];
            int n = managed.CreateEncryptedStream(new MemoryStream(wire.ToArray())).Read(buffer, 0, buffer.Length);
            Assert.Equal(plain, new ArraySegment<byte>(buffer, 0, n));
            native.Dispose();
        }
    }
}
