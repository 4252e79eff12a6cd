// Stand-in for the WiX Burn engine, the host program that loads a bundle's bootstrapper
// application (036) and runs the bundle's packages. It loads the bootstrapper through
// BootstrapperCore's own factory (BurnStandIn.exe.config names the assembly), keeps the bundle's
// string variables, and answers Detect, Plan and Apply on its own thread with the callbacks Burn
// makes. Of the packages (BootstrapperApplicationData.xml), two have a payload here: the farm
// database's runs ProxyDbInstallerCmd.exe (003) with the bundle's database context, and the bundle
// settings' runs ProxyBundleSettings.exe (033), which stores that context in the registry or removes
// it. The bundle settings are detected present while their registry values are there; nothing else
// is ever installed on this machine, so every other package is detected absent and runs nothing.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using ProxyHelperManaged;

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
        private readonly Dictionary<string, PackageState> detected = new Dictionary<string, PackageState>();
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
            if (Command.LayoutDirectory != null)
            {
                variables["WixBundleLayoutDirectory"] = Command.LayoutDirectory;
            }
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
                    detected[package] = DetectState(package);
                    application.OnDetectPackageComplete(package, 0, detected[package]);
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
                    // A layout only lays the packages down, as Burn's default request for it does.
                    RequestState state = Action == LaunchAction.Uninstall ? RequestState.Absent
                        : Action == LaunchAction.Layout ? RequestState.Cache : RequestState.Present;
                    application.OnPlanPackageBegin(package, ref state);
                    requested[package] = state;
                    application.OnPlanPackageComplete(package, 0, detected[package], state, ExecuteAction(package), ActionState.None);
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
        /// The bundle settings are present while 033's values are where 028's LoadPersistentData
        /// reads them.
        /// </summary>
        private static PackageState DetectState(string Package)
        {
            if (Package != "proxybundlesettings")
            {
                return PackageState.Absent;
            }
            Dictionary<string, string> settings;
            new InstallUtil().LoadPersistentData(CommonHelper.REGKEY_SOFTWARE_PROXYV10_HKLM + "\\" + CommonHelper.PROXYV10_BUNDLE_REG_PATH, out settings);
            return settings.Count > 0 ? PackageState.Present : PackageState.Absent;
        }

        /// <summary>
        /// An absent package requested present is installed, and a present one requested absent
        /// is removed; any other needs nothing.
        /// </summary>
        private ActionState ExecuteAction(string Package)
        {
            RequestState state;
            if (!requested.TryGetValue(Package, out state))
            {
                return ActionState.None;
            }
            if (state == RequestState.Present && detected[Package] == PackageState.Absent)
            {
                return ActionState.Install;
            }
            return state == RequestState.Absent && detected[Package] == PackageState.Present ? ActionState.Uninstall : ActionState.None;
        }

        /// <summary>
        /// Runs a package's payload; its exit code is an error code, 0 for success.
        /// </summary>
        private int Execute(string Package)
        {
            string context;
            variables.TryGetValue("PROXYDBINSTALLERCONTEXT", out context);
            string arguments;
            if (Package == "proxydbinstaller")
            {
                arguments = string.Format("\"{0}\" installorupgrade /bundlecontext \"{1}\"", Path.Combine(folder, "ProxyDbInstallerCmd.exe"), context);
            }
            else if (Package == "proxybundlesettings")
            {
                arguments = string.Format(ExecuteAction(Package) == ActionState.Uninstall ? "\"{0}\" remove" : "\"{0}\" installorupgrade \"{1}\"",
                    Path.Combine(folder, "ProxyBundleSettings.exe"), context);
            }
            else
            {
                Log(LogLevel.Standard, string.Format("Package {0}: no payload here, nothing to run", Package));
                return 0;
            }
            ProcessStartInfo start = new ProcessStartInfo("mono", arguments)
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
