/*
 * Dialog outcomes numbered 0 to 5 in order, with Error fixed at 9.
 */
namespace Proxy.Common.Enums
{
    public enum ProxyDialogResult
    {
        Failed = 0,
        Succeeded,
        Wait,
        Close,
        EndToEndAuth,
        TSSettings,
        Error=9
    }
}
