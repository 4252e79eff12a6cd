/*
 * Flat record of a control connection to a host: address, flags, status, protocol, port and start
 * time. It also carries a DateTimeFormat string next to StartTime, which nothing here applies.
 */
using System;

namespace Proxy.Entity.Active
{
    public class HostControlConnection
    {
        public string HostName { get; set; }

        public string IpAddress { get; set; }

        public Guid WorkstationId { get; set; }

        public bool IsConnected { get; set; }

        public bool IsControlConnection { get; set; }

        public bool IsInbound { get; set; }

        public bool IsEncrypted { get; set; }

        /// <summary>
        /// This is a long here, but an int in HostConnectionData.HostStatus, so copying between the
        /// two needs a conversion.
        /// </summary>
        public long HostStatus { get; set; }

        public Guid Id { get; set; }

        public string Protocol { get; set; }

        public int Port { get; set; }

        public bool Transience { get; set; }

        public string DateTimeFormat { get; set; }

        public DateTime StartTime { get; set; }
    }
}
