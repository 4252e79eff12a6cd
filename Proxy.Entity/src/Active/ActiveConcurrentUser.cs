/*
 * Holds one concurrent-user row as settable properties with no behaviour, and
 * ActiveConcurrentUserCollection lists these rows.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Active
{
    public class ActiveConcurrentUser
    {
        /// <summary>
        /// TotalCount is an int carried on each row; nothing in this class computes it or checks it
        /// against LicenseCount.
        /// </summary>
        public int TotalCount { get; set; }

        public Guid ConcurrentId { get; set; }

        public Guid GatewayId { get; set; }

        public int LicenseCount { get; set; }

        public string AuthenticatedUser { get; set; }

        public int IdentityId { get; set; }

        public string IpAddress { get; set; }

        public int ConnectedHostCount { get; set; }

        public string OtherGWConnectionImage { get; set; }

        public string RecordingPlaybackImage { get; set; }

        public string MasterGWConnectionImage { get; set; }

        public string WCGatewayConnectionImage { get; set; }

        public string GatewayRCConnectionImage { get; set; }

        public UserCategoryEnum UserCategory { get; set; }

        public Guid? WorkstationId { get; set; }

        public DateTime StartTime { get; set; }

        /// <summary>
        /// StartTime is a DateTime and DateTimeFormat is a separate string that the class never
        /// applies, so any formatting with it happens in the caller.
        /// </summary>
        public string DateTimeFormat { get; set; }
    }
}
