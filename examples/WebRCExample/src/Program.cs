// Example of the web viewer's server side (055), as a web application calls it: it initialises
// WebRC, watches the host agent on this machine as one browser viewer, writes the pictures it
// would send to the browser (the key frame's tiles, then the updates) into a folder, prints the
// pointer, takes input control, clicks and types, reads the host's clipboard and sends it another
// text, then closes after the given seconds.
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using Proxy.Mono.Utility.PrxPlatformInfo;
using Proxy.Mono.Utility.SymeVio;
using Proxy.WebApps.ClientSDK.WebRC;

namespace WebRCExample
{
    internal static class Program
    {
        /// <summary>
        /// The browser's encoder: JPEG pictures written to files named after their place.
        /// </summary>
        private class FileEncoder : IImageEncoder
        {
            /// <summary>
            /// Main sets this before any picture is encoded.
            /// </summary>
            public string Folder;
            /// <summary>
            /// Pictures are numbered in the order they are encoded, padded to three digits, so the
            /// files sort in sending order. For example, a first tile at 0,0 that is 64 by 64 is
            /// written as 000-0-0-64x64.jpg.
            /// </summary>
            private int count;

            public byte[] EncodeImage(Rectangle rect, Rectangle viewRectangle, IEncodingWebSurface surface)
            {
                // The same bytes are written to the file and returned, so each file holds exactly
                // what the viewer would receive.
                byte[] jpeg = surface.Encode(rect, new WebCodecInfoJpeg(80));
                File.WriteAllBytes(Path.Combine(Folder, string.Format("{0:000}-{1}-{2}-{3}x{4}.jpg", count++, rect.X, rect.Y, rect.Width, rect.Height)), jpeg);
                return jpeg;
            }

            public byte[] EncodeMoveRect(Point from, Rectangle to, Rectangle viewRectangle)
            {
                Console.WriteLine("move {0},{1} to {2}", from.X, from.Y, to);
                // A move is only printed, and an empty array is returned in place of encoded data.
                return new byte[0];
            }
        }

        private static int Main(string[] args)
        {
            // seconds stays 10 when no third argument is given; TryParse is applied to the third
            // argument only when it is present.
            int port, seconds = 10;
            if (args.Length < 2 || !int.TryParse(args[0], out port) || (args.Length > 2 && !int.TryParse(args[2], out seconds)))
            {
                Console.Error.WriteLine("usage: WebRCExample.exe <host agent port> <folder> [seconds]");
                return 1;
            }
            Directory.CreateDirectory(args[1]);
            // This is called before any WebRC object is made.
            WebRC.Initialize(new PrxPlatformInfoMac(), new LogConfig { level = LogLevel.Info }, Guid.NewGuid());

            var rc = new WebRC("WebRCExample", "127.0.0.1");
            // The handlers read viewer when they run, not when they are added. They use the id
            // from CreateNewUpdatesInstance once it is assigned, and -1 before that.
            int viewer = -1;
            // Each Set wakes one wait. Connection errors and disconnects also set it, so the loop
            // wakes and rechecks OperationalState.
            var updates = new AutoResetEvent(false);
            // Input control is asked for on connect; the InputControlChanged handler then sends
            // the click and the key press.
            rc.ConnectSucceeded += (s, e) => { Console.WriteLine("connected"); rc.TakeInputControl(viewer, true); };
            rc.ConnectionError += (s, e) => { Console.WriteLine("connection error: " + e.ErrorMessage); updates.Set(); };
            rc.Disconnected += (s, e) => { Console.WriteLine("disconnected: " + e.ErrorMessage); updates.Set(); };
            rc.ImageUpdatesAvailable += (s, e) => updates.Set();
            rc.MoveCursorEvent += (s, e) =>
            {
                CursorPos? at = rc.GetCursorPosition(viewer);
                Console.WriteLine("pointer at {0},{1}", at?.X, at?.Y);
            };
            rc.CursorShapeEvent += (s, id) =>
            {
                CursorCacheEntry.RenderedShape shape = rc.GetCursorShape(viewer)?.RenderedShapeCached;
                Console.WriteLine("pointer shape {0}: {1}, hot spot {2},{3}", id, shape?.CursorImageNoMask.Size, shape?.HotX, shape?.HotY);
            };
            rc.InputControlChanged += (s, control) =>
            {
                Console.WriteLine("input control: " + control);
                if (control)
                {
                    // A move, a press and a release at the same point, 40,30, make one left click
                    // there.
                    rc.OnMouseEvent(viewer, WebRC.MouseEventType.Move, WebRC.MouseButton.None, 40, 30, 0, 0);
                    rc.OnMouseEvent(viewer, WebRC.MouseEventType.Down, WebRC.MouseButton.Left, 40, 30, 0, 0);
                    rc.OnMouseEvent(viewer, WebRC.MouseEventType.Up, WebRC.MouseButton.Left, 40, 30, 0, 0);
                    rc.OnKeyboardEvent(viewer, WebRC.KeyboardEventType.Down, 0x41, 0x1E);
                    rc.OnKeyboardEvent(viewer, WebRC.KeyboardEventType.Up, 0x41, 0x1E);
                }
            };
            rc.ClipboardGotString += (s, text) => Console.WriteLine("host's clipboard: " + text);
            // The handler is async, so the two clipboard calls finish after the event has
            // returned; the read's text arrives through ClipboardGotString.
            rc.ClipboardStateChanged += async (s, shared) =>
            {
                Console.WriteLine("clipboard shared: " + shared);
                if (shared)
                {
                    await rc.GetClipboardString(viewer);
                    await rc.SendClipboardString(viewer, "from the web viewer");
                    Console.WriteLine("clipboard sent");
                }
            };

            rc.ConnectToHostViaGateway("TCP", "127.0.0.1", port, "", "", "", true, false, "ANY-KEY", "Web viewer");
            viewer = rc.CreateNewUpdatesInstance();
            var encoder = new FileEncoder { Folder = args[1] };
            DateTime end = DateTime.Now.AddSeconds(seconds);
            // The loop ends at the deadline or as soon as the connection stops being operational.
            while (DateTime.Now < end && rc.OperationalState)
            {
                // The 500 ms timeout means the deadline and state are rechecked at least twice a
                // second even when no updates arrive.
                if (updates.WaitOne(500))
                {
                    // GetEncodedUpdates hands each picture to the encoder, which writes the files.
                    // A null result prints nothing.
                    WebRC.EncodedUpdates encoded = rc.GetEncodedUpdates(viewer, encoder);
                    if (encoded != null)
                    {
                        Console.WriteLine("{0}: {1} pictures of {2}", encoded.KeyFrame ? "key frame" : "update", encoded.Updates.Count, encoded.CurrentRectangle);
                    }
                }
            }
            rc.Close();
            return 0;
        }
    }
}
