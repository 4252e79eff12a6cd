/*
 * Filter, paging and sorting values for a session search, with a local time offset and a date-time
 * format.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class UserSessionSearchCriteria
    {
        public UserCategoryEnum UserCategory { get; set; }

        public int? PageNumber { get; set; }

        public int? RowsPerPage { get; set; }

        public string SortExpression { get; set; }

        public string StationName { get; set; }

        public string MachineName { get; set; }

        /// <summary>
        /// StartTime and EndTime, and likewise StartRecSpan and EndRecSpan, are separate nullable
        /// bounds; nothing here checks that the start comes before the end.
        /// </summary>
        public DateTime? StartTime { get; set; }

        public DateTime? EndTime { get; set; }

        public int? StartRecSpan { get; set; }

        public int? EndRecSpan { get; set; }

        public string StartedBy { get; set; }

        public string StartedByAuthority { get; set; }

        public string WorkstationUser { get; set; }

        public string WorkstationId { get; set; }

        public TimeSpan LocalTimeOffset { get; set; }

        public string DateTimeFormat { get; set; }
    }
}
