/*
 * Implements the web surface on top of the native renderer. The constructor takes a reference on
 * the native library, SetGraphicsMode opens a 24-bit session of the requested size, and drawing,
 * moving and encoding are forwarded to that session. Raw pixel data in any other format is first
 * redrawn into 24bpp RGB through GDI+ before it is handed over. JPEG encoding writes into a
 * reusable frame-sized buffer, and the encoded bytes are copied out of it. Only JPEG encoding is
 * accepted; text mode, rectangle filling and text drawing throw NotImplementedException.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Proxy.WebApps.ClientSDK.WebRC
{
    class NativeWebRendererSurface : IWebSurface, IRenderingWebSurface, IEncodingWebSurface
    {
        #region Constructors
        public NativeWebRendererSurface()
        {
            NativeRenderer = new NativeWebRendererInterface();
        }
        #endregion

        #region IRenderingWebSurface Implementation
        public void SetGraphicsMode(int Width, int Height, int BytesPerPixel)
        {
            NativeRenderer.Deinit();
            // Always opens a 3-byte-per-pixel session whatever BytesPerPixel says, matching the
            // 24bpp data that DrawBitmap sends.
            NativeRenderer.Init(Width, Height, 3);
            // The JPEG buffer is sized for the new frame on the next Encode.
            CachedBuffer = null;
        }

        public void SetTextMode(int Width, int Height, int BytesPerPixel)
        {
            throw new NotImplementedException();
        }

        public void MoveRect(System.Drawing.Rectangle from, System.Drawing.Rectangle to)
        {
            // Only the destination's size is passed; the size of from is not sent to the native
            // side.
            NativeRenderer.MoveRect(from.X, from.Y, to.X, to.Y, to.Width, to.Height);
        }

        public Bitmap DrawBitmap(System.Drawing.Rectangle rect, byte[] bmpData, PixelFormat pixelFormat)
        {
            // This bitmap is a staging copy of the data, and it is returned to the caller, who
            // owns it.
            var bitmap = new Bitmap(rect.Width, rect.Height, pixelFormat);
            var bitmapRect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            var bitmapData = bitmap.LockBits(bitmapRect, ImageLockMode.WriteOnly, pixelFormat);
            int dataCapacity = Math.Abs(bitmapData.Stride) * bitmapData.Height;
            if (bmpData.Length > dataCapacity)
            {
                bitmap.UnlockBits(bitmapData);
                bitmap.Dispose();
                throw new ArgumentException("Bitmap data does not fit the rectangle.", "bmpData");
            }
            // Row by row: the data's rows (bmpData.Length / height bytes) need not be padded to the
            // bitmap's stride.
            int rowLength = bmpData.Length / rect.Height;
            // For example, a 10x5 area in 24bpp sent as 150 bytes gives a rowLength of 30 while
            // the stride is 32, so each 30-byte row lands at the start of a 32-byte bitmap row.
            for (int row = 0; row < rect.Height; row++)
            {
                Marshal.Copy(bmpData, row * rowLength, bitmapData.Scan0 + row * bitmapData.Stride, Math.Min(rowLength, bitmapData.Stride));
            }
            bitmap.UnlockBits(bitmapData);

            // The native renderer is given only 24bpp data, so other formats are redrawn onto a
            // 24bpp bitmap by GDI+.
            if (pixelFormat != PixelFormat.Format24bppRgb)
            {
                using (var convertedBitmap = new Bitmap(rect.Width, rect.Height, PixelFormat.Format24bppRgb))
                {
                    using (var graphics = System.Drawing.Graphics.FromImage(convertedBitmap))
                    {
                        graphics.DrawImage(bitmap, 0, 0);

                        BitmapData convertedData = convertedBitmap.LockBits(bitmapRect, ImageLockMode.ReadOnly,
                            PixelFormat.Format24bppRgb);

                        // The buffer includes each row's stride padding, and its whole length is
                        // passed on as the data size.
                        int bufferSize = Math.Abs(convertedData.Stride) * convertedBitmap.Height;
                        byte[] convertedBuffer = new byte[bufferSize];

                        Marshal.Copy(convertedData.Scan0, convertedBuffer, 0, bufferSize);

                        convertedBitmap.UnlockBits(convertedData);

                        NativeRenderer.DrawBmp(convertedBuffer, GetBytesPerPixel(PixelFormat.Format24bppRgb),
                            rect.X, rect.Y, rect.Width, rect.Height);
                    }
                }
            }
            else
            {
                // The data is already 24bpp, so the caller's bytes go to the native side
                // unchanged, without the row re-layout done above.
                NativeRenderer.DrawBmp(bmpData, GetBytesPerPixel(pixelFormat), rect.X, rect.Y, rect.Width, rect.Height);
            }

            return bitmap;
        }

        public System.Drawing.Rectangle DrawJpeg(System.Drawing.Point leftTop, byte[] jpegData)
        {
            int width = 0;
            int height = 0;

            // The native side reports the decoded image's width and height through the refs.
            NativeRenderer.DrawJpeg(jpegData, leftTop.X, leftTop.Y, ref width, ref height);
            return new System.Drawing.Rectangle(leftTop.X, leftTop.Y, width, height);
        }

        public void FillRectangle(Brush brush, float x, float y, float width, float height)
        {
            throw new NotImplementedException();
        }

        public void DrawString(string s, Font font, Brush brush, PointF point, StringFormat format)
        {
            throw new NotImplementedException();
        }

        public byte[] Encode(System.Drawing.Rectangle rect, ICodecInfo codecInfo)
        {
            var encodingInfo = codecInfo.GetSimpleEncodingInfo();
            // Only JPEG can be produced, since the native binding exposes only encode_to_jpeg.
            if (encodingInfo.CodecType != CodecType.Jpeg)
            {
                throw new ArgumentException("NativeWebRendererImageCodec::Encode Supports Jpeg only.");
            }

            // Allocated on first use after each mode change, at full frame size. For example,
            // 1024x768 at 3 bytes per pixel is 2,359,296 bytes.
            if (CachedBuffer == null)
            {
                CachedBuffer = new byte[NativeRenderer.Width * NativeRenderer.Height * NativeRenderer.BytesPerPixel];
            }

            int encodedDataSize = 0;
            // Quality is narrowed from long to int; the native side writes the encoded length into
            // encodedDataSize.
            NativeRenderer.EncodeToJpeg(CachedBuffer, rect.X, rect.Y, rect.Width, rect.Height,
                (int)encodingInfo.Quality, ref encodedDataSize);

            // Copies out just the encoded bytes, so the shared buffer can be reused by the next
            // call.
            byte[] encodedImage = new byte[encodedDataSize];
            Array.Copy(CachedBuffer, encodedImage, encodedImage.Length);

            return encodedImage;
        }
        #endregion

        /// <summary>
        /// In this file it is reached only with Format24bppRgb; any format other than the three
        /// listed throws.
        /// </summary>
        private int GetBytesPerPixel(PixelFormat pixelFormat)
        {
            switch (pixelFormat)
            {
                case PixelFormat.Format16bppRgb565:
                    return 2;

                case PixelFormat.Format24bppRgb:
                    return 3;

                case PixelFormat.Format32bppRgb:
                    return 4;

                default:
                    throw new ArgumentOutOfRangeException("Unsupported Bytes Per Pixel");
            }
        }

        #region IDisposable Support
        private bool disposedValue; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Closes the session before releasing this instance's library reference, since
                    // disposing the interface does not destroy the session.
                    NativeRenderer.Deinit();
                    NativeRenderer.Dispose();
                }

                NativeRenderer = null;
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        #region Properties
        NativeWebRendererInterface NativeRenderer { get; set; }

        /// <summary>
        /// Null until the first Encode after construction or after a mode change.
        /// </summary>
        byte[] CachedBuffer { get; set; }
        #endregion
    }
}
