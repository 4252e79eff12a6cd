/*
 * One event record with the same time shift as the connection record: ConnectTime, StartTime and
 * EndTime gain the offset when set, and a null EndTime stays null. Duration is stored as given and
 * is not derived from these times.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class ProxyEventData
    {
        private readonly TimeSpan localTimeOffset;

        /// <summary>
        /// The times assigned later are stored times; they are kept shifted by the caller's offset, and the
        /// format goes with them.
        /// </summary>
        public ProxyEventData(TimeSpan localTimeOffset, string dateTimeFormat)
        {
            this.localTimeOffset = localTimeOffset;
            DateTimeFormat = dateTimeFormat;
        }

        public string DateTimeFormat { get; private set; }

        public string ClientWksId { get; set; }

        public byte ConnectionStatus { get; set; }

        private DateTime connectTime;

        /// <summary>
        /// ConnectTime and StartTime are not nullable, so an unassigned one reads as
        /// default(DateTime) with no shift, since only the setter adds the offset.
        /// </summary>
        public DateTime ConnectTime
        {
            get { return connectTime; }
            set { connectTime = value.Add(localTimeOffset); }
        }

        public long Duration { get; set; }

        private DateTime? endTime;

        public DateTime? EndTime
        {
            get { return endTime; }
            // For an offset of −5 hours, setting 20:00 stores 15:00; null passes through the
            // conditional access and stays null.
            set { endTime = value?.Add(localTimeOffset); }
        }

        public Guid EventId { get; set; }

        public HostService EventType { get; set; }

        public Guid HostId { get; set; }

        public string HostIpAddress { get; set; }

        public string MachineName { get; set; }

        public string MasterUser { get; set; }

        public string Port { get; set; }

        public Guid ProcessId { get; set; }

        public string Protocol { get; set; }

        private DateTime startTime;

        public DateTime StartTime
        {
            get { return startTime; }
            set { startTime = value.Add(localTimeOffset); }
        }

        public string StationName { get; set; }

        public UserCategoryEnum UserCategory { get; set; }

        /// <summary>
        /// A count on each row, separate from the number of items in any collection that holds it.
        /// </summary>
        public int TotalCount { get; set; }

        public string ClientAddress { get; set; }

        public string ClientAppId { get; set; }

        public string ClientUser { get; set; }

        public string ClientUserAuthority { get; set; }
    }
}
