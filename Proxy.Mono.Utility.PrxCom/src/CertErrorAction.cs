using System;

namespace Proxy.Mono.Utility.PrxCom
{
    /// <summary>
    /// Action to take on a certificate error reported by the host end
    /// </summary>
    public enum CertErrorAction
    {
        /// <summary>
        /// None is zero, the value a new ProxyCertError's Action holds.
        /// </summary>
        None,
        ResumeSessionUntrusted,
        ResumeSessionTrusted,
        ResumeSessionTrustedAndTermProxy,
        AbortSession,
        // Secure cert error handling options
        certReject,
        certAcceptCertWithError,
        certAcceptAny,
        // Recorded by the transports on the certificate error they met
        CertErrorActionAllow,
        Cancel
    }
}
