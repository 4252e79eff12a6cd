/*
 * Event types stored as unsigned 32-bit values; only the normal type, zero.
 */
namespace Proxy.Common.Enums
{
    public enum EventType : uint
    {
        eventTypeNormal = 0
    }
}
