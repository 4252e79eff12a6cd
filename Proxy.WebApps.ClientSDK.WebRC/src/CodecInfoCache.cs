/*
 * Caches image encoders by MIME type, so the installed encoder list is scanned once per type. The
 * constructor preloads the given types, and lookups are serialized by a lock.
 */
using System.Collections.Generic;
using System.Drawing.Imaging;

namespace Proxy.WebApps.ClientSDK.WebRC
{
    public class CodecInfoCache
    {
        public const string JPEG_TYPE = "image/jpeg";

        Dictionary<string, ImageCodecInfo> CodecMap = new Dictionary<string, ImageCodecInfo>();
        private object MapLock = new object();

        public CodecInfoCache(params string[] mimeTypes)
        {
            foreach (var mimeTypeItem in mimeTypes)
            {
                GetEncoderInfo(mimeTypeItem);
            }
        }

        public ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            lock (MapLock)
            {
                if (CodecMap.ContainsKey(mimeType))
                {
                    return CodecMap[mimeType];
                }

                ImageCodecInfo codecInfo = GetEncoderInfoInternal(mimeType);
                // A type with no encoder is stored as null too, so later calls return null without
                // scanning again.
                CodecMap.Add(mimeType, codecInfo);
                return codecInfo;
            }
        }

        private ImageCodecInfo GetEncoderInfoInternal(string mimeType)
        {
            foreach (ImageCodecInfo codecInfo in ImageCodecInfo.GetImageEncoders())
            {
                if (codecInfo.MimeType == mimeType)
                {
                    return codecInfo;
                }
            }

            return null;
        }
    }
}
