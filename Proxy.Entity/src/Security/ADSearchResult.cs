/*
 * One account found by a directory search: name, id, display name and email. Its account type
 * comes from ProxySDKv10 rather than Proxy.Common.Enums.
 */
using System;

namespace Proxy.Entity.Security
{
    public class ADSearchResult
    {
        public string AccountName { get; set; }

        public string AccountId { get; set; }

        public ProxySDKv10.ProxyAccountType AccountType { get; set; }

        public string DisplayName { get; set; }

        public string EmailAddress { get; set; }
    }
}
