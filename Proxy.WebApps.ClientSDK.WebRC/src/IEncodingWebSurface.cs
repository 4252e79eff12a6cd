/*
 * Contract for turning a rectangle of a surface into encoded image bytes.
 */
using System.Drawing;

namespace Proxy.WebApps.ClientSDK.WebRC
{
    public interface IEncodingWebSurface
    {
        byte[] Encode(Rectangle rect, ICodecInfo codecInfo);
    }
}
