/*
 * Implements the web surface with a managed GDI+ bitmap that lives between calls. Init or
 * SetTextMode creates the bitmap and a Graphics bound to it, and every drawing call then paints
 * onto it through that Graphics. Incoming JPEG and raw pixel data are decoded into temporary
 * bitmaps and drawn at their target positions, and MoveRect copies a region of the bitmap onto
 * itself. Encode cuts a rectangle out into a new bitmap and saves it to bytes. Drawing calls need
 * Init or SetTextMode first, because until then there is no Graphics, and Dispose releases both
 * objects.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace Proxy.WebApps.ClientSDK.WebRC
{
    internal class DotNetWebRendererSurface : IWebSurface, IRenderingWebSurface, IEncodingWebSurface
    {
        #region Constructors
        public DotNetWebRendererSurface()
        {
        }
        #endregion

        #region IRenderingWebSurface Implementation
        public void Init(int width, int height, int bytesPerPixel)
        {
            // Releases the previous Graphics and bitmap first, so re-initializing does not hold on
            // to the old GDI+ objects.
            DisposeBitmap();

            // Bitmap(int, int) creates the bitmap in the default 32bpp ARGB format.
            Bitmap = new Bitmap(width, height);
            BitmapGraphics = System.Drawing.Graphics.FromImage(Bitmap);
        }

        public void SetGraphicsMode(int Width, int Height, int BytesPerPixel)
        {
            throw new NotImplementedException();
        }

        public void SetTextMode(int Width, int Height, int BytesPerPixel)
        {
            DisposeBitmap();

            Bitmap = new Bitmap(Width, Height);
            BitmapGraphics = System.Drawing.Graphics.FromImage(Bitmap);
        }

        public byte[] Encode(System.Drawing.Rectangle rect, ICodecInfo codecInfo)
        {
            // Create bitmap to encode
            using (var newBitmap = new Bitmap(rect.Width, rect.Height))
            {
                using (var graphics = System.Drawing.Graphics.FromImage(newBitmap))
                {
                    // Copies the source rectangle of the surface to the new bitmap's origin, so
                    // the result is exactly rect.Width by rect.Height.
                    graphics.DrawImage(Bitmap, 0, 0, rect, GraphicsUnit.Pixel);

                    using (var encodedImage = new MemoryStream())
                    {
                        var encodingInfo = codecInfo.GetEncodingInfo();
                        // No encoding info (the original quality): the JPEG encoder's defaults.
                        if (encodingInfo == null)
                        {
                            newBitmap.Save(encodedImage, ImageFormat.Jpeg);
                        }
                        else
                        {
                            // Item1 and Item2 are passed to Image.Save as the encoder and its
                            // parameters.
                            newBitmap.Save(encodedImage, encodingInfo.Item1, encodingInfo.Item2);
                        }
                        return encodedImage.ToArray();
                    }
                }
            }
        }

        public void MoveRect(System.Drawing.Rectangle from, System.Drawing.Rectangle to)
        {
            // Draws the surface onto itself: pixels in from are scaled to fit to, so equal sizes
            // give a plain copy.
            BitmapGraphics.DrawImage(Bitmap, to, from, GraphicsUnit.Pixel);
        }

        public Bitmap DrawBitmap(System.Drawing.Rectangle rect, byte[] bmpData, PixelFormat pixelFormat)
        {
            var overlayBitmap = new Bitmap(rect.Width, rect.Height, pixelFormat);
            var bitmapRect = new Rectangle(0, 0, overlayBitmap.Width, overlayBitmap.Height);
            var bitmapData = overlayBitmap.LockBits(bitmapRect, ImageLockMode.WriteOnly, pixelFormat);
            // Capacity counts each row's padded stride. For example, 10 pixels at 24bpp give a
            // stride of 32 (30 rounded up to a multiple of 4), so a 10x5 area holds 160 bytes.
            int dataCapacity = Math.Abs(bitmapData.Stride) * bitmapData.Height;
            if (bmpData.Length > dataCapacity)
            {
                // Unlocks and disposes before throwing, so the rejected bitmap is not left locked
                // or alive.
                overlayBitmap.UnlockBits(bitmapData);
                overlayBitmap.Dispose();
                throw new ArgumentException("Bitmap data does not fit the rectangle.", "bmpData");
            }
            // Copies the data as one block, so it must already be laid out with the bitmap's
            // stride.
            Marshal.Copy(bmpData, 0, bitmapData.Scan0, bmpData.Length);
            overlayBitmap.UnlockBits(bitmapData);

            // The target rect has the overlay's own size, so this paints it unscaled at rect's
            // position.
            BitmapGraphics.DrawImage(overlayBitmap, rect);

            // The overlay is not disposed here; the caller receives it and is responsible for it.
            return overlayBitmap;
        }

        public System.Drawing.Rectangle DrawJpeg(System.Drawing.Point leftTop, byte[] jpegData)
        {
            using (var ms = new MemoryStream(jpegData))
            {
                using (var overlayBitmap = new Bitmap(ms))
                {
                    // The rectangle's size comes from the decoded image, not from the caller.
                    var rect = new System.Drawing.Rectangle(leftTop.X, leftTop.Y, overlayBitmap.Width, overlayBitmap.Height);

                    BitmapGraphics.DrawImage(overlayBitmap, rect);

                    return rect;
                }
            }
        }

        public void FillRectangle(Brush brush, float x, float y, float width, float height)
        {
            BitmapGraphics.FillRectangle(brush, x, y, width, height);
        }

        public void DrawString(string s, Font font, Brush brush, PointF point, StringFormat format)
        {
            BitmapGraphics.DrawString(s, font, brush, point, format);
        }
        #endregion

        #region Private Functions
        private void DisposeBitmap()
        {
            // Something already there?  Get rid of it
            //
            if (BitmapGraphics != null)
            {
                // The Graphics is released before the bitmap it draws on.
                BitmapGraphics.Dispose();
                BitmapGraphics = null;
            }
            if (Bitmap != null)
            {
                Bitmap.Dispose();
                Bitmap = null;
            }
        }
        #endregion

        #region Properties
        private Bitmap Bitmap { get; set; }
        private Graphics BitmapGraphics { get; set; }
        #endregion

        #region IDisposable Support
        private bool disposedValue; // To detect redundant calls

        /// <summary>
        /// Only the first call does any work; when disposing is false the GDI+ objects are not
        /// touched and only the references are dropped.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    DisposeBitmap();
                }

                BitmapGraphics = null;
                Bitmap = null;
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
