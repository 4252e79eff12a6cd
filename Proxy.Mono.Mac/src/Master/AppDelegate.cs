/*
 * Drives the application lifecycle: it logs startup, shows or hides the main window at launch, and
 * turns incoming URLs into remote control sessions. A GetURL Apple event handler, registered in
 * WillFinishLaunching, parses each URL. It first offers an upgrade when the URL names a newer
 * version and an update location, and otherwise passes the URL to RemoteControlSessionManager.
 * When an upgrade is accepted the app runs a modal update window and then quits.
 * DidFinishLaunching also reads the command line, which is how a relaunch after an update hands
 * its URL back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;
using AppKit;
using ObjCRuntime;
using Proxy.Mono.Master.CommonMaster;
using System.IO;

namespace Proxy.Mono.Mac.Master
{
    [Register("AppDelegate")]
    public class AppDelegate : NSApplicationDelegate
    {
        /// <summary>
        /// Set only at the end of HandleGetURLEvent, so it hides the window only when the URL event
        /// is handled before DidFinishLaunching runs.
        /// </summary>
        private bool launchedViaUrl;
        MainWindowController mainWindowController;
        Proxy.Mono.Utility.SymeVio.InstanceLogger instanceLogger;

        public AppDelegate()
        {
            // Uses the lazily created Log property, so the instance logger is built here on the
            // first call.
            Log.WriteError("AppDelegate Created. App Version: {0}, App Path: {1}. OSX Version: {2}", GetAppVersion().ToString(), GetAppPath(), NSProcessInfo.ProcessInfo.OperatingSystemVersionString);
        }

        public override void DidFinishLaunching(NSNotification notification)
        {
            Debug.Log.WriteInfo(Debug.LogFlags.Lifetime, "DidFinishLaunching Called");

            // IsMainWindowPresent and ToggleMainWindow dereference this controller, so they rely
            // on DidFinishLaunching having run.
            mainWindowController = new MainWindowController();

            // are we being launched via a url, if so be quick and make the window invisible
            if (launchedViaUrl)
            {
                mainWindowController.Window.OrderOut(this);
            }
            else
            {
                mainWindowController.Window.MakeKeyAndOrderFront(this);
            }

            // Runs on every launch; LaunchSessionFromCommandLine does nothing unless a
            // from_instance argument is present.
            LaunchSessionFromCommandLine(Environment.GetCommandLineArgs());
        }

        public override void WillTerminate(NSNotification notification)
        {
            Log.WriteInfo(Debug.LogFlags.Lifetime, "WillTerminate Called");
            Log.WriteInfo("Logging shutting down.");
            MainClass.ShutdownLogging();
        }

        [Export("isMainWindowPresent")]
        public NSNumber IsMainWindowPresent()
        {
            // Reports the current visibility as an NSNumber so Objective-C callers of the exported
            // selector can read it.
            return NSNumber.FromBoolean(mainWindowController.Window.IsVisible);
        }

        // external entry point
        [Export("toggleMainWindow")]
        public NSNumber ToggleMainWindow()
        {
            bool retVal;

            // Returns the new visibility: true after showing, false after hiding; MainWindow's
            // overrides also update its menu state.
            if (mainWindowController.Window.IsVisible)
            {
                mainWindowController.Window.OrderOut(this);
                retVal = false;
            }
            else
            {
                mainWindowController.Window.OrderFront(this);
                retVal = true;
            }

            return NSNumber.FromBoolean(retVal);
        }

        public override void WillFinishLaunching(NSNotification notification)
        {
            Debug.Log.WriteInfo(Debug.LogFlags.Lifetime, "WillFinishLaunching Called");

            // Register the NSApplicationDelegate to be the handler for apple events
            // Apple event 'GURL'
            // AEEventClass = 0x4755524C,
            // AEEventID = 0x4755524C,
            // Handler = 'handleGetURLEvent:withReplyEvent:'
            Selector eventHandler = new Selector("handleGetURLEvent:withReplyEvent:");
            // Registering before launch finishes lets the handler receive a URL event that opened
            // the app.
            NSAppleEventManager.SharedAppleEventManager.SetEventHandler(this, eventHandler, AEEventClass.Internet, AEEventID.GetUrl);
        }


        // Apple event 'GURL'
        // AEEventClass = 0x4755524C,
        // AEEventID = 0x4755524C,
        // Handler = 'handleGetURLEvent:withReplyEvent:'
        [Export("handleGetURLEvent:withReplyEvent:")]
        public void HandleGetURLEvent(NSAppleEventDescriptor evt, NSAppleEventDescriptor replyEvt)
        {
            Debug.Log.WriteInfo(Debug.LogFlags.Lifetime, "HandleGetURLEvent Called");

            // Apple event descriptor lists are indexed from 1, hence the inclusive loop up to
            // NumberOfItems; items without a string value are skipped.
            for (int i = 1; i <= evt.NumberOfItems; i++)
            {
                NSAppleEventDescriptor ep = evt.DescriptorAtIndex(i);

                if (ep.StringValue != null)
                {
                    NSUrl nsUrl = new NSUrl(ep.StringValue);
                    Debug.Log.WriteInfo(Debug.LogFlags.Lifetime, "HandleGetURLEvent Got URL: {0}", nsUrl.AbsoluteUrl.ToString());

                    // Failures for one URL, including malformed URLs or version strings, are
                    // logged and shown in an alert, and the loop continues with the next item.
                    try
                    {
                        string originalURLString = nsUrl.AbsoluteString;
                        Uri remoteControlConnectionUrl = new Uri(originalURLString);

                        if (CheckForUpdate(remoteControlConnectionUrl, originalURLString))
                        {
                            NSApplication.SharedApplication.Terminate(this); // We are being upgraded so quit
                            // Returning here skips setting launchedViaUrl and any remaining URLs,
                            // since the app is terminating.
                            return;
                        }
                        else
                        {
                            RemoteControlSessionManager.Instance.CreateOrFind(remoteControlConnectionUrl);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.WriteError(Debug.LogFlags.Lifetime, "HandleGetURLEvent Exception: {0}, URL: {1}.", ex.Message, nsUrl.AbsoluteString);

                        // present a dialog box with the results
                        NSAlert alert = new NSAlert();

                        alert.MessageText = ex.Message;
                        alert.RunModal();
                    }
                }
            }

            // we've been launched via a url
            launchedViaUrl = true;
        }

        // returns true if we are updating and this session should go away
        private bool CheckForUpdate(Uri connectionUrl, string originalURLString)
        {
            Tuple<string, string> versionAndUpdateUrl = GetVersionAndUpdateURL(connectionUrl);

            // Both a version and an update location are required; a URL missing either goes
            // straight to session creation.
            if (String.IsNullOrWhiteSpace(versionAndUpdateUrl.Item1) || String.IsNullOrWhiteSpace(versionAndUpdateUrl.Item2))
            {
                Log.WriteInfo(Debug.LogFlags.Lifetime, "CheckForUpdate No Version or Update URL in Connection URL.");

                return false;
            }

            string updateURL = versionAndUpdateUrl.Item2;
            // Version throws on a malformed string such as 2.x; the exception reaches the catch in
            // HandleGetURLEvent.
            Version URLAppVersion = new Version(versionAndUpdateUrl.Item1);
            Version MasterAppVersion = GetAppVersion_Mac();

            Log.WriteInfo(Debug.LogFlags.Lifetime, "CheckForUpdate Current Master version: {0}, Version in URL: {1}", MasterAppVersion, URLAppVersion);

            // Offers the upgrade only when the running version is older: running 2.1.0 with
            // ver=2.2 compares lower, while running 2.2.0 with ver=2.2 compares higher because the
            // URL version has no build part.
            if (MasterAppVersion.CompareTo(URLAppVersion) == -1)
            {
                NSAlert alert = new NSAlert();

                alert.MessageText = String.Format("You are running Master version: {0}. There is a newer version of Master available: {1}. Do you want to upgrade?", MasterAppVersion, URLAppVersion);
                alert.AlertStyle = NSAlertStyle.Informational;

                alert.AddButton("Yes");
                alert.AddButton("No");

                // 1000 is AppKit's response for the first added button, here Yes; choosing No
                // returns false so the session opens as usual.
                if (alert.RunModal() == 1000)
                {
                    Log.WriteInfo(Debug.LogFlags.Lifetime, "CheckForUpdate User choose to upgrade Master version.");
      
                    UpdateFromURL(updateURL, originalURLString);

                    // We are being upgraded so we need not launch now
                    return true;
                }
            }
            return false;

        }

        private void UpdateFromURL(string updateURL, string originalURLString)
        {
            AppUpdateController appUpdateController = new AppUpdateController(updateURL, originalURLString);

            appUpdateController.Window.MakeKeyAndOrderFront(this);

            // Attached before RunModalForWindow, which blocks; closing the update window stops the
            // modal loop so the method returns and the caller can terminate.
            appUpdateController.Window.WillClose += (object sender, EventArgs e) =>
            {
                NSApplication.SharedApplication.StopModal();
            };

            NSApplication.SharedApplication.RunModalForWindow(appUpdateController.Window);
        }

        // used when we are being started from an app update launch - they can't pass the command in a URL to AppLications
        private void LaunchSessionFromCommandLine(string[] cmdArgs)
        {
            try
            {
                if (FindArg(cmdArgs, "from_instance") != -1)
                {
                    int index = FindArg(cmdArgs, "url");

                    // The length check keeps a trailing url flag with no value from indexing past
                    // the array.
                    if (index != -1 && cmdArgs.Length > (index + 1))
                    {
                        Uri remoteControlConnectionUrl = new Uri(cmdArgs[index + 1]);

                        RemoteControlSessionManager.Instance.CreateOrFind(remoteControlConnectionUrl);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteError(Debug.LogFlags.Lifetime, "LaunchSessionFromCommandLine Exception: {0}, Command Line: {1}.", ex.Message, String.Join(" ", cmdArgs));
            }
        }

        private int FindArg(string[] cmdArgs, string arg)
        {
            return cmdArgs.ToList().FindIndex(delegate (string s)
            {
                return (s.ToLower().IndexOf(arg.ToLower()) != -1);
            });
        }

        private Tuple<String, String > GetVersionAndUpdateURL(Uri connectionUrl)
        {
            string queryString = connectionUrl.Query;
            // Uri.Query includes the leading question mark when a query is present, so it is
            // removed before parsing.
            if (queryString.Length > 0 && queryString[0] == '?')
            {
                queryString = queryString.Substring(1);
            }

            // strip other stuff
            Dictionary<string, string> queryParms = Utils.ConvertQueryToDictionary(queryString);

            // An empty string is passed as the fallback, which CheckForUpdate treats as no update
            // information.
            string version = Utils.ExtractFromDictionary(queryParms, "ver", "");
            string updateURL = Utils.ExtractFromDictionary(queryParms, "wcapps", "");

            return new Tuple<String, String>(version, updateURL);
        }

        private string GetAppPath()
        {
            string[] parts = Environment.GetCommandLineArgs();

            string path = parts[0];

            // For /Applications/X.app/Contents/MacOS/X this keeps /Applications/X.app; a path
            // without .app yields null.
            int index = path.LastIndexOf(".app", StringComparison.OrdinalIgnoreCase);

            if(index == -1)
            {
                return null;
            }

            return path.Substring(0, index + ".app".Length);
        }

        public static Version GetAppVersion()
        {
            // Prefers the ProxyVersion key and falls back to CFBundleShortVersionString when it is
            // empty; the constructor logs this result.
            string ver = (NSString)NSBundle.MainBundle.InfoDictionary["ProxyVersion"];
            if (ver.Length == 0)
            {
                ver = (NSString)NSBundle.MainBundle.InfoDictionary["CFBundleShortVersionString"];
            }

            string[] versions;
            versions = ver.Split('.');
            // Two to four numeric parts are accepted, with a missing build set to 0, so 3.1
            // becomes 3.1.0; any other count returns a fixed fallback version.
            switch (versions.Length)
            {
                case 4:
                    return new Version(int.Parse(versions[0].Trim()), int.Parse(versions[1].Trim()), int.Parse(versions[2].Trim()), int.Parse(versions[3].Trim()));

                case 3:
                    return new Version(int.Parse(versions[0].Trim()), int.Parse(versions[1].Trim()), int.Parse(versions[2].Trim()));

                case 2:
                    return new Version(int.Parse(versions[0].Trim()), int.Parse(versions[1].Trim()), 0);

                default:
                    return new Version(10, 0, 0, 1000); // unable to determine the version of Master or dll - if default, upgrade will force regardless
            }
        }

        public static Version GetAppVersion_Mac()
        {
            // Reads only CFBundleShortVersionString and accepts two or three parts; this is the
            // version CheckForUpdate compares against the URL.
            string ver = (String) (NSString)NSBundle.MainBundle.InfoDictionary ["CFBundleShortVersionString"];
      
            string[] versions = ver.Split('.');
            switch (versions.Length) {
            case 2:
                return new Version (int.Parse (versions [0].Trim ()), int.Parse (versions [1].Trim ()), 0);

            case 3:
                return new Version (int.Parse (versions [0].Trim ()), int.Parse (versions [1].Trim ()), int.Parse (versions [2].Trim ()));

            }

            return new Version(10, 0, 0); // unable to determine the version of Master or dll - if default, upgrade will force regardless
        }

        private Proxy.Mono.Utility.SymeVio.InstanceLogger Log
        {
            get
            {
                // Created on first access and reused afterwards.
                if (instanceLogger == null)
                {
                    instanceLogger = new Proxy.Mono.Utility.SymeVio.InstanceLogger(Debug.Log, this);
                }

                return instanceLogger;
            }
        }

        [Action("PreferencesAction:")]
        void PreferencesAction(NSObject sender)
        {
            PreferencesWindowController preferencesWindowController = new PreferencesWindowController();

            preferencesWindowController.RunModal();
        }

        void ReleaseDesignerOutlets()
        {
        }
    }
}
