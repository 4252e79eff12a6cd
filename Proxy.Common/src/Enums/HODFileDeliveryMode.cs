/*
 * Delivery modes: as a file (0) or inline (1).
 */
namespace Proxy.Common.Enums
{
    public enum HODFileDeliveryMode
    {
        File = 0,
        Inline
    }
}
