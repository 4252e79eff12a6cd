/*
 * Lists the image codecs; Jpeg, with value zero, is the only member.
 */
namespace Proxy.WebApps.ClientSDK.WebRC
{
    public enum CodecType
    {
        Jpeg = 0
    }
};
