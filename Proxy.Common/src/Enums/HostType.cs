/*
 * Names host kinds; an unset, zero-initialized field reads as invalid.
 */
namespace Proxy.Common.Enums
{
    /// <summary>
    /// 0 is invalid.
    /// </summary>
    public enum HostType
    {
        hostTypeInvalid = 0,
        HostTypeWorkstation,
        HostTypeUser,
        /// <summary>
        /// Proxy takes the next implicit value, 3.
        /// </summary>
        Proxy
    }
}
