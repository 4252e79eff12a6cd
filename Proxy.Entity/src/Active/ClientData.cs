/*
 * Flat client connection record with no behaviour. Unlike ActiveClient, it keeps StartTime as a
 * DateTime, UserCategory as a raw int rather than UserCategoryEnum, and GatewayId as a
 * non-nullable Guid.
 */
using System;

namespace Proxy.Entity.Active
{
    public class ClientData
    {
        public Guid Id { get; set; }

        public string ApplicationName { get; set; }

        public string AuthenticatedUser { get; set; }

        public string AuthenticationMethod { get; set; }

        public string ClientKey { get; set; }

        public string ClientUser { get; set; }

        public string EncryptionDescription { get; set; }

        public Guid GatewayId { get; set; }

        public int IdentityId { get; set; }

        public string IpAddress { get; set; }

        /// <summary>
        /// IpAddressSortable is a separate string next to IpAddress that this class never derives,
        /// so the two agree only if the caller sets both.
        /// </summary>
        public string IpAddressSortable { get; set; }

        public bool IsEncrypted { get; set; }

        public string MachineName { get; set; }

        /// <summary>
        /// Port is nullable, so a record may carry no port, unlike the int Port in the service
        /// types.
        /// </summary>
        public int? Port { get; set; }

        public Guid ProcessId { get; set; }

        public string Protocol { get; set; }

        public DateTime StartTime { get; set; }

        public int UserCategory { get; set; }
    }
}
