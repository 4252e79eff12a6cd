/*
 * Bitmap helpers: a GDI block copy between two System.Drawing bitmaps through device contexts, and
 * a conversion of 16-bit RGB565 pixel data to 24-bit bytes.
 */
using System;
using System.Drawing;

namespace Proxy.WebApps.ClientSDK.WebRC
{
    public class BitmapUtils
    {
        /// <summary>
        /// Returns the BitBlt result after releasing every handle obtained here, in reverse order
        /// of acquisition.
        /// </summary>
        public static bool InternalBitBlt(Bitmap destBitmap, int xDest, int yDest,
            int width, int height, Bitmap sourceBitmap, int xSrc, int ySrc,
            CopyPixelOperation operation)
        {
            bool bResult = false;
            using (Graphics destGraphics = Graphics.FromImage(destBitmap))
            using (Graphics sourceGraphics = Graphics.FromImage(sourceBitmap))
            {
                IntPtr destDC = destGraphics.GetHdc();
                IntPtr destcompDC = GDI.CreateCompatibleDC(destDC);
                // GetHbitmap makes a separate GDI bitmap, which is why it is deleted with
                // DeleteObject below.
                IntPtr destHbitmap = destBitmap.GetHbitmap();
                IntPtr destSelectedObject = GDI.SelectObject(destcompDC, destHbitmap);

                IntPtr sourceDC = sourceGraphics.GetHdc();
                IntPtr sourcecompDC = GDI.CreateCompatibleDC(sourceDC);
                IntPtr sourceHbitmap = sourceBitmap.GetHbitmap();
                IntPtr sourceSelectedObject = GDI.SelectObject(sourcecompDC, sourceHbitmap);

                // The copy uses the given source and destination positions and size.
                bResult = GDI.BitBlt(destDC, xDest, yDest, width, height,
                    sourcecompDC, xSrc, ySrc, (int)operation);

                // The previously selected objects are restored first because GDI should not delete
                // a bitmap that is still selected into a DC.
                GDI.SelectObject(destcompDC, destSelectedObject);
                GDI.SelectObject(sourcecompDC, sourceSelectedObject);
                GDI.DeleteDC(destcompDC);
                GDI.DeleteDC(sourcecompDC);
                GDI.DeleteObject(destHbitmap);
                GDI.DeleteObject(sourceHbitmap);

                // Each HDC must be released before its Graphics is disposed at the end of the
                // using block.
                destGraphics.ReleaseHdc(destDC);
                sourceGraphics.ReleaseHdc(sourceDC);

                return bResult;
            }
        }

        /// <summary>
        /// RGB565 pixels (little-endian) as 24-bit B,G,R ones: libgdiplus can't lock 16-bit bitmaps.
        /// </summary>
        internal static byte[] Rgb565To24(byte[] data)
        {
            // Two input bytes make one three-byte output pixel; the loop condition skips an odd
            // trailing byte.
            byte[] result = new byte[data.Length / 2 * 3];
            for (int i = 0, j = 0; i + 1 < data.Length; i += 2, j += 3)
            {
                int pixel = data[i] | (data[i + 1] << 8);
                // The top bits are repeated into the low bits to fill 8 bits. For example, bytes
                // 0x00, 0xF8 form pixel 0xF800, giving r = 31, g = 0, b = 0. The output B, G, R is
                // then 0, 0, 255, since (31 << 3) | (31 >> 2) is 255.
                int r = pixel >> 11, g = (pixel >> 5) & 0x3F, b = pixel & 0x1F;
                result[j] = (byte)((b << 3) | (b >> 2));
                result[j + 1] = (byte)((g << 2) | (g >> 4));
                result[j + 2] = (byte)((r << 3) | (r >> 2));
            }
            return result;
        }
    }
}
