// Stand-in for the WiX Burn engine, the host program that loads a bundle's bootstrapper
// application (036) and runs the bundle's packages. It loads the bootstrapper through
// BootstrapperCore's own factory (BurnStandIn.exe.config names the assembly), keeps the bundle's
// string variables, and answers Detect, Plan and Apply on its own thread with the callbacks Burn
// makes. Nothing is ever installed on this machine, so every package is detected absent. Of the
// packages (BootstrapperApplicationData.xml), only the farm database one has a payload here: it
// runs ProxyDbInstallerCmd.exe (003) with the bundle's database context; the others run nothing.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BurnStandIn
{
    public class BurnEngine : IBootstrapperEngine
    {
        const int E_NOTFOUND = unchecked((int)0x80070490);
        const int E_MOREDATA = unchecked((int)0x800700EA);
        const int E_INSTALLUSEREXIT = unchecked((int)0x80070642);
        /// <summary>
        /// The bundle's version, its packages' (BootstrapperApplicationData.xml).
        /// </summary>
        const string BundleVersion = "10.3.0.0";

        private readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        private readonly Dictionary<string, string> variables = new Dictionary<string, string>();
        private readonly List<string> packages;
        private readonly Dictionary<string, RequestState> requested = new Dictionary<string, RequestState>();
        private readonly string folder;
        private IBootstrapperApplication application;
        private int exitCode;

        public BurnEngine(string Folder)
        {
            folder = Folder;
            packages = XDocument.Load(Path.Combine(Folder, "BootstrapperApplicationData.xml")).Root.Elements()
                .Where(e => e.Name.LocalName == "WixPackageProperties").Select(e => (string)e.Attribute("Package")).ToList();
            string bundle = Path.Combine(Folder, "BurnStandIn.exe");
            variables["WixBundleVersion"] = BundleVersion;
            variables["WixBundleOriginalSource"] = bundle;
            variables["WixBundleOriginalSourceFolder"] = Folder + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Loads the bootstrapper application, starts it and runs the engine's work until it
        /// quits; the code it quits with is returned.
        /// </summary>
        public int Run(Command Command)
        {
            application = new BootstrapperApplicationFactory().Create(this, ref Command);
            application.OnStartup();
            foreach (Action action in work.GetConsumingEnumerable())
            {
                action();
            }
            application.OnShutdown();
            return exitCode;
        }

        public void Log(LogLevel Level, string Message)
        {
            Console.WriteLine("[{0}] {1}", Level, Message);
        }

        public int GetVariableString(string Name, IntPtr Value, ref int Chars)
        {
            string value;
            if (!variables.TryGetValue(Name, out value))
            {
                return E_NOTFOUND;
            }
            if (Value == IntPtr.Zero || Chars <= value.Length)
            {
                Chars = value.Length + 1;
                return E_MOREDATA;
            }
            char[] text = (value + "\0").ToCharArray();
            Marshal.Copy(text, 0, Value, text.Length);
            Chars = value.Length;
            return 0;
        }

        /// <summary>
        /// A null value removes the variable.
        /// </summary>
        public void SetVariableString(string Name, IntPtr Value)
        {
            if (Value == IntPtr.Zero)
            {
                variables.Remove(Name);
            }
            else
            {
                variables[Name] = Marshal.PtrToStringUni(Value);
            }
        }

        public void Detect(IntPtr Window)
        {
            work.Add(() =>
            {
                application.OnDetectBegin(false, packages.Count);
                foreach (string package in packages)
                {
                    application.OnDetectPackageBegin(package);
                    application.OnDetectPackageComplete(package, 0, PackageState.Absent);
                }
                application.OnDetectComplete(0);
            });
        }

        public void Plan(LaunchAction Action)
        {
            work.Add(() =>
            {
                application.OnPlanBegin(packages.Count);
                foreach (string package in packages)
                {
                    RequestState state = Action == LaunchAction.Uninstall ? RequestState.Absent : RequestState.Present;
                    application.OnPlanPackageBegin(package, ref state);
                    requested[package] = state;
                    application.OnPlanPackageComplete(package, 0, PackageState.Absent, state, ExecuteAction(package), ActionState.None);
                }
                application.OnPlanComplete(0);
            });
        }

        public void Apply(IntPtr Window)
        {
            work.Add(() =>
            {
                application.OnApplyBegin();
                List<string> toRun = packages.Where(p => ExecuteAction(p) != ActionState.None).ToList();
                int status = 0;
                application.OnExecuteBegin(toRun.Count);
                for (int i = 0; i < toRun.Count && status == 0; i++)
                {
                    application.OnExecutePackageBegin(toRun[i], true);
                    if (application.OnExecuteProgress(toRun[i], 0, 100 * i / toRun.Count) == Result.Cancel)
                    {
                        status = E_INSTALLUSEREXIT;
                        break;
                    }
                    int packageStatus = Execute(toRun[i]);
                    application.OnExecuteProgress(toRun[i], 100, 100 * (i + 1) / toRun.Count);
                    application.OnExecutePackageComplete(toRun[i], packageStatus, ApplyRestart.None, 0);
                    status = packageStatus;
                }
                application.OnExecuteComplete(status);
                application.OnApplyComplete(status, ApplyRestart.None);
            });
        }

        public void Quit(int ExitCode)
        {
            exitCode = ExitCode;
            work.CompleteAdding();
        }

        public void SetLocalSource(string PackageOrContainerId, string PayloadId, string Path)
        {
            Log(LogLevel.Standard, string.Format("Local source of {0}: {1}", PackageOrContainerId, Path));
        }

        /// <summary>
        /// Nothing is installed, so a package requested present is installed, and one requested
        /// absent needs nothing.
        /// </summary>
        private ActionState ExecuteAction(string Package)
        {
            RequestState state;
            return requested.TryGetValue(Package, out state) && state == RequestState.Present ? ActionState.Install : ActionState.None;
        }

        /// <summary>
        /// Runs a package's payload; its exit code is an error code, 0 for success.
        /// </summary>
        private int Execute(string Package)
        {
            if (Package != "proxydbinstaller")
            {
                Log(LogLevel.Standard, string.Format("Package {0}: no payload here, nothing to run", Package));
                return 0;
            }
            string context;
            variables.TryGetValue("PROXYDBINSTALLERCONTEXT", out context);
            ProcessStartInfo start = new ProcessStartInfo("mono", string.Format("\"{0}\" installorupgrade /bundlecontext \"{1}\"",
                Path.Combine(folder, "ProxyDbInstallerCmd.exe"), context))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (Process process = Process.Start(start))
            {
                Log(LogLevel.Standard, process.StandardOutput.ReadToEnd());
                process.WaitForExit();
                Log(LogLevel.Standard, string.Format("Package {0} ended with {1}", Package, process.ExitCode));
                return process.ExitCode;
            }
        }

        public void GetPackageCount(out int Count) { Count = packages.Count; }
        public int GetVariableNumeric(string Name, out long Value) { Value = 0; return E_NOTFOUND; }
        public int GetVariableVersion(string Name, out long Value) { Value = 0; return E_NOTFOUND; }
        public int FormatString(string Format, System.Text.StringBuilder Result, ref int Chars) { throw new NotSupportedException(); }
        public int EscapeString(string Text, System.Text.StringBuilder Result, ref int Chars) { throw new NotSupportedException(); }
        public void EvaluateCondition(string Condition, out bool Value) { throw new NotSupportedException(); }
        public void SendEmbeddedError(int ErrorCode, string Message, int UIHint, out int Result) { throw new NotSupportedException(); }
        public void SendEmbeddedProgress(int Progress, int OverallProgress, out int Result) { throw new NotSupportedException(); }
        public void SetUpdate(string LocalSource, string DownloadSource, long Size, UpdateHashType HashType, byte[] Hash, int HashSize) { throw new NotSupportedException(); }
        public void SetDownloadSource(string PackageOrContainerId, string PayloadId, string Url, string User, string Password) { throw new NotSupportedException(); }
        public void SetVariableNumeric(string Name, long Value) { throw new NotSupportedException(); }
        public void SetVariableVersion(string Name, long Value) { throw new NotSupportedException(); }
        public void CloseSplashScreen() { }
        public int Elevate(IntPtr Window) { return 0; }
        public void LaunchApprovedExe(IntPtr Window, string ApprovedExeForElevationId, string Arguments, int WaitForInputIdleTimeout) { throw new NotSupportedException(); }
    }
}
