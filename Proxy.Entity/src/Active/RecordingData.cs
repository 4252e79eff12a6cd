/*
 * Mutable record of one recording. It holds the recording's source (client address, host key,
 * station, workstation and user), the file it uses, its status and relative stop time, and whether
 * it is tied to a session.
 */
using System;

namespace Proxy.Entity.Active
{
    public class RecordingData
    {
        public Guid Id { get; set; }

        public string ApplicationName { get; set; }

        public string ClientIpAddress { get; set; }

        public string ClientIpAddressSortable { get; set; }

        public string ExtensionTag { get; set; }

        public Guid GatewayId { get; set; }

        public string HostKey { get; set; }

        public int IdentityId { get; set; }

        public Guid ProcessId { get; set; }

        public string RecordingFile { get; set; }

        public int RecordingStatus { get; set; }

        public int RelativeStopTime { get; set; }

        /// <summary>
        /// SessionBased and SessionKey are stored independently, and nothing here requires a
        /// SessionKey when SessionBased is true.
        /// </summary>
        public bool SessionBased { get; set; }

        /// <summary>
        /// This is nullable, so a recording can exist with no session key.
        /// </summary>
        public Guid? SessionKey { get; set; }

        public string StartedBy { get; set; }

        public DateTime StartTime { get; set; }

        public Guid WorkstationId { get; set; }

        public string WorkstationUser { get; set; }

        public string StationName { get; set; }
    }
}
