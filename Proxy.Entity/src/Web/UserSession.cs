/*
 * One recorded session's details: who started it, on which station and workstation, when it
 * started, how long it ran, how large it is and where its file is.
 */
using System;

namespace Proxy.Entity.Web
{
    public class UserSession
    {
        public double Duration { get; set; }

        public string ExtensionTag { get; set; }

        public string HostIpAddress { get; set; }

        public string HostKey { get; set; }

        public string RecordingFile { get; set; }

        public Guid SessionId { get; set; }

        /// <summary>
        /// SizeBytes and SizeBytesDisplay are set independently; nothing here formats one from the
        /// other.
        /// </summary>
        public long SizeBytes { get; set; }

        public string SizeBytesDisplay { get; set; }

        public string StartedBy { get; set; }

        public string StartedByAuthority { get; set; }

        public DateTime StartTime { get; set; }

        public string StationName { get; set; }

        public string GroupStationName { get; set; }

        public int Transience { get; set; }

        /// <summary>
        /// WorkstationId is a Guid here but a string in the search criteria and category data
        /// types.
        /// </summary>
        public Guid WorkstationId { get; set; }

        public string WorkstationUser { get; set; }

        public string MachineName { get; set; }

        public long FileTypeVersion { get; set; }

        public int MaxExtentsHeight { get; set; }

        public int MaxExtentsWidth { get; set; }

        public string IpAddress { get; set; }

        public int SessionMaxAccess { get; set; }

        public string DateTimeFormat { get; set; }

        public Guid? GatewayId { get; set; }
    }
}
