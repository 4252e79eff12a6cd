/*
 * Connects browser-style WebRC viewers through the gateway protocol to a real host agent that
 * shows a test X server. The Agent fixture starts the X server and the host process once for the
 * class and removes them afterwards. Each test opens its own Viewer, waits for its connection and
 * reads what the host sends through that viewer's update instance, identified by Id. The first
 * test draws windows on the X server and checks they reach the viewer as tiles and updates. The
 * second checks keyboard, pointer and clipboard flow once the viewer holds input control.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GatewayStandIn;
using Host.Tests;
using Proxy.Mono.Host.PhSettings;
using Proxy.WebApps.ClientSDK.WebRC;
using Session.Tests;
using Xunit;

namespace WebViewer.Tests
{
    /// <summary>
    /// Browser viewers of the host agent's X screen (the tests' X server) through WebRC. The
    /// windows drawn and the pointer stay below and left of where other tests' windows open and
    /// their pointer goes.
    /// </summary>
    public class HostAgentTests : IClassFixture<HostAgentTests.Agent>
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);

        public sealed class Agent : IDisposable
        {
            /// <summary>
            /// A fresh home folder per run keeps the host's files apart from other runs; deleting
            /// it ignores IOException so cleanup cannot fail the run.
            /// </summary>
            readonly string home = Path.Combine(Path.GetTempPath(), "webviewer-tests-" + Guid.NewGuid().ToString("N"));
            internal readonly XServer X = new XServer();
            internal readonly HostProcess Host;

            public Agent()
            {
                Directory.CreateDirectory(home);
                // Blocks until the host has started, because a fixture constructor cannot be
                // async.
                Host = HostProcess.StartAsync(home, Timeout).GetAwaiter().GetResult();
            }

            public void Dispose()
            {
                // The host is stopped before the X server it shows.
                Host.Dispose();
                X.Dispose();
                try { Directory.Delete(home, true); } catch (IOException) { }
            }
        }

        /// <summary>
        /// One browser viewer of one WebRC watching the host agent.
        /// </summary>
        sealed class Viewer : IDisposable
        {
            public readonly WebRC Rc = WebRCStart.New();
            public readonly int Id;
            public readonly TaskCompletionSource<bool> Connected = New();
            public readonly TaskCompletionSource<bool> LaidOut = New();
            public readonly TaskCompletionSource<bool> InControl = New();
            public readonly TaskCompletionSource<bool> ClipboardShared = New();

            static TaskCompletionSource<bool> New()
            {
                return new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            }

            public Viewer(int port)
            {
                // Handlers are attached before ConnectToHostViaGateway so no event raised during
                // connecting is missed; a connection error fails Connected with its inner
                // exception.
                Rc.ConnectSucceeded += (s, e) => Connected.TrySetResult(true);
                Rc.ConnectionError += (s, e) => Connected.TrySetException(e.InnerException);
                Rc.ScreenParametersChanged += (s, e) => LaidOut.TrySetResult(true);
                // Only gaining control or clipboard sharing completes these sources; losing them
                // is ignored.
                Rc.InputControlChanged += (s, control) => { if (control) InControl.TrySetResult(true); };
                Rc.ClipboardStateChanged += (s, shared) => { if (shared) ClipboardShared.TrySetResult(true); };
                Rc.ConnectToHostViaGateway("TCP", "127.0.0.1", port, "host-1", "", "", true, false, "ANY-KEY", "Browser user");
                // Every later call for this viewer passes Id to pick its own stream of updates and
                // input.
                Id = Rc.CreateNewUpdatesInstance();
            }

            public void Dispose()
            {
                Rc.Close();
            }
        }

        readonly Agent agent;

        public HostAgentTests(Agent agent)
        {
            this.agent = agent;
        }

        [Fact]
        public async Task AViewerGetsAKeyFrameOfTilesThenTheScreensUpdates()
        {
            // The window covers the point (280, 700) that is checked later.
            agent.X.Window(220, 660, 120, 80, 0x2080C0);
            using (var viewer = new Viewer(agent.Host.Port))
            {
                await viewer.Connected.Task.WithTimeout();
                Assert.True(WebRCStart.Log.Contains("Error getting Interoperability ID from License key"));
                var gateway = new Gateway(Timeout);
                string name;
                // Asks the host's status through the gateway and expects the connect name to be
                // the one this viewer gave, "Browser user".
                Assert.True((await gateway.ReadAsync(await gateway.ConnectAsync(agent.Host.Port, ""), "hoststatus")).Single()
                    .GetField(StatusDataset.GetFieldIndex("connectname"), out name));
                Assert.Equal("Browser user", name);

                await viewer.LaidOut.Task.WithTimeout();
                Size size = viewer.Rc.GetScreenParams().ScreenSize;
                var browser = new TestEncoder { Canvas = new Bitmap(size.Width, size.Height) };
                // The first call after layout returns a key frame. Its tiles must cover the screen
                // exactly once, so their areas add up to width times height, and none may be
                // larger than the stated bounds.
                Assert.True(viewer.Rc.GetEncodedUpdates(viewer.Id, browser).KeyFrame);
                Assert.Equal(size.Width * size.Height, browser.Images.Sum(i => i.Key.Width * i.Key.Height));
                Assert.All(browser.Images, i => Assert.True(i.Key.Width <= 400 + 130 && i.Key.Height <= 300 + 100));
                // Keeps fetching updates, painting them into the canvas, until the window's colour
                // shows at (280, 700) or the timeout passes.
                await HostProcess.Until(() => viewer.Rc.GetEncodedUpdates(viewer.Id, browser) != null &&
                    TestEncoder.Close(Color.FromArgb(0x20, 0x80, 0xC0), browser.Canvas.GetPixel(280, 700)), "the window never showed", Timeout);

                // A window drawn now comes as an update.
                agent.X.Window(380, 680, 48, 32, 0xE04010);
                // A later window must arrive in an update that is not a key frame; (400, 695) lies
                // inside it.
                await HostProcess.Until(() => !viewer.Rc.GetEncodedUpdates(viewer.Id, browser).KeyFrame &&
                    TestEncoder.Close(Color.FromArgb(0xE0, 0x40, 0x10), browser.Canvas.GetPixel(400, 695)), "the new window never showed", Timeout);
            }
        }

        [Fact]
        public async Task InputReachesTheHostOnceInControlThePointerComesBackAndTheClipboardGoesToTheNextViewer()
        {
            using (var viewer = new Viewer(agent.Host.Port))
            {
                await viewer.Connected.Task.WithTimeout();
                // Sent before taking control; after 500 ms the X server still shows 'w' up, so
                // input without control does not reach the host.
                viewer.Rc.OnKeyboardEvent(viewer.Id, WebRC.KeyboardEventType.Down, 0x57, 0x11);
                await Task.Delay(500);
                Assert.False(agent.X.IsDown('w'));

                viewer.Rc.TakeInputControl(viewer.Id, true);
                await viewer.InControl.Task.WithTimeout();
                Assert.True(viewer.Rc.HasInputControl(viewer.Id));
                // Moved again while waiting: other tests move the X server's pointer too.
                await HostProcess.Until(() =>
                {
                    // The move is sent again on every poll, because other tests may move the X
                    // server's pointer in between. The check needs both the X server and the
                    // viewer's reported cursor to agree on (301, 711).
                    viewer.Rc.OnMouseEvent(viewer.Id, WebRC.MouseEventType.Move, WebRC.MouseButton.None, 301, 711, 0, 0);
                    return agent.X.Pointer == new Point(301, 711) && viewer.Rc.GetCursorPosition(viewer.Id) == new CursorPos(301, 711, false);
                }, "the pointer did not move, or was not reported", Timeout);
                CursorCacheEntry.RenderedShape shape = viewer.Rc.GetCursorShape(viewer.Id).RenderedShapeCached;
                // The cursor shape's mask and image have the same size, and its hot spot lies
                // inside them.
                Assert.Equal(shape.MaskImage.Size, shape.CursorImageNoMask.Size);
                Assert.InRange(shape.HotX, 0, shape.MaskImage.Width - 1);
                Assert.InRange(shape.HotY, 0, shape.MaskImage.Height - 1);
                viewer.Rc.OnKeyboardEvent(viewer.Id, WebRC.KeyboardEventType.Down, 0x57, 0x11);
                await HostProcess.Until(() => agent.X.IsDown('w'), "W is not down", Timeout);
                viewer.Rc.OnKeyboardEvent(viewer.Id, WebRC.KeyboardEventType.Up, 0x57, 0x11);
                await HostProcess.Until(() => !agent.X.IsDown('w'), "W is still down", Timeout);

                await viewer.ClipboardShared.Task.WithTimeout();
                Assert.True(viewer.Rc.HasClipboard(viewer.Id));
                // The viewer holds the clipboard share, so its text can be put on the host's
                // clipboard.
                await viewer.Rc.SendClipboardString(viewer.Id, "from the browser\nsecond line");

                // The host fetches what was put in the background, from this viewer: the next one
                // reads the host's clipboard until it holds the text.
                using (var next = new Viewer(agent.Host.Port))
                {
                    string got = null;
                    // Subscribed before connecting so no clipboard text sent to this viewer is
                    // missed.
                    next.Rc.ClipboardGotString += (s, text) => got = text;
                    await next.Connected.Task.WithTimeout();
                    next.Rc.TakeInputControl(next.Id, true);
                    await next.ClipboardShared.Task.WithTimeout();
                    DateTime end = DateTime.UtcNow + Timeout;
                    // Asks for the host's clipboard every 200 ms until the text sent by the first
                    // viewer comes back or the timeout passes.
                    do
                    {
                        await Task.Delay(200);
                        await next.Rc.GetClipboardString(next.Id);
                    }
                    while (got != "from the browser\nsecond line" && DateTime.UtcNow < end);
                    Assert.Equal("from the browser\nsecond line", got);
                }
            }
        }
    }
}
