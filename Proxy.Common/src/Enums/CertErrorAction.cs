/*
 * Certificate error choices from -1 (none) to 2; obsolete, so any use only warns and still builds.
 */
namespace Proxy.Common.Enums
{
    using System;
    [Obsolete("This enum is no longer used.  Certificate settings can be configured on each Proxy Gateway individually.", false)]
    public enum CertErrorAction
    {
        certNone = -1,
        certReject = 0,
        certAcceptCertWithError = 1,
        certAcceptAny = 2
    }
}
