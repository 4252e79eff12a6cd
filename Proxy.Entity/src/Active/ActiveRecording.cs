/*
 * Describes one recording row: its storage (RecordingFile, ExtensionTag), the session, host and
 * gateway it belongs to, who started it, and its timing, all as plain settable values.
 */
using System;

namespace Proxy.Entity.Active
{
    public class ActiveRecording
    {
        public string ApplicationName { get; set; }

        public string ClientIpAddress { get; set; }

        public string ExtensionTag { get; set; }

        public string HostIpAddress { get; set; }

        public string HostKey { get; set; }

        public Guid Id { get; set; }

        public Guid GatewayId { get; set; }

        public string RecordingFile { get; set; }

        /// <summary>
        /// RelativeStopTime and NewRelativeStopTime are two ints held side by side; the class
        /// neither compares them nor picks one.
        /// </summary>
        public int RelativeStopTime { get; set; }

        public int NewRelativeStopTime { get; set; }

        public Guid SessionKey { get; set; }

        public string StartedBy { get; set; }

        public int IdentityId { get; set; }

        public DateTime StartTime { get; set; }

        public string StationName { get; set; }

        public string WorkstationUser { get; set; }

        public string DateTimeFormat { get; set; }
    }
}
