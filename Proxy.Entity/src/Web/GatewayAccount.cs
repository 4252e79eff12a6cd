/*
 * One account known to the gateway: its identity, type and authority, display name, email, image
 * and a HasSecurity flag.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class GatewayAccount
    {
        public int IdentityId { get; set; }

        public bool HasSecurity { get; set; }

        public string AccountName { get; set; }

        public string AccountId { get; set; }

        public ProxyAccountType AccountType { get; set; }

        public string AccountAuthority { get; set; }

        /// <summary>
        /// This is nullable, so an account can carry no login time. DateTimeFormat is a separate
        /// string stored alongside it, and nothing here applies it.
        /// </summary>
        public DateTime? LastLogin { get; set; }

        public string DisplayName { get; set; }

        public string EmailAddress { get; set; }

        public string DateTimeFormat { get; set; }

        public string AccountImage { get; set; }
    }
}
