/*
 * Property selection: all is zero and specific is one.
 */
namespace Proxy.Common.Enums
{
    public enum PropertyFlags
    {
        All = 0x0000, Specific = 0x01
    }
}
