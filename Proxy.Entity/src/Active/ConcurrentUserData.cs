/*
 * Plain data holder for one concurrent user entry on a gateway: the authenticated user, address,
 * start time, the counts and category attached to it. Every property is set freely, with no
 * checks.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Active
{
    public class ConcurrentUserData
    {
        public string AuthenticatedUser { get; set; }

        public Guid ConcurrentId { get; set; }

        public int GatewayDataServices { get; set; }

        public Guid GatewayId { get; set; }

        public bool HasInputControl { get; set; }

        public string IpAddress { get; set; }

        public int LicenseCount { get; set; }

        public int MasterConnectionServices { get; set; }

        public DateTime StartTime { get; set; }

        public int TokenId { get; set; }

        public UserCategoryEnum UserCategory { get; set; }

        /// <summary>
        /// This is nullable, so an entry may have no workstation, unlike the non-nullable Guid
        /// fields above.
        /// </summary>
        public Guid? WorkstationId { get; set; }
    }
}
