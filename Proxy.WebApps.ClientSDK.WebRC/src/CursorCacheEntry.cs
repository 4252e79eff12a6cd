/*
 * Copies a cursor shape received from the protocol and, on first use, turns it into a mask bitmap,
 * a color image and the hot spot. The raw bits hold the mask rows first, csHeight times
 * csMaskWidthBytes bytes, followed by the image pixels. The image pixel format is chosen from
 * csBitsPixel, and every copy into a locked bitmap is limited to what both buffers hold.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Proxy.WebApps.ClientSDK.WebRC
{
    /// <summary>
    /// Deep copy of Pxcore_CursorShape structure.
    /// Original cursorshape carries just pointer into native buffer on remote machine.
    /// </summary>
    public class CursorCacheEntry
    {
        public class RenderedShape
        {
            public RenderedShape(int hotX, int hotY, Bitmap maskImage, Bitmap cursorImageNoMask)
            {
                HotX = hotX;
                HotY = hotY;
                MaskImage = maskImage;
                CursorImageNoMask = cursorImageNoMask;
            }

            public int HotX { get; private set; }
            public int HotY { get; private set; }
            public Bitmap MaskImage { get; private set; }
            public Bitmap CursorImageNoMask { get; private set; }
        }

        public class CURSORSHAPE16
        {
            public int csHotX;
            public int csHotY;
            public int csWidth;
            public int csHeight;
            public int csMaskWidthBytes;
            public int csPlanes;
            public int csBitsPixel;
            public byte[] csBits;

            public CURSORSHAPE16(Proxy.Mono.ClientSDK.PrxRC.SSP2007Protocol.CURSORSHAPE16 cursorShape)
            {
                csHotX = cursorShape.csHotX;
                csHotY = cursorShape.csHotY;
                csWidth = cursorShape.csWidth;
                csHeight = cursorShape.csHeight;
                csMaskWidthBytes = cursorShape.csMaskWidthBytes;
                csPlanes = cursorShape.csPlanes;
                csBitsPixel = cursorShape.csBitsPixel;
                // Clone copies the byte array, so this entry does not share bits with the protocol
                // structure.
                csBits = (byte[])cursorShape.csBits.Clone();
            }
        }

        private RenderedShape _RenderedShapeCached = null;

        public CursorCacheEntry(int id, Proxy.Mono.ClientSDK.PrxRC.SSP2007Protocol.CURSORSHAPE16 cursorShape, bool isAlpha, int version)
        {
            Id = id;
            IsAlpha = isAlpha;
            Version = version;
            CursorShape = new CURSORSHAPE16(cursorShape);
        }

        public int Id { get; private set; }
        public bool IsAlpha { get; private set; }
        public int Version { get; private set; }
        public CURSORSHAPE16 CursorShape { get; private set; }

        /// <summary>
        /// Rendering happens once. A null result for a zero-size cursor is not stored, so it is
        /// recomputed on each read.
        /// </summary>
        public RenderedShape RenderedShapeCached
        {
            get
            {
                if (_RenderedShapeCached != null)
                {
                    return _RenderedShapeCached;
                }

                _RenderedShapeCached = RenderCursorShape();
                return _RenderedShapeCached;
            }
        }

        private RenderedShape RenderCursorShape()
        {
            if (CursorShape.csWidth == 0 || CursorShape.csHeight == 0)
            {
                return null;
            }

            // Zero width or height was handled above, so only negative sizes reach this check.
            if (CursorShape.csWidth < 0 || CursorShape.csHeight < 0 || CursorShape.csMaskWidthBytes < 0)
            {
                throw new ArgumentException("Cursor shape has negative dimensions.");
            }

            // Multiplying as long stops a large height times row width from wrapping to a small or
            // negative int before the comparison. After the check, the value fits an int.
            long maskSizeLong = (long)CursorShape.csHeight * CursorShape.csMaskWidthBytes;
            if (maskSizeLong > CursorShape.csBits.Length)
            {
                throw new ArgumentException("Cursor mask size exceeds the cursor data.");
            }

            int maskSize = (int)maskSizeLong;

            Bitmap resultMaskImage = null;
            using (Bitmap maskImage = new Bitmap(CursorShape.csWidth, CursorShape.csHeight, PixelFormat.Format1bppIndexed))
            {
                BitmapData maskData =
                    maskImage.LockBits(new Rectangle(0, 0, CursorShape.csWidth,
                        CursorShape.csHeight), ImageLockMode.WriteOnly, PixelFormat.Format1bppIndexed);
                // Stride can be negative for bottom-up bitmaps, hence Math.Abs. The copy takes the
                // smaller of the mask length and the bitmap's room.
                int maskCapacity = Math.Abs(maskData.Stride) * CursorShape.csHeight;
                Marshal.Copy(CursorShape.csBits, 0, maskData.Scan0, Math.Min(maskSize, maskCapacity));
                maskImage.UnlockBits(maskData);
                // The 1-bit mask is redrawn into a new bitmap of the default pixel format, which
                // outlives the disposed indexed source.
                resultMaskImage = new Bitmap(maskImage.Width, maskImage.Height);
                using (Graphics g = Graphics.FromImage(resultMaskImage))
                {
                    g.DrawImage(maskImage, 0, 0);
                }
            }

            Bitmap resultImage = null;
            PixelFormat pixelFormat = PixelFormat.Undefined;
            int dataSize = 0;
            // Example: a 32 by 32 cursor with csMaskWidthBytes 4 has a 128-byte mask. At 24 bits
            // per pixel its image is 32 * 32 * 3 = 3072 bytes, read from offset 128.
            if (CursorShape.csBitsPixel == 24)
            {
                pixelFormat = PixelFormat.Format24bppRgb;
                dataSize = CursorShape.csWidth * CursorShape.csHeight * 3;
            }
            else if (CursorShape.csBitsPixel == 32)
            {
                pixelFormat = PixelFormat.Format32bppRgb;
                dataSize = CursorShape.csWidth * CursorShape.csHeight * 4;
            }
            else if (CursorShape.csBitsPixel == 1)
            {
                pixelFormat = PixelFormat.Format1bppIndexed;
                dataSize = CursorShape.csWidth * CursorShape.csHeight;
                // Is there an error in server?
                // I guess the size of data is not correct, so we obtain exception if copy more bytes
                // than available. That's why we fix this.
                if (dataSize > CursorShape.csBits.Length - maskSize)
                {
                    dataSize = CursorShape.csBits.Length - maskSize;
                }
            }

            resultImage = new Bitmap(CursorShape.csWidth, CursorShape.csHeight, pixelFormat);
            BitmapData imageData =
                resultImage.
                LockBits(new Rectangle(0, 0, CursorShape.csWidth, CursorShape.csHeight),
                ImageLockMode.WriteOnly, pixelFormat);
            // A negative length, or one larger than the locked bitmap can hold, is replaced by the
            // bitmap's capacity.
            int imageCapacity = Math.Abs(imageData.Stride) * CursorShape.csHeight;
            if (dataSize < 0 || dataSize > imageCapacity)
            {
                dataSize = imageCapacity;
            }
            // The image pixels start right after the mask bytes in csBits.
            Marshal.Copy(CursorShape.csBits, maskSize, imageData.Scan0, dataSize);
            resultImage.UnlockBits(imageData);

            int hotX = CursorShape.csHotX;
            int hotY = CursorShape.csHotY;

            return new RenderedShape(hotX, hotY, resultMaskImage, resultImage);
        }
    }
}
