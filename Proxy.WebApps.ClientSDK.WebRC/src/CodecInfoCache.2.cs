/*
 * Finds a GDI+ image encoder whose MIME type is in a set given at construction and remembers it,
 * and keeps a per-EncoderParameters record of ticks and a use count. Find does the encoder lookup
 * on its first call and caches the first match. After that, it returns the cached encoder only for
 * parameters that Store has already recorded. Store adds a record or updates an existing one while
 * holding a private lock, and Find increments the use count that Store later divides by.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;

namespace Proxy.WebApps.ClientSDK.WebRC
{
    public class CodecInfoCache
    {
        /// <summary>
        /// Duplicate MIME types collapse into one set entry; with no arguments the set is empty and
        /// no encoder can match.
        /// </summary>
        public CodecInfoCache(params string[] mimeTypes)
        {
            MimeTypes = new HashSet<string>(mimeTypes);
        }

        public ImageCodecInfo Find(EncoderParameters encoderParameters)
        {
            ImageCodecInfo imageCodecInfo = null;

            if (CachedCodecInfo == null)
            {
                // When several MIME types are in the set, the order of GetImageEncoders decides
                // which encoder is cached.
                imageCodecInfo = ImageCodecInfo.GetImageEncoders().FirstOrDefault(ici => MimeTypes.Contains(ici.MimeType));
                if (imageCodecInfo != null)
                {
                    if (imageCodecInfo.MimeType != "image/jpeg" && imageCodecInfo.MimeType != "image/png")
                    {
                        Debug.Log.Warn("A format '" + imageCodecInfo.MimeType + "'");
                    }

                    CachedCodecInfo = imageCodecInfo;
                }

                return null;
            }

            EncodingProcessingInfo encodingTimeInfo = null;
            // Keys are matched by EncoderParameters equality, so Find only hits for parameters
            // equal to ones earlier passed to Store.
            if (!Cache.TryGetValue(encoderParameters, out encodingTimeInfo))
            {
                return null;
            }

            if (!encodingTimeInfo.Suitable(encoderParameters))
            {
                return null;
            }

            // Counts this hit; Store divides the stored ticks by this count before adding new
            // ticks.
            encodingTimeInfo.Used++;
            return CachedCodecInfo;
        }

        public void Store(EncoderParameters encoderParameters, int ticks)
        {
            // Updates are serialized on a private lock object.
            lock (syncRoot)
            {
                EncodingProcessingInfo encodingProcessingInfo = null;
                if (Cache.TryGetValue(encoderParameters, out encodingProcessingInfo))
                {
                    // For example, stored Ticks 100 with Used 3 and new ticks 40 give 100 / 3 = 33
                    // (integer division) plus 40 = 73, and Used is then set to 2.
                    encodingProcessingInfo.Ticks = (encodingProcessingInfo.Ticks / encodingProcessingInfo.Used) + ticks;
                    encodingProcessingInfo.Used = 2;
                    return;
                }

                // New records start with Used = 1 from the field initializer.
                encodingProcessingInfo = new EncodingProcessingInfo(ticks);
                Cache[encoderParameters] = encodingProcessingInfo;
            }
        }

        private readonly object syncRoot = new object();

        /// <summary>
        /// Written only inside the lock in Store.
        /// </summary>
        private Dictionary<EncoderParameters, EncodingProcessingInfo> Cache { get; set; } = new Dictionary<EncoderParameters, EncodingProcessingInfo>();

        private class EncodingProcessingInfo
        {
            public EncodingProcessingInfo(int ticks)
            {
                Ticks = ticks;
            }

            public bool Suitable(EncoderParameters encoderParameters)
            {
                return true;
            }

            public int Ticks { get; set; }

            public int Used { get; set; } = 1;
        }

        private HashSet<string> MimeTypes { get; set; }

        private ImageCodecInfo CachedCodecInfo { get; set; }
    }
}
