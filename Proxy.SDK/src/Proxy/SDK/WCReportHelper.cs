/*
 * Runs the external system-info collector in a background task, lists the files it leaves in the
 * shared reports folder, and reports progress through ReportChangedEvent. BeginSysInfoReport finds
 * the collector with LocateSharedProxyFile, passes it the folder from GetReportsFolder, and calls
 * ReportStatus at each stage. GetReports reads the same folder back, so both sides depend on one
 * path. Status values are HRESULT-style ints, where zero is success and negative values are
 * failures.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Win32;

namespace Proxy.SDK
{
    // A helper class for streamlining WebConsole reports controls.
    public class WCReportHelper : HelperBase
    {
        /// <summary>
        /// The Report carries only the HRESULT in Status, and Flags holds the WCReportProperty bits
        /// that changed.
        /// </summary>
        public class ReportChangedEventArgs : EventArgs
        {
            public ReportChangedEventArgs(WCReport report, int flags)
            {
                Report = report;
                Flags = flags;
            }
            public WCReport Report { get; }
            public int Flags { get; }
        };

        public delegate void ReportChangedHandler(object sender, ReportChangedEventArgs e);
        public event ReportChangedHandler ReportChangedEvent;

        private static string FILESYSTEM_PROXY_COMMON_FILES_SUBDIRECTORY_PATH = "Northwind Labs\\SDKv10";
        private static string IDS_PRODUCT_INFO = "PROXY Pro Web Console";

        private static int ERROR_FILE_NOT_FOUND = 2;

        /// <summary>
        /// This has the same value as S_OK, so listeners can tell "started" from "finished" only by
        /// the flags. The start event sends the status bit alone, and completion adds the
        /// available-reports bit.
        /// </summary>
        private static int S_GATEWAY_REPORTSTARTED = 0;
        private static int S_OK = 0;
        private static int E_FAIL = unchecked((int)0x80004005);

        public WCReportHelper()
        {
        }

        /// <summary>
        /// Returns at once, because the lookup, launch and wait all run inside a task. Handlers may
        /// therefore run on another thread, and the caller learns the outcome only through events.
        /// </summary>
        public void BeginSysInfoReport()
        {
            // Invoke the external program to export the system info.

            Task<int> t = Task.Factory.StartNew(() =>
            {
                // Find the installed PRXSINFO.EXE in the same folder as the assembly being executed.

                String commandLine = LocateSharedProxyFile("PRXSINFO.EXE");
                // An empty string is LocateSharedProxyFile's "not found" result, and listeners
                // receive 0x80070002, built from ERROR_FILE_NOT_FOUND = 2.
                if (commandLine.Length == 0)
                {

                    // EXE not found
                    ReportStatus(HRESULT_FROM_WIN32(ERROR_FILE_NOT_FOUND), WCReportProperty.wcreportpropStatus);
                    return ERROR_FILE_NOT_FOUND;
                }

                // Find the target folder to export to.

                string folderPath = GetReportsFolder();

                // Invoke PRXSINFO with the report location and options needed by the TechManager.

                string arguments = " /silent /dir \"";
                arguments += folderPath;
                arguments += "\"";

                Process collectReportProcess = new Process();
                collectReportProcess.StartInfo.FileName = commandLine;
                collectReportProcess.StartInfo.Arguments = arguments;

                try
                {
                    // If Start returns false, no process was started and E_FAIL is reported.
                    // Exceptions thrown by Start are reported with their own HResult instead.
                    if (!(collectReportProcess.Start()))
                    {
                        //Error starting.

                        ReportStatus(E_FAIL, WCReportProperty.wcreportpropStatus);
                        return E_FAIL;
                    }
                }
                catch (Exception e)
                {
                    // Could not start

                    ReportStatus(e.HResult, WCReportProperty.wcreportpropStatus);
                    return e.HResult;
                }

                // Sent only after a successful launch. The task then blocks until the collector
                // exits before announcing that the report list changed.
                ReportStatus(S_GATEWAY_REPORTSTARTED, WCReportProperty.wcreportpropStatus);

                collectReportProcess.WaitForExit();

                ReportStatus(S_OK, WCReportProperty.wcreportpropStatus | WCReportProperty.wcreportpropAvailableReports);
                return 0;
            }
            );
        }

        /// <summary>
        /// Every file in the folder becomes a system-info entry, whatever its name, with its last
        /// write time and size, an empty workstation ID and status S_OK. Directory.GetFiles throws
        /// when the folder is missing or the path is empty.
        /// </summary>
        public WCReport[] GetReports()
        {
            string folderPath = GetReportsFolder();
            string[] filenames = Directory.GetFiles(folderPath);

            WCReport[] reports = new WCReport[filenames.Length];

            int i = 0;
            foreach (string filename in filenames)
            {
                FileInfo sysinforeport = new FileInfo(filename);

                reports[i++] = new WCReport(WCReportType.wcreportSysInfo,
                    filename,
                    sysinforeport.LastWriteTime,
                    sysinforeport.Length,
                    "",
                    S_OK);
            }

            return reports;
        }

        /// <summary>
        /// Wraps hr in a placeholder report with an empty filename, a default date and zero size,
        /// so only Status is meaningful. With no subscribers, nothing happens.
        /// </summary>
        private void ReportStatus(int hr, WCReportProperty eFlags)
        {
            var report = new WCReport(WCReportType.wcreportSysInfo,
                    "",
                    new DateTime(),
                    0,
                    "",
                    hr);

            if (ReportChangedEvent != null)
            {
                ReportChangedEvent(this, new ReportChangedEventArgs(report, (int)eFlags));
            }
        }

        /// <summary>
        /// Zero and negative values pass through unchanged because they are already HRESULTs. A
        /// positive Win32 code keeps its low 16 bits under 0x80070000, so 2 becomes 0x80070002.
        /// </summary>
        private int HRESULT_FROM_WIN32(int error)
        {
            if (error <= 0)
            {
                return (error);
            }

            return (int)((uint)0x80070000 | ((uint)error & 65535));
        }

        /*
         Find the specific installed Proxy file in either the same folder as the code executed or a different one.
         The returned path is the complete path and filename.
        */

        private string LocateSharedProxyFile(string szFilename)
        {

            // Searches the assembly's own folder first, then Common Files plus the SDK
            // subdirectory read from the registry. The first existing file wins.
            string codebaseFolder = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            if (codebaseFolder != null && codebaseFolder.Length > 0)
            {
                string sharedLocation = Path.Combine(codebaseFolder, szFilename);
                if (File.Exists(sharedLocation))
                {
                    return sharedLocation;
                }
            }

            // Check in the shared 'common file' folder.

            RegistryKey registryRoot = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion");
            if (registryRoot != null)
            {
                string commonFilesFolder = registryRoot.GetValue("CommonFilesDir")?.ToString();
                if (commonFilesFolder != null && commonFilesFolder.Length > 0)
                {
                    string sharedLocation = Path.Combine(commonFilesFolder, FILESYSTEM_PROXY_COMMON_FILES_SUBDIRECTORY_PATH, szFilename);
                    if (File.Exists(sharedLocation))
                    {
                        return sharedLocation;
                    }
                }
            }

            return "";
        }

        private string GetReportsFolder()
        {

            // Reports live under the machine-wide application data folder, in PROXY Pro Web
            // Console\Reports. If that folder is unavailable, callers get "" as the path.
            string folderPath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            if (folderPath != null && folderPath.Length > 0)
            {
                folderPath = Path.Combine(folderPath, IDS_PRODUCT_INFO, "Reports");
                return folderPath;
            }
            return "";
        }
    };
}
