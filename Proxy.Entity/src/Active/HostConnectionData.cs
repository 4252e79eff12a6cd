/*
 * Mutable record of one host connection: its id, gateway and workstation, address and port,
 * protocol, direction, encryption and connection flags, and start time. No property checks or
 * derives another.
 */
using System;

namespace Proxy.Entity.Active
{
    public class HostConnectionData
    {
        public Guid Id { get; set; }

        public string EncryptionDescription { get; set; }

        public Guid GatewayId { get; set; }

        public string HostName { get; set; }

        public int HostStatus { get; set; }

        public string IpAddress { get; set; }

        /// <summary>
        /// This is stored apart from IpAddress, and nothing here keeps the two in step, so whoever
        /// sets one must also set the other.
        /// </summary>
        public string IpAddressSortable { get; set; }

        public bool IsConnected { get; set; }

        public bool IsControlConnection { get; set; }

        public bool IsEncrypted { get; set; }

        public bool IsInbound { get; set; }

        /// <summary>
        /// This is nullable, so a connection may carry no port, unlike HostControlConnection, where
        /// Port is a plain int.
        /// </summary>
        public int? Port { get; set; }

        public string Protocol { get; set; }

        public DateTime StartTime { get; set; }

        public bool Transience { get; set; }

        public Guid WorkstationId { get; set; }
    }
}
