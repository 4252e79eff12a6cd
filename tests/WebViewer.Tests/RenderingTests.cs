/*
 * Drives a WebRC through its display side, as the host's screen stream would, and checks what one
 * viewer receives from GetEncodedUpdates. Each test sets a mode and monitors with Layout, may
 * paint or move pixels, then reads a batch through a fresh TestEncoder so batches stay apart. Key
 * frames cover the desktop in tiles of at most 400 by 300, later calls carry only changes, and
 * RequestKeyFrame asks for a whole frame again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using Proxy.Mono.ClientSDK.PrxRC;
using Proxy.Mono.ClientSDK.PrxRC.DOSProtocol;
using Proxy.WebApps.ClientSDK.WebRC;
using Xunit;
using static Proxy.Mono.ClientSDK.PrxRC.SSP2007Protocol;

namespace WebViewer.Tests
{
    /// <summary>
    /// WebRC's frame drawn as 042 draws it, on a connection that stays silent (a listener that
    /// never answers), and handed out to viewer instances.
    /// </summary>
    public class RenderingTests : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port, which is read back from LocalEndpoint once
        /// Start has bound it.
        /// </summary>
        readonly TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
        readonly WebRC rc = WebRCStart.New();
        /// <summary>
        /// Holds rc as a PrxGraphicsDisplay: screen changes go in through it, and the viewer's side
        /// is read through rc.
        /// </summary>
        readonly PrxGraphicsDisplay display;
        readonly int viewer;

        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own listener, WebRC
        /// and viewer, and Dispose closes them. The listener must be started before the connect so
        /// that its port exists.
        /// </summary>
        public RenderingTests()
        {
            silent.Start();
            rc.ConnectToHostViaGateway("TCP", "127.0.0.1", ((IPEndPoint)silent.LocalEndpoint).Port, "HOSTKEY", "u", "p", true, false, null, "Browser user");
            viewer = rc.CreateNewUpdatesInstance();
            display = rc;
        }

        public void Dispose()
        {
            rc.Close();
            silent.Stop();
        }

        /// <summary>
        /// With no monitors given, a single monitor the size of the screen is reported. RECT takes
        /// left, top, right and bottom, so Layout(640, 480, 4) yields RECT(0, 0, 640, 480).
        /// </summary>
        void Layout(int width, int height, int bytesPerPixel, params RECT[] monitors)
        {
            display.SetGraphicsMode(width, height, bytesPerPixel);
            display.SetDesktopClipRegion(new RECT(0, 0, width, height), new List<RECT>(monitors.Length > 0 ? monitors : new[] { new RECT(0, 0, width, height) }));
        }

        /// <summary>
        /// Pixels of width x height in the format of bytesPerPixel (rows unpadded, as 042's
        /// decoder writes them), each the colour pick(x, y) gives.
        /// </summary>
        static byte[] Pixels(int width, int height, int bytesPerPixel, Func<int, int, Color> pick)
        {
            byte[] data = new byte[width * height * bytesPerPixel];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Color c = pick(x, y);
                    int i = (y * width + x) * bytesPerPixel;
                    if (bytesPerPixel == 2)
                    {
                        // Two bytes hold RGB565, low byte first: red's top five bits go to bits 11
                        // to 15, green's top six to bits 5 to 10 and blue's top five to bits 0 to
                        // 4. Color.Red gives 0xF800, stored as 0x00 then 0xF8.
                        int v = ((c.R >> 3) << 11) | ((c.G >> 2) << 5) | (c.B >> 3);
                        data[i] = (byte)v;
                        data[i + 1] = (byte)(v >> 8);
                    }
                    else
                    {
                        // Any other size stores blue, green, red in the first three bytes; at four
                        // bytes the fourth stays zero.
                        data[i] = c.B;
                        data[i + 1] = c.G;
                        data[i + 2] = c.R;
                    }
                }
            }
            return data;
        }

        static string Rects(List<KeyValuePair<Rectangle, Bitmap>> images)
        {
            return string.Join(" ", images.ConvertAll(i => string.Format("{0},{1},{2},{3}", i.Key.X, i.Key.Y, i.Key.Width, i.Key.Height)));
        }

        [Fact]
        public void AKeyFrameComesAsTilesThenPicturesAndMovesThenAKeyFrameOnRequest()
        {
            Layout(640, 480, 4);
            var encoder = new TestEncoder();
            WebRC.EncodedUpdates key = rc.GetEncodedUpdates(viewer, encoder);
            Assert.True(key.KeyFrame);
            // 640 by 480 splits row by row into widths 400 and 240 and heights 300 and 180.
            Assert.Equal("0,0,400,300 400,0,240,300 0,300,400,180 400,300,240,180", Rects(encoder.Images));

            display.SetDisplayBitmap(Pixels(100, 50, 4, (x, y) => Color.Red), new RECT(10, 20, 110, 70), display.GetBitmapFormat(4));
            encoder = new TestEncoder();
            WebRC.EncodedUpdates picture = rc.GetEncodedUpdates(viewer, encoder);
            Assert.False(picture.KeyFrame);
            // Only the painted area is sent: RECT(10, 20, 110, 70) becomes 10,20,100,50, and (50,
            // 25) is its middle.
            Assert.Equal("10,20,100,50", Rects(encoder.Images));
            Assert.True(TestEncoder.Close(Color.Red, encoder.Images[0].Value.GetPixel(50, 25)));

            display.MoveRect(new POINT(10, 20), new RECT(300, 300, 400, 350));
            encoder = new TestEncoder();
            rc.GetEncodedUpdates(viewer, encoder);
            // A copy within the screen goes out as a move and needs no picture.
            Assert.Empty(encoder.Images);
            Assert.Equal(new[] { "10,20 -> 300,300,100,50" }, encoder.Moves);

            rc.RequestKeyFrame(viewer);
            encoder = new TestEncoder();
            Assert.True(rc.GetEncodedUpdates(viewer, encoder).KeyFrame);
            // (60, 45) lies in the source area, which the move leaves red. The third tile starts
            // at y 300, so (350, 25) is screen point (350, 325), inside the copy at 300..400 by
            // 300..350; the move took effect in WebRC's own frame.
            Assert.True(TestEncoder.Close(Color.Red, encoder.Images[0].Value.GetPixel(60, 45)));
            Assert.True(TestEncoder.Close(Color.Red, encoder.Images[2].Value.GetPixel(350, 325 - 300)));
        }
        [Fact]
        public void RectanglesOfOddWidthAndSixteenBitPixelsReachTheViewersUnshearedAtTheOriginalQuality()
        {
            // Each row: red up to its own number, blue after it; a sheared copy would move the edge.
            Func<int, int, Color> edge = (x, y) => x < 10 + y ? Color.Red : Color.Blue;
            // 37 pixels make 111-byte rows at three bytes and 74-byte rows at two, neither a
            // multiple of four, so a reading that padded rows would push each row further than the
            // last.
            foreach (int bytesPerPixel in new[] { 3, 2 })
            {
                Layout(200, 100, bytesPerPixel);
                // Takes the key frame for the new mode, so that the next call carries only the
                // painted rectangle.
                rc.GetEncodedUpdates(viewer, new TestEncoder());
                display.SetDisplayBitmap(Pixels(37, 20, bytesPerPixel, edge), new RECT(5, 5, 42, 25), display.GetBitmapFormat(bytesPerPixel));
                var encoder = new TestEncoder(WebCodecInfoJpeg.OriginalQuality);
                rc.GetEncodedUpdates(viewer, encoder);
                Bitmap image = encoder.Images[0].Value;
                Assert.Equal(new Size(37, 20), image.Size);
                foreach (int y in new[] { 2, 10, 18 })
                {
                    // Row y's edge is at x = 10 + y; sampling 4 pixels left and 3 right leaves
                    // room for JPEG blur. Row 10: red at 16, blue at 23.
                    Assert.True(TestEncoder.Close(Color.Red, image.GetPixel(10 + y - 4, y)), bytesPerPixel + " bytes, row " + y);
                    Assert.True(TestEncoder.Close(Color.Blue, image.GetPixel(10 + y + 3, y)), bytesPerPixel + " bytes, row " + y);
                }

                rc.RequestKeyFrame(viewer);
                encoder = new TestEncoder(WebCodecInfoJpeg.OriginalQuality);
                rc.GetEncodedUpdates(viewer, encoder);
                // One tile covers all of 200 by 100, so (35, 15) is bitmap pixel (30, 10), right
                // of row 10's edge at 20, hence blue.
                Assert.True(TestEncoder.Close(Color.Blue, encoder.Images[0].Value.GetPixel(5 + 30, 5 + 10)));
            }
        }

        [Fact]
        public void ALargerModeIsEncodedWhole()
        {
            Layout(160, 120, 4);
            var first = new TestEncoder();
            rc.GetEncodedUpdates(viewer, first);
            Assert.Single(first.Images);

            // Noise compresses badly: its JPEG outgrows a buffer sized for the first mode.
            Layout(800, 600, 4);
            // A fixed seed gives the same noise, and so the same JPEG sizes, on every run.
            var random = new Random(1);
            display.SetDisplayBitmap(Pixels(400, 300, 4, (x, y) => Color.FromArgb(random.Next(256), random.Next(256), random.Next(256))),
                new RECT(0, 0, 400, 300), display.GetBitmapFormat(4));
            var encoder = new TestEncoder();
            Assert.True(rc.GetEncodedUpdates(viewer, encoder).KeyFrame);
            // 800 by 600 is exactly four 400 by 300 tiles, all sent although only the first was
            // painted.
            Assert.Equal("0,0,400,300 400,0,400,300 0,300,400,300 400,300,400,300", Rects(encoder.Images));
        }

        [Fact]
        public void ViewsFollowTheMonitorsOnceTheyAreLaidOut()
        {
            // Before any mode the parameters are the shared Empty instance, and SetView may
            // already be called.
            Assert.Same(WebRC.ScreenParams.Empty, rc.GetScreenParams());
            rc.SetView(viewer, 2);

            Layout(1280, 480, 4, new RECT(0, 0, 640, 480), new RECT(640, 0, 1280, 480));
            WebRC.ScreenParams screen = rc.GetScreenParams();
            // Monitor RECTs become origin and size: (640, 0, 1280, 480) turns into 640, 0, 640,
            // 480.
            Assert.Equal(new[] { new Rectangle(0, 0, 640, 480), new Rectangle(640, 0, 640, 480) }, screen.Monitors);
            // The view is set again now that monitors exist; 2 is the second one, as
            // CurrentMonitor and CurrentRectangle show.
            rc.SetView(viewer, 2);
            display.MoveCursor(700, 10, false);
            var encoder = new TestEncoder();
            WebRC.EncodedUpdates updates = rc.GetEncodedUpdates(viewer, encoder);
            Assert.Equal(2, updates.CurrentMonitor);
            Assert.Equal(new Rectangle(640, 0, 640, 480), updates.CurrentRectangle);
            Assert.Equal(new Rectangle(640, 0, 400, 300), encoder.Images[0].Key);
            // The cursor is relative to the viewed monitor, 700 - 640 = 60, and the first tile
            // starts at that monitor's origin.
            Assert.Equal(new CursorPos(60, 10, false), rc.GetCursorPosition(viewer));
        }

        [Fact]
        public void TextModeDrawsTheHostsCharacters()
        {
            display.SetTextMode(25, 80);
            var cells = new CHARATTR[25 * 80];
            // Every cell is a space with attribute 0x1F, so the sampled pixel carries no glyph,
            // only the background colour the test expects, (0, 0, 170).
            for (int i = 0; i < cells.Length; i++)
            {
                cells[i] = new CHARATTR { ch = (byte)' ', attr = 0x1F };
            }
            display.SetTextScreenData(cells);
            WebRC.ScreenParams screen = rc.GetScreenParams();
            // The size is in pixels, not cells, so it exceeds both 80 and 25.
            Assert.True(screen.ScreenSize.Width > 80 && screen.ScreenSize.Height > 25);

            var encoder = new TestEncoder(WebCodecInfoJpeg.OriginalQuality);
            Assert.True(rc.GetEncodedUpdates(viewer, encoder).KeyFrame);
            Assert.True(TestEncoder.Close(Color.FromArgb(0, 0, 170), encoder.Images[0].Value.GetPixel(20, 20)));
        }

        [Fact]
        public void AnUnknownOrRemovedViewerGetsNothingAndAClosedOneCannotBeJoined()
        {
            Layout(64, 48, 4);
            // After removal, as for an id never issued, updates, cursor and input control all come
            // back empty.
            rc.RemoveUpdatesInstance(viewer);
            Assert.Null(rc.GetEncodedUpdates(viewer, new TestEncoder()));
            Assert.Null(rc.GetEncodedUpdates(viewer + 100, new TestEncoder()));
            display.MoveCursor(1, 1, false);
            Assert.Null(rc.GetCursorPosition(viewer));
            Assert.False(rc.HasInputControl(viewer));

            rc.Close();
            // Once closed, no viewer can join; Dispose then calls Close a second time.
            Assert.Throws<WebRCDisconnectedException>(() => rc.CreateNewUpdatesInstance());
        }
    }
}
