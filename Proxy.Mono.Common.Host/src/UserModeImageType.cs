/*
 * Numbering differs from ImageTypeOnWire: JPEG is 1 here but 3 there.
 */
namespace Proxy.Mono.Common.Host {
    public enum UserModeImageType {
        imagetypeJPEG = 1,
        imagetypeHDPhoto,
        imagetypeJPEG2000,
        imagetypeHextile,
        imagetypeBMP,
        imagetypeBMPXOR,
    }
}
