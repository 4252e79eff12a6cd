/*
 * Holds recorded screen updates for later replay: an image at a location, kept as a bitmap, JPEG
 * bytes or both, or a move of a rectangle. The type tag set by each subclass constructor lets
 * readers cast to the right subclass without type tests. CachedImage encodes its bitmap to JPEG at
 * most once and hands back the same bytes afterwards.
 */
using System;
using System.Drawing;
using System.Linq;

namespace Proxy.WebApps.ClientSDK.WebRC
{
    public class CachedUpdate
    {
        public enum CachedUpdateType
        {
            IMAGE,
            MOVERECT
        };

        public CachedUpdate(CachedUpdateType updateType)
        {
            UpdateType = updateType;
        }

        public CachedUpdateType UpdateType { get; private set; }
    }

    public class CachedImage : CachedUpdate, IEncodingWebSurface
    {
        /// <summary>
        /// Static, so every cached image shares one JPEG encoder lookup.
        /// </summary>
        protected static CodecInfoCache CodecCache = new CodecInfoCache(CodecInfoCache.JPEG_TYPE);
        private byte[] JpegData;
        object DataSync = new object();

        public CachedImage(Rectangle location, Bitmap bitmap, byte[] jpegData)
            : base(CachedUpdateType.IMAGE)
        {
            // At least one source is required. With only JPEG data given, Encode returns that data
            // and never touches the bitmap.
            if (bitmap == null && jpegData == null)
            {
                throw new ArgumentNullException("CachedImage: Either bitmap or jpeg data should be defined.");
            }

            Location = location;
            Bitmap = bitmap;
            JpegData = jpegData;
        }

        public byte[] Encode(Rectangle rect, ICodecInfo codecInfo)
        {
            // The lock lets only one caller do the first encoding. Once JpegData is set, every
            // later call returns that same array, whatever codecInfo it passes.
            lock (DataSync)
            {
                if (JpegData == null)
                {
                    using (System.IO.MemoryStream memStream = new System.IO.MemoryStream())
                    {
                        Tuple<System.Drawing.Imaging.ImageCodecInfo, System.Drawing.Imaging.EncoderParameters> encodingInfo = codecInfo.GetEncodingInfo();
                        // No encoding info (the original quality): the JPEG encoder's defaults.
                        this.Bitmap.Save(memStream, encodingInfo?.Item1 ?? CodecCache.GetEncoderInfo(CodecInfoCache.JPEG_TYPE), encodingInfo?.Item2);
                        JpegData = memStream.ToArray();
                    }
                }

                return JpegData;
            }
        }

        public Rectangle Location { get; private set; }
        public Bitmap Bitmap { get; private set; }
    }

    public class CachedMoveRect : CachedUpdate
    {
        public CachedMoveRect(Point from, Rectangle to)
            : base(CachedUpdateType.MOVERECT)
        {
            From = from;
            To = to;
        }

        public Point From { get; private set; }
        public Rectangle To { get; private set; }
    }
}
