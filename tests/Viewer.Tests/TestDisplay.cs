/*
 * Stands in for a real display: the decoder calls into it with modes, JPEG tiles and raw bitmaps,
 * and everything is drawn into one Bitmap. Render marks a frame as finished and completes every
 * wait registered with WhenRendered whose point now holds a colour close enough to the wanted one.
 * Every method that touches Screen or the wait list locks the instance, because the decoder draws
 * on its own threads while tests read pixels and add waits. SetGraphicsMode replaces the bitmap,
 * so its size follows the host's screen mode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using Proxy.Mono.ClientSDK.PrxRC;
using Proxy.Mono.ClientSDK.PrxRC.DOSProtocol;
using static Proxy.Mono.ClientSDK.PrxRC.SSP2007Protocol;

namespace Viewer.Tests
{
    /// <summary>
    /// A caller's display: draws what the decoder hands it into a bitmap and reports each render.
    /// </summary>
    public class TestDisplay : PrxGraphicsDisplay
    {
        public Bitmap Screen = new Bitmap(1, 1);
        public int BytesPerPixel;
        public bool RenderDisabled;
        /// <summary>
        /// Stays false until the first Render, so WhenRendered never matches the blank bitmap left
        /// from before any frame was drawn.
        /// </summary>
        bool rendered;
        readonly List<Tuple<System.Drawing.Point, Color, TaskCompletionSource<bool>>> waits = new List<Tuple<System.Drawing.Point, Color, TaskCompletionSource<bool>>>();

        /// <summary>
        /// Completes at the first render that shows the colour at the point (or now, if one has).
        /// </summary>
        public Task WhenRendered(int x, int y, Color color)
        {
            var done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            lock (this)
            {
                // Checks the current picture only once a render has happened and only when the
                // point lies inside the bitmap. Points outside it wait instead of throwing.
                if (rendered && x < Screen.Width && y < Screen.Height && Close(Screen.GetPixel(x, y), color))
                {
                    done.SetResult(true);
                }
                // The wait is queued even when it has just been completed, which is harmless
                // because Render completes it with TrySetResult.
                waits.Add(Tuple.Create(new System.Drawing.Point(x, y), color, done));
            }
            return done.Task;
        }

        public Color Pixel(int x, int y)
        {
            lock (this)
            {
                return Screen.GetPixel(x, y);
            }
        }

        public void SetGraphicsMode(int Width, int Height, int BytesPerPixel)
        {
            lock (this)
            {
                Screen = new Bitmap(Width, Height);
                this.BytesPerPixel = BytesPerPixel;
            }
        }

        public BitmapFormatEnum GetBitmapFormat(int BytesPerPixel)
        {
            // 2 bytes map to RGB16 and 3 to RGB24; any other count, 4 included, maps to RGB32.
            return BytesPerPixel == 2 ? BitmapFormatEnum.RGB16Bit : BytesPerPixel == 3 ? BitmapFormatEnum.RGB24Bit : BitmapFormatEnum.RGB32Bit;
        }

        public void SetDisplayJPEG(byte[] JPEGImageData, int x, int y)
        {
            // The JPEG is drawn at its own size with its top-left corner at (x, y).
            using (var image = Image.FromStream(new MemoryStream(JPEGImageData)))
            lock (this)
            using (var g = Graphics.FromImage(Screen))
            {
                g.DrawImage(image, x, y, image.Width, image.Height);
            }
        }

        public void SetDisplayBitmap(byte[] RawImageData, RECT Rect, BitmapFormatEnum BitmapFormat)
        {
            int bpp = BitmapFormat == BitmapFormatEnum.RGB16Bit ? 2 : BitmapFormat == BitmapFormatEnum.RGB24Bit ? 3 : 4;
            // The data must fill the rectangle exactly; for example, a 64 by 48 RGB32 rectangle
            // needs 64 * 48 * 4 = 12288 bytes.
            if (RawImageData.Length != Rect.Width * Rect.Height * bpp)
            {
                throw new ArgumentException("bitmap size " + RawImageData.Length);
            }
            lock (this)
            {
                for (int i = 0; i < Rect.Width * Rect.Height; i++)
                {
                    int o = i * bpp;
                    // 16-bit pixels are read as 5-6-5. For the bytes 0x00, 0xF8: red = (0xF8 >> 3)
                    // * 255 / 31 = 255, green = ((0xF800 >> 5) & 63) * 255 / 63 = 0 and blue = 0,
                    // giving pure red. Wider pixels are stored blue, green, red; any fourth byte
                    // is ignored.
                    Color c = bpp == 2
                        ? Color.FromArgb((RawImageData[o + 1] >> 3) * 255 / 31, ((BitConverter.ToUInt16(RawImageData, o) >> 5) & 63) * 255 / 63, (RawImageData[o] & 31) * 255 / 31)
                        : Color.FromArgb(RawImageData[o + 2], RawImageData[o + 1], RawImageData[o]);
                    // Pixel i goes row by row from the rectangle's top-left corner: column i %
                    // Width, row i / Width.
                    Screen.SetPixel(Rect.Left + i % Rect.Width, Rect.Top + i / Rect.Width, c);
                }
            }
        }

        public void Render()
        {
            lock (this)
            {
                // While rendering is disabled a frame is neither marked as rendered nor checked
                // against the waits.
                if (RenderDisabled)
                {
                    return;
                }
                rendered = true;
                // A wait leaves the list only when its pixel matches and its task is completed by
                // this call.
                waits.RemoveAll(w => Close(Screen.GetPixel(w.Item1.X, w.Item1.Y), w.Item2) && w.Item3.TrySetResult(true));
            }
        }

        /// <summary>
        /// Within the loss of a JPEG of one flat colour.
        /// </summary>
        public static bool Close(Color a, Color b)
        {
            // Each channel must differ by less than 12; for example, (0, 0, 250) is close to blue
            // (0, 0, 255) because every difference is at most 5.
            return Math.Abs(a.R - b.R) < 12 && Math.Abs(a.G - b.G) < 12 && Math.Abs(a.B - b.B) < 12;
        }

        public void DisableRender() { RenderDisabled = true; }
        public void EnableRender() { RenderDisabled = false; }
        public void SetDesktopClipRegion(RECT ScreenBoundsRectangle, List<RECT> ClipRegionRectangles) { }
        public void DefineCursor(int nID, CURSORSHAPE16 CursorShape, bool IsAlphaBlended, int CursorVersion) { }
        public void SetCurrentCursor(int ShapeID) { }
        public void MoveCursor(int X, int Y, bool FlagSameAsMaster) { }
        public void SetCaretPosition(RECT caretRect) { }
        public void MoveRect(POINT from, RECT to) { }
        public void SetTextMode(int Rows, int Columns) { }
        public void SetTextScreenData(CHARATTR[] ScreenData) { }
    }
}
