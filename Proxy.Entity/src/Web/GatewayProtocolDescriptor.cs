/*
 * Describes one gateway listener protocol: configured and actual port, startup port text, enabled
 * flag, addresses, status and two sets of access-restriction data, one for servers and one for
 * hosts. Each set keeps its access mode in both the Proxy.Common.Enums type and the ProxySDKv10
 * type, along with current, Orig, Granted and Denied address lists. These values sit side by side,
 * and no code here relates them.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class GatewayProtocolDescriptor
    {
        public string ProtocolName { get; set; }

        /// <summary>
        /// Port and ActualPort are separate ints, and nothing here keeps them equal.
        /// </summary>
        public int Port { get; set; }

        public int ActualPort { get; set; }

        public string StartupPort { get; set; }

        public bool IsEnabled { get; set; }

        public string FullAddress { get; set; }

        public string PrimaryAddress { get; set; }

        public int Status { get; set; }

        /// <summary>
        /// This AccessMode is a different enum type from ProxySDKv10.AccessMode on the next
        /// property, so copying between them needs an explicit conversion.
        /// </summary>
        public AccessMode ServerAccessMode { get; set; }

        public ProxySDKv10.AccessMode ServerAccessModeOrig { get; set; }

        public string[] ServerRestrictionsList { get; set; }

        public string[] ServerRestrictionsListOrig { get; set; }

        public string[] ServerRestrictionsListGranted { get; set; }

        public string[] ServerRestrictionsListDenied { get; set; }

        public AccessMode ServerAccessModeHost { get; set; }

        public ProxySDKv10.AccessMode ServerAccessModeHostOrig { get; set; }

        public string[] ServerRestrictionsHostList { get; set; }

        public string[] ServerRestrictionsHostListOrig { get; set; }

        public string[] ServerRestrictionsHostListGranted { get; set; }

        public string[] ServerRestrictionsHostListDenied { get; set; }

        public string[] AddressBindingList { get; set; }

        public string AllLocalIpAddressesList { get; set; }

        public string BrowserLocale { get; set; }
    }
}
