/*
 * Holds one host service entry keyed by Id and HostKey. It carries the HostService kind in
 * EnumService, the endpoint (IpAddress, Port, Protocol), and a DateTime StartTime next to an
 * unapplied DateTimeFormat string.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Active
{
    public class ActiveHostService
    {
        public string EncryptionDescription { get; set; }

        public HostService EnumService { get; set; }

        public string HostKey { get; set; }

        public Guid Id { get; set; }

        public Guid InputControlid { get; set; }

        public string IpAddress { get; set; }

        public bool IsEncrypted { get; set; }

        public int Port { get; set; }

        public string Protocol { get; set; }

        public DateTime StartTime { get; set; }

        public string DateTimeFormat { get; set; }

        public Guid GatewayId { get; set; }

        public string StationName { get; set; }
    }
}
