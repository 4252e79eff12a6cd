/*
 * Carries a wider concurrent-user row with no logic, so every value is exactly what the caller
 * set. It repeats the ActiveConcurrentUser fields except TotalCount, and uses ClientWorkstationId
 * where that type has WorkstationId. It also adds per-application data such as HostKey, ProcessId,
 * AppGroup, ClientKey, the image strings and two service counts.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Active
{
    public class ActiveConcurrentUserDetail
    {
        public Guid ConcurrentId { get; set; }

        public Guid GatewayId { get; set; }

        public int LicenseCount { get; set; }

        public string AuthenticatedUser { get; set; }

        public int IdentityId { get; set; }

        public string IpAddress { get; set; }

        public int ConnectedHostCount { get; set; }

        public string WCGatewayConnectionImage { get; set; }

        public string MasterGWConnectionImage { get; set; }

        public string OtherGWConnectionImage { get; set; }

        public string RecordingPlaybackImage { get; set; }

        public string GatewayRCConnectionImage { get; set; }

        public string CBImage { get; set; }

        public string CHImage { get; set; }

        public string FTImage { get; set; }

        public string RCImage { get; set; }

        public string RDImage { get; set; }

        public string RPImage { get; set; }

        public string ICImage { get; set; }

        public string ServiceText { get; set; }

        public bool IGS { get; set; }

        public string StationName { get; set; }

        public bool IC { get; set; }

        public UserCategoryEnum UserCategory { get; set; }

        /// <summary>
        /// ClientWorkstationId is nullable, so a detail row need not carry a workstation id; it has
        /// the same Guid? type as WorkstationId in ActiveConcurrentUser.
        /// </summary>
        public Guid? ClientWorkstationId { get; set; }

        public DateTime StartTime { get; set; }

        public string ApplicationName { get; set; }

        public string HostKey { get; set; }

        public Guid ProcessId { get; set; }

        public string AppGroup { get; set; }

        public string ClientKey { get; set; }

        public Guid Id { get; set; }

        /// <summary>
        /// TotalDataServiceCount and TotalInputControlCount are stored counts that nothing here
        /// keeps in step with any list.
        /// </summary>
        public int TotalDataServiceCount { get; set; }

        public int TotalInputControlCount { get; set; }

        public bool IRP { get; set; }

        public string DateTimeFormat { get; set; }
    }
}
