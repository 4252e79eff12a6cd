/*
 * Mutable record of one active master entry. It combines the authenticated user and auth package,
 * machine and host identity, address, port, protocol, encryption details and several distinct
 * identifiers. The class only stores these values, so keeping them consistent is up to whoever
 * fills it.
 */
using System;

namespace Proxy.Entity.Active
{
    public class MasterData
    {
        /// <summary>
        /// Id, MasterId (long), IdentityId (int), ProcessId and the string keys are all separate
        /// fields, and none is derived from another here.
        /// </summary>
        public Guid Id { get; set; }

        public string ApplicationName { get; set; }

        public string AuthenticatedUser { get; set; }

        public string AuthPackageName { get; set; }

        public string EncryptionDescription { get; set; }

        public byte EnumService { get; set; }

        public Guid GatewayId { get; set; }

        public bool HasInputControl { get; set; }

        public string HostKey { get; set; }

        public int IdentityId { get; set; }

        public string IpAddress { get; set; }

        public string IpAddressSortable { get; set; }

        public bool IsEncrypted { get; set; }

        public string MachineName { get; set; }

        public long MasterId { get; set; }

        public string MasterKey { get; set; }

        public string MasterUser { get; set; }

        public Guid ProcessId { get; set; }

        public int? Port { get; set; }

        public string Protocol { get; set; }

        public string SessionKey { get; set; }

        public DateTime StartTime { get; set; }

        /// <summary>
        /// This is a plain int here, while ConcurrentUserData types UserCategory as
        /// UserCategoryEnum, so mapping between them needs a cast.
        /// </summary>
        public int UserCategory { get; set; }

        public string StationName { get; set; }
    }
}
