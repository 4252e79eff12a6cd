/*
 * Holds a shared constant; CURSOR_SAME_AS_MASTER has only its top bit set.
 */
namespace Proxy.Mono.ClientSDK.PrxRC
{
    public class PrxRCConst
    {
        public const uint CURSOR_SAME_AS_MASTER = 0x80000000;
    }
}
