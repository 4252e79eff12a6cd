/*
 * Entry point that prepares process-wide services before handing control to the AppKit event loop.
 * Main initialises AppKit, sets up file logging, and hooks unhandled exceptions. It then installs
 * the global configuration, session manager, platform info, screen container factory, transports,
 * clipboard server and client application settings. All of these are in place before
 * NSApplication.Main, because the AppDelegate and session code reach them through static instances
 * once the loop starts. Logging is shut down again from the delegate's WillTerminate.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using AppKit;

using Proxy.Mono.Transport.PrxNetClient;

namespace Proxy.Mono.Mac.Master
{
    class MainClass
    {
        private const string configSharedPath = "proxymacmaster.brisarix.com";
        private const string configSharedName = "proxymacmaster.config";

        [DllImport("/System/Library/Frameworks/Cocoa.framework/Cocoa", EntryPoint = "NSApplicationLoad")]
        static extern bool NSApplicationLoad();

        static void Main(string[] args)
        {
            // we must initialize the NSApplication object for the static initializers to work

            NSApplication.Init();

            // Done first after Init so that errors raised while installing the other services are
            // written to the configured log.
            SetupDiagnosticsLogging();

            AppDomain.CurrentDomain.UnhandledException += AppDomainUnhandledException;

            Proxy.Mono.Utility.PrxConfig.Global.Handler = new Proxy.Mono.Utility.PrxConfig.PrxConfigMacOnDisk(configSharedName, configSharedPath);
            Proxy.Mono.Master.CommonMaster.RemoteControlSessionManager.Instance = new Proxy.Mono.Master.CommonMaster.RemoteControlSessionManager();
           
            Proxy.Mono.Utility.PrxPlatformInfo.Global.Handler = new Proxy.Mono.Utility.PrxPlatformInfo.PrxPlatformInfoMac();
              
            Proxy.Mono.Master.CommonMaster.RemoteControlScreenContainerFactory.Instance = new RemoteControlScreenContainerFactory_Mac();
              
            // Each transport's Initialize runs once here, before the event loop starts.
            Proxy.Mono.Transport.TransportWebSockets.TransportWebSockets.Initialize();
            Proxy.Mono.Transport.TransportSSL.TransportSSL.Initialize();
            Proxy.Mono.Transport.TransportSSL.TlsUpgradeProvider.Initialize();
            Proxy.Mono.Transport.TransportTCP.TransportTCP.Initialize();
   
            Proxy.Mono.Common.PrxClipboard.ClipboardServer.Instance.Init(new Proxy.Mono.Common.PrxClipboard.ClipboardServicesForMac());

            // provide some info to AppData via NetClient
            ClientApplication.InteroperabilityIds = new ushort[] { 99 };
            ClientApplication.CryptoV6Factory = new Proxy.Mono.Transport.Security.CryptoV6Factory();

            // Does not return until the application quits, so all setup has to come before this
            // call.
            NSApplication.Main(args);
        }

        static void AppDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Debug.Log.WriteError("-----------------------------------------------");
            Debug.Log.WriteError("Fatal unhandled exception encountered:");

            // ExceptionObject is typed object and need not be an Exception, in which case only its
            // type name is logged.
            if (typeof(Exception).IsInstanceOfType(e.ExceptionObject))
            {
                Debug.Log.WriteException((Exception)(e.ExceptionObject));
            }
            else
            {
                Debug.Log.WriteError("Unknown exception {0}", e.ExceptionObject.GetType().Name);
            }

            Debug.Log.WriteError("-----------------------------------------------");
        }

        // Setup Diagnostics Logging - sets the Debug.Log.DebugFile
        private static void SetupDiagnosticsLogging()
        {
            // Defaults applied before the saved settings are loaded; MacFileLogger.Setup reads
            // LogManager.LogLevel after LoadLogSettings, so it sees whatever that call leaves.
            Proxy.Mono.Utility.SymeVio.LogManager.LogLevel = Proxy.Mono.Utility.SymeVio.LogLevel.Info;
            Proxy.Mono.Utility.SymeVio.LogManager.DebugFlags = 0;

            try
            {
                Proxy.Mono.Mac.DebugLogSettings.DebugLogSettings debugLogSettings = new Proxy.Mono.Mac.DebugLogSettings.DebugLogSettings("com.brisarix.macmaster.plist");
                debugLogSettings.LoadLogSettings();

                // Log files go under Library/Logs in the user's HOME directory.
                Proxy.Mono.Utility.SymeVio.MacFileLogger.Setup(Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library/Logs/com.brisarix/"), "Master", Proxy.Mono.Utility.SymeVio.LogManager.LogLevel);
                Proxy.Mono.Utility.SymeVio.LogManager.SymeVio = new Proxy.Mono.Utility.SymeVio.MacFileLogger("MacMaster");
            }
            catch (Exception ex)
            {
                // On any failure the error is written to syslog and LogManager.SymeVio is replaced
                // with SystemDiagnosticsLogger before the error is logged again.
                Proxy.Mono.Utility.SymeVio.MacFileLogger.WriteErrorToSyslog("MacMaster SetupLogging Failed setup logging: {0} - {1}", ex, ex.Message);
                Proxy.Mono.Utility.SymeVio.LogManager.SymeVio = new Proxy.Mono.Utility.SymeVio.SystemDiagnosticsLogger();
                Debug.Log.WriteError("MacMaster SetupLogging Failed setup logging: {0} - {1}", ex, ex.Message);
            }

            // Runs whether or not setup succeeded.
            Debug.Log.WriteInfo("{0} {1}", strings.BrandName, strings.ProgramName);
        }

        public static void ShutdownLogging()
        {
            Proxy.Mono.Utility.SymeVio.MacFileLogger.Shutdown();
        }
    }
}
