/*
 * Holds one master-side service entry as plain properties. These cover its identifiers (Id,
 * MasterId, MasterKey, ProcessId), its endpoint (IpAddress, Port, Protocol), its encryption fields
 * and its HostService kind in EnumService.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Active
{
    public class ActiveMasterService
    {
        public string AuthenticatedUser { get; set; }

        public string EncryptionDescription { get; set; }

        public bool HasInputControl { get; set; }

        public string HostKey { get; set; }

        public Guid Id { get; set; }

        public string IpAddress { get; set; }

        public bool IsEncrypted { get; set; }

        public string MachineName { get; set; }

        public string MasterUser { get; set; }

        /// <summary>
        /// MasterId is a long while Id and ProcessId are Guids, so the two kinds of identifier
        /// cannot stand in for each other.
        /// </summary>
        public long MasterId { get; set; }

        public string MasterKey { get; set; }

        public int Port { get; set; }

        public Guid ProcessId { get; set; }

        public string Protocol { get; set; }

        public DateTime StartTime { get; set; }

        public HostService EnumService { get; set; }

        public string DateTimeFormat { get; set; }
    }
}
