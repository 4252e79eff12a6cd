/*
 * Signed status codes, negative because their top bit is set, with Ok as zero; despite [Flags],
 * GetLastStatusString in ProxyUtils matches each value whole.
 */
using System;

namespace Proxy.Common.Enums
{
    [Flags]
    public enum LastHostStatus : int
    {
        Ok = 0,
        New = -1978920954,
        Unreachable01 = -1073430527,
        Unreachable4D = -1073430451,
        Unreachable4E = -1073430450,
        Unreachable50 = -1073430448,
        Unreachable2C = -1978920916,
        Offline = -1978920950,
        AuthError09 = -1073430519,
        AuthError0A = -1073430518,
        AuthError18 = -1073430504,
        AuthError1C = -1073430500,
        NotAtHome = -1978920948,
        NoReverseConnection = -1978920913,
        ApplicationTimeout = -1978728180 // HOST_E_APPLICATIONTIMEOUT
    }
}
