/*
 * Describes JPEG output at a chosen quality, as either GDI+ encoder settings or a plain
 * codec-and-quality pair, where a quality of -1 means keeping the source encoding.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace Proxy.WebApps.ClientSDK.WebRC
{
    public class WebCodecInfoJpeg : WebCodecInfo, ICodecInfo
    {
        public const long OriginalQuality = -1;

        public WebCodecInfoJpeg(long quality) : base(CodecType.Jpeg)
        {
            Quality = quality;
        }

        public Tuple<ImageCodecInfo, EncoderParameters> GetEncodingInfo()
        {
            if (Quality == OriginalQuality)
            {
                return null;        // this indicates we want to use the original encoding, so return null
            }

            // The only encoder parameter is quality, passed as a long.
            EncoderParameters parameters = new EncoderParameters(1);
            parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, Quality);
            return Tuple.Create(WebCodecInfo.CodecCache.GetEncoderInfo("image/jpeg"), parameters);
        }

        public SimpleEncodingInfo GetSimpleEncodingInfo()
        {
            return new SimpleEncodingInfo(CodecType.Jpeg, Quality);
        }

        public override bool Equals(object obj)
        {
            WebCodecInfoJpeg oth = obj as WebCodecInfoJpeg;
            if (oth == null)
            {
                return false;
            }

            // The type check already fixes the codec, so only quality decides equality.
            return (oth.Quality == Quality);
        }

        public override int GetHashCode()
        {
            // Equal objects share a quality, so they get equal hashes.
            return Tuple.Create(CodecType.Jpeg, Quality).GetHashCode();
        }

        public long Quality { get; private set; }
    }
}
