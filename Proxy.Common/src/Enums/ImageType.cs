/*
 * Image encoding types numbered 1 to 6; zero has no name.
 */
namespace Proxy.Common.Enums
{
    public enum ImageType
    {
        imagetypeJPEG = 1,
        imagetypeHDPhoto,
        imagetypeJPEG2000,
        imagetypeHextile,
        imagetypeBMP,
        imagetypeBMPXOR
    }
}
