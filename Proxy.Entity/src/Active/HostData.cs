/*
 * Mutable record of an active host entry: id, gateway, host key and station name, address and
 * port, protocol, encryption details and start time. It also holds a byte EnumService and an
 * InputControlId.
 */
using System;

namespace Proxy.Entity.Active
{
    public class HostData
    {
        public Guid Id { get; set; }

        public string EncryptionDescription { get; set; }

        public byte EnumService { get; set; }

        public Guid GatewayId { get; set; }

        public string HostKey { get; set; }

        public Guid InputControlId { get; set; }

        public string IpAddress { get; set; }

        public string IpAddressSortable { get; set; }

        public bool IsEncrypted { get; set; }

        /// <summary>
        /// This is nullable, so a host may have no port recorded.
        /// </summary>
        public int? Port { get; set; }

        public string Protocol { get; set; }

        public DateTime StartTime { get; set; }

        public string StationName { get; set; }
    }
}
