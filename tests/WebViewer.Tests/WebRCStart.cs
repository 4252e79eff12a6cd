/*
 * Initializes WebRC once per test process and hands out new instances, with a logger that keeps
 * every line for later search. It also supplies the viewer-side encoder the tests pass to
 * GetEncodedUpdates, which records the decoded pictures and the moves WebRC asks it to encode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Proxy.Mono.Utility.PrxPlatformInfo;
using Proxy.Mono.Utility.SymeVio;
using Proxy.WebApps.ClientSDK.WebRC;

namespace WebViewer.Tests
{
    /// <summary>
    /// WebRC started once per test process, as its web application starts it, with a log that
    /// keeps its lines.
    /// </summary>
    static class WebRCStart
    {
        public static readonly LogLines Log = new LogLines();

        /// <summary>
        /// A static constructor runs once, before New is first used, so Initialize is never
        /// repeated and every instance shares Log.
        /// </summary>
        static WebRCStart()
        {
            WebRC.Initialize(new PrxPlatformInfoMac(), new LogConfig { level = LogLevel.Info, logger = Log }, Guid.NewGuid());
        }

        public static WebRC New()
        {
            return new WebRC("WebRC.Tests", "127.0.0.1");
        }
    }

    class LogLines : ISymeVio
    {
        readonly List<string> lines = new List<string>();

        public IntPtr LoggerContext { get; set; }

        public bool Contains(string text)
        {
            lock (lines)
            {
                // Matches a substring of any kept line.
                return lines.Exists(l => l.Contains(text));
            }
        }

        void Add(string format, object[] arguments)
        {
            lock (lines)
            {
                // Formats only when arguments are given, so a message with braces but no arguments
                // is kept as it is instead of making string.Format throw; module and thread id are
                // dropped.
                lines.Add(arguments == null || arguments.Length == 0 ? format : string.Format(format, arguments));
            }
        }

        public void WriteError(string module, int threadId, string format, params object[] arguments) { Add(format, arguments); }
        public void WriteDebug(string module, int threadId, string format, params object[] arguments) { Add(format, arguments); }
        public void WriteInfo(string module, int threadId, string format, params object[] arguments) { Add(format, arguments); }
        public void WriteWarning(string module, int threadId, string format, params object[] arguments) { Add(format, arguments); }
        public void WriteException(string module, int threadId, Exception ex) { Add(ex.ToString(), null); }
    }

    /// <summary>
    /// A browser viewer's encoder: JPEG pictures at quality 90 (or the original), kept decoded
    /// with their rectangles (and drawn on Canvas, if given, as a browser draws them), and the moves.
    /// </summary>
    class TestEncoder : IImageEncoder
    {
        public readonly List<KeyValuePair<Rectangle, Bitmap>> Images = new List<KeyValuePair<Rectangle, Bitmap>>();
        public readonly List<string> Moves = new List<string>();
        public Bitmap Canvas;
        readonly long quality;

        public TestEncoder(long quality = 90)
        {
            this.quality = quality;
        }

        /// <summary>
        /// Encodes the rectangle through the surface, decodes the JPEG back into a Bitmap for the
        /// test to sample, and returns the bytes unchanged.
        /// </summary>
        public byte[] EncodeImage(Rectangle rect, Rectangle viewRectangle, IEncodingWebSurface surface)
        {
            byte[] jpeg = surface.Encode(rect, new WebCodecInfoJpeg(quality));
            var image = new Bitmap(new MemoryStream(jpeg));
            Images.Add(new KeyValuePair<Rectangle, Bitmap>(rect, image));
            if (Canvas != null)
            {
                using (Graphics g = Graphics.FromImage(Canvas))
                {
                    g.DrawImage(image, rect);
                }
            }
            return jpeg;
        }

        public byte[] EncodeMoveRect(Point from, Rectangle to, Rectangle viewRectangle)
        {
            // Only the text is kept, and the empty result means a move yields no bytes.
            Moves.Add(string.Format("{0},{1} -> {2},{3},{4},{5}", from.X, from.Y, to.X, to.Y, to.Width, to.Height));
            return new byte[0];
        }

        public static bool Close(Color expected, Color actual)
        {
            // Each channel may differ by up to 23 to allow for JPEG loss: (240, 10, 5) counts as
            // red, (230, 0, 0) does not.
            return Math.Abs(expected.R - actual.R) < 24 && Math.Abs(expected.G - actual.G) < 24 && Math.Abs(expected.B - actual.B) < 24;
        }
    }
}
