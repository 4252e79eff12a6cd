/*
 * Picture type codes start at 1, so 0 names no type; JPEG2000 is 6.
 */
namespace Proxy.Mono.Common.Host {
    public enum ImageTypeOnWire {
        PICTURETYPE_BMP = 1,
        PICTURETYPE_BMP_XOR,
        PICTURETYPE_JPEG,
        PICTURETYPE_HDPHOTO,
        PICTURETYPE_HEXTILE,
        PICTURETYPE_JPEG2000
    }
}
