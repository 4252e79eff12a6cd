/*
 * Plain state for one host protocol; no member computes another, so every value is only what the
 * caller assigned.
 */
using System;

namespace Proxy.Entity.Web
{
    /// <summary>
    /// A host's protocol listener; the restriction lists are the host's VARIANTs (string arrays).
    /// </summary>
    public class HostProtocolDescriptor
    {
        public string ProtocolName { get; set; }

        /// <summary>
        /// Port and ActualPort are independent ints; nothing here keeps them equal.
        /// </summary>
        public int Port { get; set; }

        public int ActualPort { get; set; }

        public bool IsEnabled { get; set; }

        public string FullAddress { get; set; }

        public string PrimaryAddress { get; set; }

        public int Status { get; set; }

        public ProxySDKv10.AccessMode HostAccessMode { get; set; }

        public ProxySDKv10.AccessMode HostAccessModeOrig { get; set; }

        /// <summary>
        /// Typed as object, so readers cast it themselves; the Orig, Granted and Denied lists are
        /// separate references that this class never copies between.
        /// </summary>
        public object HostRestrictionsList { get; set; }

        public object HostRestrictionsListOrig { get; set; }

        public object HostRestrictionsListGranted { get; set; }

        public object HostRestrictionsListDenied { get; set; }

        public int Transience { get; set; }

        public bool IsTSTemplateMode { get; set; }

        public string BrowserLocale { get; set; }
    }
}
