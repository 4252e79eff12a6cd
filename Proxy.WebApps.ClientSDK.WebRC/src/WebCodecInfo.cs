/*
 * Base for codec descriptions that compare equal and hash alike whenever their codec types match.
 * All derived types share one static cache of the JPEG GDI+ encoder.
 */
namespace Proxy.WebApps.ClientSDK.WebRC
{
    public class WebCodecInfo
    {
        protected WebCodecInfo(CodecType type)
        {
            Type = type;
        }

        public override bool Equals(object obj)
        {
            var codecInfo = obj as WebCodecInfo;
            if (codecInfo == null)
            {
                return false;
            }

            return codecInfo.Type == Type;
        }

        public override int GetHashCode()
        {
            return Type.GetHashCode();
        }

        public CodecType Type { get; private set; }

        protected static CodecInfoCache CodecCache = new CodecInfoCache("image/jpeg");
    }
}
