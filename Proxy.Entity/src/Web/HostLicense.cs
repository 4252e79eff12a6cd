/*
 * A host's license state; the validity and trial flags are stored beside the key list, and nothing
 * here derives one from the other.
 */
using System;

namespace Proxy.Entity.Web
{
    public class HostLicense
    {
        public bool IsLicenseValid { get; set; }

        public bool IsTrialLicense { get; set; }

        public string TrialInfo { get; set; }

        public ProxyLicenseKeyCollection LicenseKeys { get; set; }
    }
}
