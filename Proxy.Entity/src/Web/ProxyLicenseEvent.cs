/*
 * One license-exceeded record; LicenseExceedTime gains the constructor's offset on every set, just
 * as the other event classes shift their times.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class ProxyLicenseEvent
    {
        /// <summary>
        /// Fixed at construction, so all assignments to LicenseExceedTime on one instance use the
        /// same shift.
        /// </summary>
        private readonly TimeSpan localTimeOffset;

        /// <summary>
        /// The times assigned later are stored times; they are kept shifted by the caller's offset, and the
        /// format goes with them.
        /// </summary>
        public ProxyLicenseEvent(TimeSpan localTimeOffset, string dateTimeFormat)
        {
            this.localTimeOffset = localTimeOffset;
            DateTimeFormat = dateTimeFormat;
        }

        public string DateTimeFormat { get; private set; }

        public long LicenseEventId { get; set; }

        public string ClientWksId { get; set; }

        public string ClientAppId { get; set; }

        public string ClientUser { get; set; }

        public UserCategoryEnum UserCategory { get; set; }

        public string ClientAddress { get; set; }

        public string ClientUserAuthority { get; set; }

        private DateTime licenseExceedTime;

        public DateTime LicenseExceedTime
        {
            get { return licenseExceedTime; }
            // With an offset of +1 hour, setting 08:30 stores 09:30, and setting the read value
            // back yields 10:30; unassigned, the field holds default(DateTime), unshifted.
            set { licenseExceedTime = value.Add(localTimeOffset); }
        }

        /// <summary>
        /// EventId is an int and LicenseEventId a long; they are separate fields that this class
        /// never relates.
        /// </summary>
        public int EventId { get; set; }

        public int MaxLicenseCount { get; set; }

        /// <summary>
        /// Stored beside UserCategory and not derived from it.
        /// </summary>
        public string UserCategoryName { get; set; }

        public string StationName { get; set; }

        public string WorkstationId { get; set; }

        public int TotalCount { get; set; }
    }
}
