// Stand-in for the system information collector PRXSINFO.EXE (native, Windows only), which 047's
// WCReportHelper starts beside the SDK assembly and waits for:
//   mono PRXSINFO.EXE /silent /dir <folder>
// It makes the folder if needed and writes one plain text report into it through 009's
// PrxSysInfoNet: the IIS section, then the database section for the farm database the Web
// Console's registry values name (SQLInstance, SQLDatabase), logged in to as the account running
// it, as 051 does. It ends with 0, or 1 and the error text.
using System;
using System.IO;
using Microsoft.Win32;
using Proxy.Utility.PrxSysInfoNetLib;
using ProxyHelperManaged;

namespace PrxSysInfo
{
    public static class Program
    {
        static readonly string WebConsoleKey = CommonHelper.REGKEY_SOFTWARE_PROXYV10_HKLM + "\\" + CommonHelper.PROXYV10_WC_REG_PATH;

        static int Main(string[] Args)
        {
            try
            {
                int dir = Array.FindIndex(Args, a => a.Equals("/dir", StringComparison.OrdinalIgnoreCase));
                if (dir < 0 || dir + 1 >= Args.Length)
                {
                    throw new Exception("usage: PRXSINFO.EXE /silent /dir <folder>");
                }
                RegistryKey product = Registry.LocalMachine.OpenSubKey(WebConsoleKey);
                string server = product?.GetValue(CommonHelper.REG_NAM_SQLINSTANCE) as string;
                string database = product?.GetValue(CommonHelper.REG_NAM_SQLDATABASE) as string;
                if (string.IsNullOrEmpty(server) || string.IsNullOrEmpty(database))
                {
                    throw new Exception("The farm database is not named in the registry (SQLInstance, SQLDatabase under HKLM\\" + WebConsoleKey + ").");
                }

                Directory.CreateDirectory(Args[dir + 1]);
                var report = new ReportFile(Path.Combine(Args[dir + 1], "SysInfo-" + Environment.MachineName + "-" + DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + ".txt"));
                report.OutputMessage("System information of " + Environment.MachineName + ", " + DateTime.Now.ToString("u"));
                var sysInfo = new PrxSysInfoNet();
                sysInfo.DoIISReporting(report);
                sysInfo.DoSQLReporting(report, server, database, 0, Environment.UserName, "");
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }
        }

        /// <summary>
        /// The report as plain text: a heading, then one "label: value" line each, indented.
        /// </summary>
        class ReportFile : IPrxReportFile
        {
            readonly string path;

            public ReportFile(string Path)
            {
                path = Path;
            }

            void Write(int Indent, string Text)
            {
                File.AppendAllText(path, new string(' ', Indent) + Text + Environment.NewLine);
            }

            public void OutputMinorHeading(string Label) { Write(0, Environment.NewLine + "== " + Label + " =="); }
            public void OutputSectionHeading(string Annotation, string Label, int Indent = 0) { Write(Indent, "[" + Annotation + "] " + Label); }
            public void OutputMessage(string Label) { Write(0, Label); }
            public void OutputString(string Label, string Value, int Indent = 0) { Write(Indent, Label + ": " + Value); }
            public void OutputBoolean(string Label, bool Value, int Indent = 0) { Write(Indent, Label + ": " + Value); }
            public void OutputLong(string Label, int Value, int Indent = 0) { Write(Indent, Label + ": " + Value); }
        }
    }
}
