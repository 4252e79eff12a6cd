/*
 * Writes or removes a set of key/value settings under one machine-wide registry path, driven from
 * the command line. Main starts the file logger, prints a banner, parses the arguments into a mode
 * and a context string, then hands both to BundleSettings.Run. In InstallOrUpgrade mode the
 * context string is decoded into a dictionary by InstallUtil and saved under a path built from two
 * CommonHelper constants. In Remove mode that same subtree is deleted. The process returns 0 when
 * Run completes and 1 when parsing or execution throws, with a short message on the console and
 * details in the log.
 */
using System;
using System.Collections.Generic;
using Proxy.Log;
using System.Reflection;

namespace ProxyBundleSettings
{
    public enum BundleSettingsMode
    {
        InstallOrUpgrade,
        Remove
    }


    /// <summary>
    /// Holds a mode and context fixed at construction, so each instance performs a single action
    /// each time Run is called.
    /// </summary>
    public class BundleSettings
    {
        string bundleContext;
        BundleSettingsMode mode;

        public BundleSettings(BundleSettingsMode Mode, string BundleContext)
        {
            mode = Mode;
            bundleContext = BundleContext;
        }

        public void Run()
        {
            // Only InstallOrUpgrade uses bundleContext; Remove ignores it, and the parser leaves
            // it empty in that mode.
            if (mode == BundleSettingsMode.InstallOrUpgrade)
            {

                ProxyHelperManaged.InstallUtil iu = new ProxyHelperManaged.InstallUtil();
                LogManager.SymeVio.WriteInfo("BundleSettings::Run::InstallorUpgrade got InstallUtil object");

                // The decoded pair count is logged before writing, so the log shows how much the
                // context yielded even if the save then fails.
                Dictionary<string,string> bundleProperties = iu.DecodeBundleContext(bundleContext);
                LogManager.SymeVio.WriteInfo("BundleSettings::Run::InstallorUpgrade bundleProperties has {0} pairs", bundleProperties.Count);

                WriteBundleInfo(bundleProperties);
                LogManager.SymeVio.WriteInfo("BundleSettings::Run::InstallorUpgrade WriteBundleInfo complete");
            }
            else if (mode == BundleSettingsMode.Remove)
            {
                LogManager.SymeVio.WriteInfo("BundleSettings::Run::Remove calling DeleteBundleInfo");
                DeleteBundleInfo();
            }
        }

        /// <summary>
        /// A null dictionary returns without writing anything. The key path is built the same way
        /// as in DeleteBundleInfo, so both must change together or Remove would miss what was
        /// written.
        /// </summary>
        void WriteBundleInfo(Dictionary<string, string> BundleProperties)
        {
            ProxyHelperManaged.InstallUtil iu = new ProxyHelperManaged.InstallUtil();

            if (BundleProperties == null)
            {
                return;
            }

            iu.SavePersistentData(ProxyHelperManaged.CommonHelper.REGKEY_SOFTWARE_PROXYV10_HKLM+
                "\\"+ProxyHelperManaged.CommonHelper.PROXYV10_BUNDLE_REG_PATH, BundleProperties);
        }

        /// <summary>
        /// The parameterless DeleteSubKeyTree overload throws when the key is absent. That
        /// exception, like any other here, is caught and printed as a warning only, so a Remove on
        /// a machine with no saved settings still ends with exit code 0.
        /// </summary>
        void DeleteBundleInfo()
        {
            try
            {
                Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(
                    ProxyHelperManaged.CommonHelper.REGKEY_SOFTWARE_PROXYV10_HKLM + "\\" +
                    ProxyHelperManaged.CommonHelper.PROXYV10_BUNDLE_REG_PATH);

            }
            catch (Exception e)
            {
                Console.WriteLine();
                Console.WriteLine("Warning - exception during delete: {0}", e.Message);
                // not fatal
            }
        }
    }


    class Program
    {
        /// <summary>
        /// rc starts at 1 and becomes 0 only after Run returns without throwing.
        /// </summary>
        static int Main(string[] args)
        {

            LogManager.InitializeFileLogger("ProxyBundleSettings");

            Logo();

            int rc = 1;
            BundleSettingsMode mode = BundleSettingsMode.InstallOrUpgrade;
            String bundleContext = "";

            try
            {
                ParseCommandLine(args, out mode, out bundleContext);
            }
            catch (System.ArgumentException ae)
            {
                // Only argument errors print the usage text; other parse failures point the user
                // to the log instead.
                Console.WriteLine("");
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine("Error in command line: ");
                Console.WriteLine("");
                Console.WriteLine("\t{0}", ae.Message);
                Console.ResetColor();
                LogManager.SymeVio.WriteError("ProxyBundleSettings fatal error: ArgumentException");
                LogManager.SymeVio.WriteException(ae);
                Console.WriteLine("");
                Usage();
                return (1);
            }
            catch (Exception e)
            {
                Console.WriteLine("");
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine("Error in command line:");
                Console.WriteLine("");
                Console.WriteLine("\t{0}", e.Message);
                Console.WriteLine("");
                Console.WriteLine("Check log file for details.");
                Console.ResetColor();
                Console.WriteLine("");
                LogManager.SymeVio.WriteError("ProxyBundleSettings fatal error: Exception");
                LogManager.SymeVio.WriteException(e);
                Console.WriteLine("");
                return 1;
            }

            try
            {

                // Written without a newline, so the progress text and any error block that follows
                // share the console flow.
                Console.Write("Performing {0}", mode);
                BundleSettings bs = new BundleSettings(mode, bundleContext);
                bs.Run();
                rc = 0;
            }
            catch (Exception e)
            {
                Console.WriteLine("");
                Console.WriteLine("");
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine("Error during execution: ");
                Console.WriteLine("");
                Console.WriteLine("\t{0}", e.Message);

                // Walks the inner exception chain so causes wrapped by the decode, registry or
                // save calls also reach the console, one message per level.
                Exception ie = e.InnerException;
                while (ie != null)
                {
                    Console.WriteLine();
                    Console.WriteLine("{0}",ie.Message);
                    ie = ie.InnerException;
                }

                Console.WriteLine("");
                Console.WriteLine("Check the log file for further details.");
                Console.ResetColor();
                Console.WriteLine("");
                LogManager.SymeVio.WriteException(e);
                Console.WriteLine("");
                rc = 1;
            }

            return rc;
        }

        /// <summary>
        /// The first argument picks the mode and must match "installorupgrade" or "remove" exactly,
        /// case included. For example, "remove" gives Remove with an empty context,
        /// "installorupgrade abc" gives context "abc", and "installorupgrade" alone throws "Missing
        /// bundlecontext parameter". Any arguments past those needed are ignored.
        /// </summary>
        static void ParseCommandLine(string[] Args, out BundleSettingsMode InstallMode, out String BundleContext)
        {
            // Both out values are set first so a normal return always leaves them assigned,
            // whichever branch runs.
            InstallMode = BundleSettingsMode.InstallOrUpgrade;
            BundleContext = "";
            

            if (Args.Length < 1)
            {
                throw new ArgumentException("Not enough arguments");
            }

            int i = 0;

            // parse mode
            if ( Args[i] == "installorupgrade")
            {
                InstallMode = BundleSettingsMode.InstallOrUpgrade;
            }
            else if (Args[i] == "remove")
            {
                InstallMode = BundleSettingsMode.Remove;
            }
            else
            {
                throw new ArgumentException("Unknown command '" + Args[0] + "'");
            }

            // parse context
            if (InstallMode == BundleSettingsMode.InstallOrUpgrade)
            {
                if (Args.Length >= 2)
                {
                    BundleContext = Args[i + 1];
                }
                else
                {
                    throw new ArgumentException("Missing bundlecontext parameter");
                }
            }
        }

        static void Logo()
        {
            string product = "";
            object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
            if (attributes != null && attributes.Length > 0)
            {
                product = ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
            System.Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            string Version = string.Format("{0}.{1}.{2}", version.Major, version.Minor, version.Revision);

            Console.WriteLine("{0} Version: {1}", product, Version);
            Console.WriteLine();
        }

        static void Usage()
        {


            Console.WriteLine("Usage:");
            Console.WriteLine("");
            // The bundlecontext argument is needed only with installorupgrade.
            Console.WriteLine("ProxyBundleSettings <installorupgrade|remove> bundlecontext");
            Console.WriteLine("");

        }
    }
}
