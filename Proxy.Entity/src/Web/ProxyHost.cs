/*
 * A flat host row for display; LastConnect, LastUpdate and StartTime arrive as strings, so no time
 * shift or parsing happens here.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class ProxyHost
    {
        public int HostCRC { get; set; }

        public string DisplayName { get; set; }

        public string DNSName { get; set; }

        /// <summary>
        /// An unsigned value; nothing in this class reads or tests it.
        /// </summary>
        public uint GpxFlags { get; set; }

        public string HostKey { get; set; }

        public string HostVersion { get; set; }

        /// <summary>
        /// Guid.Empty until assigned.
        /// </summary>
        public Guid HostId { get; set; }

        public HostType HostType { get; set; }

        public string IpAddress { get; set; }

        public bool IsKnownGateway { get; set; }

        public bool IsManaged { get; set; }

        /// <summary>
        /// Nullable, so an unknown value is null and stays distinct from zero; the descriptor and
        /// settings classes hold Transience as a plain int.
        /// </summary>
        public int? Transience { get; set; }

        public bool IsRunning { get; set; }

        public bool IsSharedSecret { get; set; }

        public string LastConnect { get; set; }

        public string LastKnownIpAddress { get; set; }

        /// <summary>
        /// A raw int; LastStatusIsControlConnection is kept separately and is not derived from it.
        /// </summary>
        public int LastStatus { get; set; }

        public string LastUpdate { get; set; }

        public string MacAddress { get; set; }

        public int HostCaps { get; set; }

        public string MachineName { get; set; }

        public string OS { get; set; }

        public string ProtocolValue { get; set; }

        public string SerialNumber { get; set; }

        public string StationName { get; set; }

        public int HostMaxAccess { get; set; }

        public int SessionMaxAccess { get; set; }

        public bool LastStatusIsControlConnection { get; set; }

        public bool InheritPermissions { get; set; }

        public bool CB { get; set; }

        public bool CH { get; set; }

        public bool FT { get; set; }

        public bool Enc { get; set; }

        public bool Rec { get; set; }

        public bool RevC { get; set; }

        public bool RC { get; set; }

        public bool RD { get; set; }

        public bool RP { get; set; }

        public string CBImage { get; set; }

        public string CHImage { get; set; }

        public string FTImage { get; set; }

        public string RCImage { get; set; }

        public string RDImage { get; set; }

        public string RPImage { get; set; }

        public string ConnImage { get; set; }

        public string ConnColor { get; set; }

        public string EncImage { get; set; }

        public string PinImage { get; set; }

        public string RevCImage { get; set; }

        public string RecImage { get; set; }

        public int ConnCount { get; set; }

        /// <summary>
        /// TotalCount sits on each row, separate from the length of the list that holds it.
        /// </summary>
        public int TotalCount { get; set; }

        public string StartTime { get; set; }
    }
}
