/*
 * Describes one report file with read-only properties fixed at construction. GetContents and
 * DeleteReport act directly on Filename, so an entry with an empty Filename, like the one
 * ReportStatus builds, has no file behind it.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace Proxy.SDK
{
    public class WCReport
    {
        public WCReport(WCReportType reporttype, string filename, DateTime datetime, long sizebytes, string workstationid, int status)
        {
            ReportType = reporttype;
            Filename = filename;
            DateTime = datetime;
            SizeBytes = sizebytes;
            WorkstationID = workstationid;
            Status = status;
        }

        public WCReportType ReportType { get; }
        public string Filename { get; }
        public DateTime DateTime { get; }
        public long SizeBytes { get; }
        public string WorkstationID { get; }
        public int Status { get; }

        /// <summary>
        /// Reads the whole file as text, each time it is called.
        /// </summary>
        public string GetContents() {
            return File.ReadAllText(Filename);
        }

        public void DeleteReport() {
            File.Delete(Filename);
        }
    };
}
