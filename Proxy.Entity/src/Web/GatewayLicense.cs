/*
 * Snapshot of licence state: holder, validity and trial flags, feature-support flags, the licence
 * model, maximum counts for managed hosts and concurrent sessions, current usage figures and the
 * licence keys. The maximums are numeric, mixing int and long, while every Current value is a
 * string. Comparing usage against a limit therefore needs the string parsed first.
 */
using System;

namespace Proxy.Entity.Web
{
    public class GatewayLicense
    {
        public string Company { get; set; }

        public string UserName { get; set; }

        public bool IsLicenseValid { get; set; }

        public bool IsTrialLicense { get; set; }

        public string TrialInfo { get; set; }

        /// <summary>
        /// This is a string, not a DateTime, and nothing here parses it.
        /// </summary>
        public string TrialExpiration { get; set; }

        public bool IsFIPSMode { get; set; }

        public bool SupportHostOnDemand { get; set; }

        public bool RecordingSupported { get; set; }

        public bool AutoRecordingSupported { get; set; }

        public int LicenseModel { get; set; }

        public int MaxManagedHostsCount { get; set; }

        public long MaxManagedHostsTSCount { get; set; }

        public long MaxManagedHostsHDCount { get; set; }

        public long MaxManagedHostsVDICount { get; set; }

        public int MaxConcurrentAdminsCount { get; set; }

        public int MaxConcurrentMastersCount { get; set; }

        public int MaxConcurrentUsersCount { get; set; }

        /// <summary>
        /// The Current values from here down are strings. CurrentConcurrentLimitedAdmins has no
        /// matching maximum field in this class.
        /// </summary>
        public string CurrentManagedHosts { get; set; }

        public string CurrentManagedHostsTS { get; set; }

        public string CurrentManagedHostsHDSession { get; set; }

        public string CurrentManagedHostsHDPinned { get; set; }

        public string CurrentManagedHostsVDI { get; set; }

        public string CurrentConcurrentAdmins { get; set; }

        public string CurrentConcurrentMasters { get; set; }

        public string CurrentConcurrentUsers { get; set; }

        public string CurrentConcurrentLimitedAdmins { get; set; }

        public ProxyLicenseKeyCollection LicenseKeys { get; set; }
    }
}
