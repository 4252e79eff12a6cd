/*
 * Draws the host's screen into one 32-bit bitmap and shows it in a control that passes the local
 * mouse and keys back to the host. ScreenDisplay receives mode changes, text cells, JPEG tiles,
 * raw pixel rectangles, moves and clip regions, and writes each into Screen under lock(this). It
 * asks MainForm for a repaint through Render, which queues at most one Invalidate at a time. A
 * mode call must come first: it creates Screen, clears it black and has the window react to the
 * new size. ScreenView paints through ScreenDisplay.Paint and forwards every key and mouse event
 * to MainForm.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Proxy.Mono.ClientSDK.PrxRC;
using Proxy.Mono.ClientSDK.PrxRC.DOSProtocol;
using static Proxy.Mono.ClientSDK.PrxRC.SSP2007Protocol;

namespace ProxyConnectionWindow
{
    /// <summary>
    /// 042's display for the main window: the host's screen drawn into a bitmap of host pixels
    /// (the decoder's thread draws, the window's thread paints; both lock this object). Each
    /// Render repaints the window's screen view. The host's pointer is not drawn: the local
    /// pointer over the view stands for it.
    /// </summary>
    class ScreenDisplay : PrxGraphicsDisplay
    {
        /// <summary>
        /// Sixteen text colors indexed by a cell's attribute: the low four bits pick the foreground
        /// and bits 4 to 6 the background, so backgrounds use only the first eight entries. For
        /// attribute 0x1E the background is entry 1, (0, 0, 170), and the foreground is entry 14,
        /// (255, 255, 85).
        /// </summary>
        private static readonly Color[] textPalette =
        {
            Color.FromArgb(0, 0, 0), Color.FromArgb(0, 0, 170), Color.FromArgb(0, 170, 0), Color.FromArgb(0, 170, 170),
            Color.FromArgb(170, 0, 0), Color.FromArgb(170, 0, 170), Color.FromArgb(170, 85, 0), Color.FromArgb(170, 170, 170),
            Color.FromArgb(85, 85, 85), Color.FromArgb(85, 85, 255), Color.FromArgb(85, 255, 85), Color.FromArgb(85, 255, 255),
            Color.FromArgb(255, 85, 85), Color.FromArgb(255, 85, 255), Color.FromArgb(255, 255, 85), Color.FromArgb(255, 255, 255)
        };
        /// <summary>
        /// Pixel size of one text cell; a text mode of 25 rows by 80 columns becomes a 640 by 400
        /// bitmap.
        /// </summary>
        private static readonly Size textCell = new Size(8, 16);

        private readonly MainForm window;
        /// <summary>
        /// Set by DisableRender; while true, Render requests nothing and does not keep the request,
        /// and EnableRender issues one in their place.
        /// </summary>
        private bool renderDisabled;
        /// <summary>
        /// 1 while a repaint is queued on the window thread, 0 otherwise; Render sets it through
        /// Interlocked.Exchange and the window thread clears it.
        /// </summary>
        private int renderPending;
        /// <summary>
        /// Columns of the current text mode, kept so SetTextScreenData can turn a cell index into a
        /// row and column.
        /// </summary>
        private int textColumns;

        public ScreenDisplay(MainForm window)
        {
            this.window = window;
        }

        /// <summary>
        /// The host's screen, null until the host sets its mode.
        /// </summary>
        public Bitmap Screen { get; private set; }

        /// <summary>
        /// The screen's size in host pixels (empty until the host sets its mode).
        /// </summary>
        public Size Size { get; private set; }

        public BitmapFormatEnum GetBitmapFormat(int BytesPerPixel)
        {
            // 2 bytes per pixel maps to 16 bit, 3 to 24 bit, and every other value, 4 included, to
            // 32 bit.
            return BytesPerPixel == 2 ? BitmapFormatEnum.RGB16Bit : BytesPerPixel == 3 ? BitmapFormatEnum.RGB24Bit : BitmapFormatEnum.RGB32Bit;
        }

        public void SetGraphicsMode(int Width, int Height, int BytesPerPixel)
        {
            // The bitmap is always 32 bits per pixel, whatever the host's depth; SetDisplayBitmap
            // converts each pixel on the way in.
            NewScreen(Width, Height);
        }

        public void SetTextMode(int Rows, int Columns)
        {
            // Stored before NewScreen so the cell layout and the bitmap size agree.
            textColumns = Columns;
            NewScreen(Columns * textCell.Width, Rows * textCell.Height);
        }

        public void SetTextScreenData(CHARATTR[] ScreenData)
        {
            using (var font = new Font(FontFamily.GenericMonospace, 10, GraphicsUnit.Pixel))
            {
                // All cells are drawn in one Draw call, so the lock is taken once for the whole
                // screen and Paint never shows a half-drawn text screen.
                Draw(g =>
                {
                    for (int i = 0; i < ScreenData.Length; i++)
                    {
                        // Cells run row by row: with 80 columns, index 161 is column 1 of row 2,
                        // so its cell starts at (8, 32).
                        var cell = new Rectangle(i % textColumns * textCell.Width, i / textColumns * textCell.Height, textCell.Width, textCell.Height);
                        using (var back = new SolidBrush(textPalette[(ScreenData[i].attr >> 4) & 7]))
                        using (var fore = new SolidBrush(textPalette[ScreenData[i].attr & 15]))
                        {
                            g.FillRectangle(back, cell);
                            // The character code is cast straight to a char and drawn from the
                            // cell's top-left corner.
                            g.DrawString(((char)ScreenData[i].ch).ToString(), font, fore, cell.Location);
                        }
                    }
                });
            }
            // One repaint request for the whole text screen, made after the drawing has released
            // the lock.
            Render();
        }

        public void SetDisplayJPEG(byte[] JPEGImageData, int x, int y)
        {
            // The JPEG is decoded and drawn at its own width and height with its top-left corner
            // at (x, y).
            using (var image = Image.FromStream(new MemoryStream(JPEGImageData)))
            {
                Draw(g => g.DrawImage(image, x, y, image.Width, image.Height));
            }
        }

        /// <summary>
        /// Raw pixels, rows top to bottom: BGR565, or B, G, R (and a fourth byte at 32 bits).
        /// </summary>
        public void SetDisplayBitmap(byte[] RawImageData, RECT Rect, BitmapFormatEnum BitmapFormat)
        {
            // Bytes each source pixel takes; the 32-bit target always takes four.
            int bytesPerPixel = BitmapFormat == BitmapFormatEnum.RGB16Bit ? 2 : BitmapFormat == BitmapFormatEnum.RGB24Bit ? 3 : 4;
            // One target row in 32-bit layout (B, G, R and a fourth byte), reused for every row of
            // the rectangle.
            byte[] row = new byte[Rect.Width * 4];
            lock (this)
            {
                // The whole bitmap: under Mono, a lock of a strip further down writes into the first rows too.
                BitmapData data = Screen.LockBits(new Rectangle(0, 0, Screen.Width, Screen.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppRgb);
                try
                {
                    // o runs through RawImageData without resetting per row, so source rows are
                    // taken as packed back to back with no padding.
                    for (int y = 0, o = 0; y < Rect.Height; y++)
                    {
                        // x steps four bytes in the target while o steps one source pixel.
                        for (int x = 0; x < row.Length; x += 4, o += bytesPerPixel)
                        {
                            if (bytesPerPixel == 2)
                            {
                                // Each channel is scaled to 0..255: blue and red from 5 bits (31
                                // becomes 255), green from 6 bits, so a green of 32 becomes 32 *
                                // 255 / 63 = 129 after integer division.
                                int p = BitConverter.ToUInt16(RawImageData, o);
                                row[x] = (byte)((p & 31) * 255 / 31);
                                row[x + 1] = (byte)(((p >> 5) & 63) * 255 / 63);
                                row[x + 2] = (byte)((p >> 11) * 255 / 31);
                            }
                            else
                            {
                                // At 24 and 32 bits the first three bytes, B, G, R, are copied as
                                // they are; at 32 bits o then skips the source's fourth byte.
                                Buffer.BlockCopy(RawImageData, o, row, x, 3);
                            }
                            row[x + 3] = 255;
                        }
                        // Copies the row to its place in the locked bitmap: with a stride of 2560
                        // bytes, Rect at (10, 5) and y = 0, the row starts 5 * 2560 + 10 * 4 =
                        // 12840 bytes past Scan0.
                        Marshal.Copy(row, 0, data.Scan0 + (Rect.Top + y) * data.Stride + Rect.Left * 4, row.Length);
                    }
                }
                finally
                {
                    // In finally so the bitmap is unlocked even when a read from the source array
                    // throws.
                    Screen.UnlockBits(data);
                }
            }
        }

        public void MoveRect(POINT from, RECT to)
        {
            Draw(g =>
            {
                // The source area is copied to a separate bitmap first, so a destination that
                // overlaps it is drawn from the pixels as they were before the move.
                using (Bitmap part = Screen.Clone(new Rectangle(from.X, from.Y, to.Width, to.Height), Screen.PixelFormat))
                {
                    g.DrawImageUnscaled(part, to.Left, to.Top);
                }
            });
        }

        /// <summary>
        /// What lies outside the region the host shows is filled grey.
        /// </summary>
        public void SetDesktopClipRegion(RECT ScreenBoundsRectangle, List<RECT> ClipRegionRectangles)
        {
            // The region starts as the whole screen bounds and loses each shown rectangle; an
            // empty list leaves the whole screen to be filled grey.
            using (var outside = new Region(ToRectangle(ScreenBoundsRectangle)))
            {
                foreach (RECT shown in ClipRegionRectangles)
                {
                    outside.Exclude(ToRectangle(shown));
                }
                Draw(g => g.FillRegion(Brushes.Gray, outside));
            }
            Render();
        }

        /// <summary>
        /// These calls are accepted and ignored, so cursor shapes, cursor positions and the caret
        /// never change the bitmap.
        /// </summary>
        public void DefineCursor(int nID, CURSORSHAPE16 CursorShape, bool IsAlphaBlended, int CursorVersion) { }
        public void SetCurrentCursor(int ShapeID) { }
        public void MoveCursor(int X, int Y, bool FlagSameAsMaster) { }
        public void SetCaretPosition(RECT caretRect) { }

        /// <summary>
        /// Asks the window for one repaint; repeated renders before it paints add none.
        /// </summary>
        public void Render()
        {
            // Interlocked.Exchange returns the old flag: only the call that finds 0 queues a
            // repaint, and later calls see 1 and return until the window thread clears it.
            if (!renderDisabled && Interlocked.Exchange(ref renderPending, 1) == 0)
            {
                window.RunOnWindowThread(() =>
                {
                    // Cleared before Invalidate, so a Render arriving while this paint runs queues
                    // a further repaint instead of being lost.
                    renderPending = 0;
                    window.ScreenView.Invalidate();
                });
            }
        }

        public void DisableRender()
        {
            renderDisabled = true;
        }

        public void EnableRender()
        {
            renderDisabled = false;
            // Renders dropped while disabled are replaced by this one request.
            Render();
        }

        /// <summary>
        /// Paints the host's screen into the rectangle (of the view).
        /// </summary>
        public void Paint(Graphics g, Rectangle bounds)
        {
            // Same lock as the drawing calls, so a paint never reads the bitmap while the decoder
            // writes it or swaps it in NewScreen.
            lock (this)
            {
                // Before the first mode call there is nothing to draw and the control shows only
                // its background.
                if (Screen != null)
                {
                    // The bitmap is scaled to the given rectangle, so host pixels and view pixels
                    // need not match.
                    g.DrawImage(Screen, bounds);
                }
            }
        }

        private void NewScreen(int width, int height)
        {
            // The new bitmap and Size are set together under the lock, so Paint sees either the
            // old screen or the new one, never a mix.
            lock (this)
            {
                Screen = new Bitmap(width, height, PixelFormat.Format32bppRgb);
                Size = Screen.Size;
            }
            // A new screen starts black until the host sends content.
            Draw(g => g.Clear(Color.Black));
            // The size change is handed to the window thread, which owns the window's controls.
            window.RunOnWindowThread(window.ScreenSizeChanged);
        }

        /// <summary>
        /// Every drawing call goes through here: it takes the lock, wraps Screen in a Graphics for
        /// that one call and disposes it afterwards. Screen must already exist, so a mode call has
        /// to come before any drawing.
        /// </summary>
        private void Draw(Action<Graphics> draw)
        {
            lock (this)
            {
                using (Graphics g = Graphics.FromImage(Screen))
                {
                    draw(g);
                }
            }
        }

        private static Rectangle ToRectangle(RECT r)
        {
            return new Rectangle(r.Left, r.Top, r.Width, r.Height);
        }
    }

    /// <summary>
    /// The control that shows the host's screen and takes the mouse and keys for it: every key
    /// is the host's (none moves the focus or opens a menu here).
    /// </summary>
    class ScreenView : Control
    {
        private readonly MainForm window;

        public ScreenView(MainForm window)
        {
            this.window = window;
            // UserPaint with AllPaintingInWmPaint paints only through OnPaint,
            // OptimizedDoubleBuffer draws into a back buffer first to avoid flicker, and
            // Selectable lets the view take the focus.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            // Seen before the first screen arrives and wherever ImageBounds leaves the control
            // uncovered.
            BackColor = Color.DimGray;
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Returning true for every key makes arrows, Tab and the like arrive in OnKeyDown
            // instead of being taken as focus moves.
            return true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The drawing rectangle comes from the window, so the view follows whatever scaling
            // the window chooses.
            window.HostScreen.Paint(e.Graphics, window.ImageBounds);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The second argument is false on key-down and true on key-up; Handled stops further
            // local handling.
            window.SendKey(e.KeyCode, false);
            e.Handled = true;
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            window.SendKey(e.KeyCode, true);
            e.Handled = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            window.SendMouse(e, (o, p) => o.OnMouseMove(MouseKeyState.NONE, p));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Clicking gives the view the focus, so keys pressed afterwards go to the host.
            Focus();
            window.SendMouse(e, (o, p) =>
            {
                // Only these five buttons send anything, and the key state sent is always NONE.
                switch (e.Button)
                {
                    case MouseButtons.Left: o.OnLButtonDown(MouseKeyState.NONE, p); break;
                    case MouseButtons.Right: o.OnRButtonDown(MouseKeyState.NONE, p); break;
                    case MouseButtons.Middle: o.OnMButtonDown(MouseKeyState.NONE, p); break;
                    case MouseButtons.XButton1: o.OnXButtonDown(MouseKeyState.NONE, p, XButton.XBUTTON1); break;
                    case MouseButtons.XButton2: o.OnXButtonDown(MouseKeyState.NONE, p, XButton.XBUTTON2); break;
                }
            });
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            window.SendMouse(e, (o, p) =>
            {
                switch (e.Button)
                {
                    case MouseButtons.Left: o.OnLButtonUp(MouseKeyState.NONE, p); break;
                    case MouseButtons.Right: o.OnRButtonUp(MouseKeyState.NONE, p); break;
                    case MouseButtons.Middle: o.OnMButtonUp(MouseKeyState.NONE, p); break;
                    case MouseButtons.XButton1: o.OnXButtonUp(MouseKeyState.NONE, p, XButton.XBUTTON1); break;
                    case MouseButtons.XButton2: o.OnXButtonUp(MouseKeyState.NONE, p, XButton.XBUTTON2); break;
                }
            });
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // The wheel's Delta is passed on unchanged, as WinForms reports it.
            window.SendMouse(e, (o, p) => o.OnMouseWheel(MouseKeyState.NONE, p, e.Delta));
        }
    }
}
