/*
 * Filter, paging and sorting values for a host search, plus a local time offset and a date-time
 * format carried with the search.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class UserHostSearchCriteria
    {
        public UserCategoryEnum UserCategory { get; set; }

        public bool DisplayAllActiveRecording { get; set; }

        /// <summary>
        /// The nullable fields stay null until set, so a filter or paging value that is left out
        /// differs from 0 or an empty Guid.
        /// </summary>
        public int? IdentityId { get; set; }

        public string WorkstationId { get; set; }

        public Guid? GroupId { get; set; }

        public int? TokenId { get; set; }

        public string MachineName { get; set; }

        public string HostVersion { get; set; }

        public string IpAddress { get; set; }

        public int? PageNumber { get; set; }

        public int? RowsPerPage { get; set; }

        public string SortExpression { get; set; }

        public string StationName { get; set; }

        public string FilterStatus { get; set; }

        public DateTime? ConnectStartTime { get; set; }

        public DateTime? ConnectEndTime { get; set; }

        public string LoggedInUser { get; set; }

        public bool EncodeStationName { get; set; }

        /// <summary>
        /// Not nullable: an offset that is never set is TimeSpan.Zero.
        /// </summary>
        public TimeSpan LocalTimeOffset { get; set; }

        public string DateTimeFormat { get; set; }
    }
}
