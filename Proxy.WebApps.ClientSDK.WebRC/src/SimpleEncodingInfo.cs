namespace Proxy.WebApps.ClientSDK.WebRC
{
    /// <summary>
    /// Encode simple codec and quality
    /// </summary>
    public class SimpleEncodingInfo
    {
        /// <summary>
        /// Encode simple codec and quality
        /// </summary>
        /// <param name="codecType">Codec Type</param>
        /// <param name="quality">Encoding quality</param>
		public SimpleEncodingInfo(CodecType codecType, long quality)
        {
            // Both values are set once here and cannot change afterwards. Quality is a long
            // because the GDI+ quality encoder parameter takes one; the native path narrows it to
            // int.
            CodecType = codecType;
            Quality = quality;
        }

        /// <summary>
        /// Codec Type
        /// </summary>
        public CodecType CodecType { get; private set; }

        /// <summary>
        /// Encoding quality
        /// </summary>
        public long Quality { get; private set; }
    }
}
