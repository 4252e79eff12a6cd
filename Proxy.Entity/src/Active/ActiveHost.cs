/*
 * Describes one active host row as settable properties only, and ActiveHostCollection groups these
 * rows. Host-side names and addresses (HostName, HostMachineName, HostIpAddress) sit in the same
 * flat row as master-side ones (MasterKey, MasterName, MasterUser).
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Active
{
    public class ActiveHost
    {
        public string ApplicationName { get; set; }

        public string MasterKey { get; set; }

        public string HostKey { get; set; }

        public string AuthenticatedUser { get; set; }

        public string CBImage { get; set; }

        public string CHImage { get; set; }

        public string FTImage { get; set; }

        public string RCImage { get; set; }

        public string RDImage { get; set; }

        public string RPImage { get; set; }

        public string EncryptionDescription { get; set; }

        public string ICImage { get; set; }

        public bool IC { get; set; }

        public string IpAddress { get; set; }

        public string HostName { get; set; }

        public string HostMachineName { get; set; }

        public string HostIpAddress { get; set; }

        public string StationName { get; set; }

        /// <summary>
        /// IsEncrypted and EncryptionDescription are set independently; the class never derives one
        /// from the other.
        /// </summary>
        public bool IsEncrypted { get; set; }

        public string MasterName { get; set; }

        public string MasterUser { get; set; }

        public string Protocol { get; set; }

        /// <summary>
        /// StartTime is a string here, so no date handling happens in this class, and TotalCount is
        /// a plain int repeated on every row.
        /// </summary>
        public string StartTime { get; set; }

        public int TotalCount { get; set; }

        public UserCategoryEnum UserCategory { get; set; }

        public Guid Id { get; set; }

        public Guid GatewayId { get; set; }
    }
}
