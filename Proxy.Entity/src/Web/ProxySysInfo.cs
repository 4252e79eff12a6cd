using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    /// <summary>
    /// A system-information report; two with the same file name are the same report.
    /// </summary>
    public class ProxySysInfo
    {
        public override bool Equals(object obj)
        {
            return obj is ProxySysInfo other && other.FileName == FileName;
        }

        public override int GetHashCode()
        {
            return (FileName ?? string.Empty).GetHashCode();
        }

        public string FileName { get; set; }

        public HostReportType ReportType { get; set; }

        public long SizeBytes { get; set; }

        public DateTime Generated { get; set; }

        public int Status { get; set; }

        public string DateTimeFormat { get; set; }
    }
}
