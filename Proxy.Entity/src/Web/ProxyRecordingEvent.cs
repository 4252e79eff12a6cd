/*
 * A recording audit event held as plain settable fields, except that AuditTime is shifted by the
 * offset given at construction and DateTimeFormat is fixed at construction.
 */
using System;

namespace Proxy.Entity.Web
{
    public class ProxyRecordingEvent
    {
        /// <summary>
        /// Fixed for the object's life; a zero offset stores times unchanged.
        /// </summary>
        private readonly TimeSpan localTimeOffset;

        /// <summary>
        /// The times assigned later are stored times; they are kept shifted by the caller's offset, and the
        /// format goes with them.
        /// </summary>
        public ProxyRecordingEvent(TimeSpan localTimeOffset, string dateTimeFormat)
        {
            this.localTimeOffset = localTimeOffset;
            DateTimeFormat = dateTimeFormat;
        }

        public string DateTimeFormat { get; private set; }

        private DateTime auditTime;

        public DateTime AuditTime
        {
            get { return auditTime; }
            // Each assignment adds the offset to the incoming value: with an offset of +02:00,
            // assigning 10:00 stores and later returns 12:00.
            set { auditTime = value.Add(localTimeOffset); }
        }

        public string ClientAddress { get; set; }

        public string ClientUser { get; set; }

        public string ClientUserAuthority { get; set; }

        public int EventId { get; set; }

        public string FileExtension { get; set; }

        public string HostIpAddress { get; set; }

        public string MachineName { get; set; }

        public string Protocol { get; set; }

        public long RecordingDetailId { get; set; }

        public string RecordingFile { get; set; }

        public long RecordingId { get; set; }

        public string SessionId { get; set; }

        public string StationName { get; set; }

        public int TotalCount { get; set; }
    }
}
