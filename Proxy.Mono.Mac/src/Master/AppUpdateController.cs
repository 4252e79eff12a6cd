/*
 * Drives a self-update window. It downloads an update disk image into the user's Downloads folder
 * with a WebClient, then opens the image so the system mounts it. When the matching volume's mount
 * notification arrives, it launches the installer app from that volume and closes the window. A
 * private State value and the doCancel flag are shared by the download callbacks, the mount
 * handler and the button, and they decide whether each step goes on or stops. One 0–100 bar shows
 * progress: the download fills 0–80, mounting shows 90, launching 95 and success 100. Every
 * failure passes through ReportError, which deletes the download and ejects any mounted volume.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;

using AppKit;
using Foundation;

using Proxy.Mono.Utility.SymeVio;

namespace Proxy.Mono.Mac.Master
{
    [Register("AppUpdateController")]
    public class AppUpdateController : NSWindowController
    {
        /// <summary>
        /// Stage of the update. It stays NONE until DoDownload starts, and in NONE, ERROR and
        /// FINISHED OnCancel closes the window outright.
        /// </summary>
        private enum State
        {
            NONE,
            DOWNLOADING,
            UPDATING,
            FINISHED,
            ERROR
        }

        private const ulong LOGGING = 2097152;

        private State state;
        private string AppBlobURL { get; set;  }
        /// <summary>
        /// Passed unchanged to the installer as its --url argument in RunUpdate.
        /// </summary>
        private string OriginalURLString { get; set;  }

        /// <summary>
        /// Set to true only by ReportSuccess, before the window closes, so it already reads true
        /// when the modal session ends after a launched installer.
        /// </summary>
        public bool CloseApp { get; private set; }

        private WebClient client = new WebClient();

        /// <summary>
        /// Percentage points the bar reaches at the end of each stage; the download is scaled into
        /// the range 0 to DOWNLOAD_PART.
        /// </summary>
        private const double DOWNLOAD_PART = 80.0;
        private const double MOUNT_PART = 90.0;
        private const double UPDATE_PART = 95.0;

        /// <summary>
        /// Set once by OnCancel; later steps check it and end in a "Cancelled." error instead of
        /// continuing.
        /// </summary>
        bool doCancel;

        /// <summary>
        /// Local path of the downloaded image; ReportError deletes the file and then clears this
        /// field.
        /// </summary>
        string  downloadFile;
        /// <summary>
        /// Mount point of the image's volume, set by discMounted and ejected by ReportError.
        /// </summary>
        string  volumePath;

        public AppUpdateController(IntPtr handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public AppUpdateController(NSCoder coder) : base(coder)
        {
        }

        /// <summary>
        /// Loads the window from the AppUpdate nib; the work itself starts in AwakeFromNib.
        /// </summary>
        public AppUpdateController(string appBlobURL, string originalURLString) : base("AppUpdate")
        {
            Log.WriteInfo(LOGGING, "AppUpdateController Called: {0}", appBlobURL);

            AppBlobURL = appBlobURL;
            OriginalURLString = originalURLString;

            CloseApp = false;
        }

        /// <summary>
        /// Hides the base property so callers get the window already cast to AppUpdate.
        /// </summary>
        public new AppUpdate Window
        {
            get { return (AppUpdate)base.Window;  }
        }

        private Proxy.Mono.Utility.SymeVio.InstanceLogger instanceLogger;

        /// <summary>
        /// Creates the logger on first use, so it is available as early as the constructor.
        /// </summary>
        private Proxy.Mono.Utility.SymeVio.InstanceLogger Log
        {
            get
            {
                if (instanceLogger == null)
                {
                    instanceLogger = new Proxy.Mono.Utility.SymeVio.InstanceLogger(Debug.Log, this);
                }

                return instanceLogger;
            }
        }

        [Outlet]
        private NSButton btnCancel { get; set; }

        [Outlet]
        private NSProgressIndicator progressUpdate { get; set; }

        [Outlet]
        private NSTextField txtUpdate { get; set; }

        /// <summary>
        /// The download handlers and the mount observer are registered before DoDownload starts, so
        /// neither a fast completion nor the mount can be missed.
        /// </summary>
        public override void AwakeFromNib()
        {
            base.AwakeFromNib();

            doCancel = false;

            btnCancel.Activated += OnCancel;

            progressUpdate.MinValue = 0.0;
            progressUpdate.MaxValue = 100.0;
            progressUpdate.Indeterminate = false;

            client.DownloadProgressChanged += Client_DownloadProgressChanged;
            client.DownloadFileCompleted += Client_DownloadFileCompleted;

            // Volume mounts are posted on the workspace's own notification center, not the default
            // one; they are routed to discMounted.
            NSWorkspace.SharedWorkspace.NotificationCenter.AddObserver(this, new ObjCRuntime.Selector("discMounted:"), new Foundation.NSString("NSWorkspaceDidMountNotification"), null);

            DoDownload();
        }

        private void DoDownload()
        {
            Log.WriteInfo(LOGGING, "DoDownload Got URL: {0}", AppBlobURL);

            if (AppBlobURL == null)
            {
                ReportError("Wrong update URL.");
            }
            else
            {
                state = State.DOWNLOADING;
                ReportProgress(0.0, "Preparing download.");

                NSUrl url = new NSUrl(AppBlobURL);
                // The image keeps the last segment of the URL as its file name; a URL ending in
                // /update.dmg saves as update.dmg.
                string fileName = url.LastPathComponent;

                // Personal resolves to the home folder, so the file goes into ~/Downloads, which
                // is created if it does not exist.
                string fileDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Downloads");
                Directory.CreateDirectory(fileDir);

                downloadFile = GetDownloadFilePath(fileDir, fileName);

                if (downloadFile == null)
                {
                    ReportError("Download failed. Error: Can't create download file");
                }
                else
                {
                    try
                    {
                        // This only starts the transfer, and the result arrives later in
                        // Client_DownloadFileCompleted. Exceptions caught here come from starting
                        // it, such as a malformed URI.
                        client.DownloadFileAsync(new Uri(AppBlobURL), downloadFile);
                        ReportProgress(0.0, "Download started.");
                    }
                    catch (Exception e)
                    {
                        ReportError(String.Format("Download failed: {0}", e.Message));
                    }
                }
            }
        }

        private void DoUpdate()
        {
            Log.WriteInfo(LOGGING, "DoUpdate Got file: {0}", downloadFile);

            state = State.UPDATING;
            ReportProgress(MOUNT_PART, String.Format("Mounting downloaded update image: {0}.", downloadFile));
            // Opening the image in Finder makes the system mount it; the flow resumes in
            // discMounted when the mount notification arrives.
            NSWorkspace.SharedWorkspace.OpenFile(downloadFile, "Finder", false);
        }

        [Export("discMounted:")]
        public void discMounted(NSNotification note)
        {
            // Every mount on the system is reported here, so only a volume whose path contains
            // both "proxy" and "master", compared in lower case, is treated as the update image.
            string path = (NSString)note.UserInfo["NSDevicePath"];

            if (path != null && path.ToLower().Contains("proxy") && path.ToLower().Contains("master"))
            {
                volumePath = path;
                Log.WriteInfo(LOGGING, "discMounted Disc mounted on: {0}",volumePath);

                // Cancel is checked both before and after the script, because the script can block
                // while it waits for the window and the user may press Cancel meanwhile.
                if (doCancel)
                {
                    BeginInvokeOnMainThread(delegate()
                    {
                        ReportError("Cancelled.");
                    });
                }
                else
                {
                    NSDictionary error;
                    // Loops until the Finder window that the mount opens exists, then closes it,
                    // so that window is not left open over the installer; the error output is not
                    // inspected.
                    NSAppleScript script = new NSAppleScript(@"repeat until window ""PROXY Pro Master"" of application ""Finder"" exists
end repeat
tell application ""Finder"" to close window ""PROXY Pro Master""");
                    script.ExecuteAndReturnError(out error);

                    if (doCancel)
                    {
                        BeginInvokeOnMainThread(delegate()
                        {
                            ReportError("Cancelled.");
                        });
                    }
                    else
                    {
                        // Progress and process work is marshalled onto the main thread.
                        BeginInvokeOnMainThread(delegate ()
                        {
                            RunUpdate();
                        });
                    }
                }
            }
        }

        private void RunUpdate()
        {
            string updateApp = Path.Combine(volumePath, "PROXY Pro Master Installer.app");

            Log.WriteInfo(LOGGING, "RunUpdate Got update app: {0}", updateApp);

            ReportProgress(UPDATE_PART, String.Format("Running update."));

            // open -a starts the named app, and -n forces a new instance even if one is running.
            // Everything after --args goes to the installer: a flag and the original URL, both
            // quoted.
            string arguments = string.Format("-a {0} -n --args --from_instance --url {1}", QuoteArgument(updateApp), QuoteArgument(OriginalURLString));
            
            Log.WriteInfo(LOGGING, "RunUpdate Update process arguments: {0}", arguments);

            var startInfo = new System.Diagnostics.ProcessStartInfo("open", arguments);
            startInfo.UseShellExecute = false;

            try
            {
                System.Diagnostics.Process.Start(startInfo);

                ReportSuccess("Running update. Application will now exit.");
            }
            catch (Win32Exception we)
            {
                Log.WriteError(LOGGING, "RunUpdate Failed to run: {0}. Error: {1}",updateApp, we.Message);
                ReportError(String.Format("Update failed. Cannot run update application, system error: {0}", we.NativeErrorCode));
            }
            catch (Exception e)
            {
                Log.WriteError(LOGGING, "RunUpdate Failed to run: {0}. Error: {1}",updateApp, e.Message);
                ReportError(String.Format("Update failed. Cannot run update application, error: {0}", e.Message));
            }
        }

        /// <summary>
        /// Wraps a value in single quotes, shell style, closing and reopening the quote around each
        /// embedded quote, so it's becomes 'it'\''s'. Null yields an empty string.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            if (value == null)
            {
                return "";
            }

            return "'" + value.Replace("'", "'\\''") + "'";
        }

        private void ReportProgress(double value, string message)
        {
            progressUpdate.DoubleValue = value;
            txtUpdate.StringValue = message;
        }

        /// <summary>
        /// Fills the bar, marks FINISHED and sets CloseApp. It then blocks the calling thread for
        /// one second so the message stays visible before the window closes.
        /// </summary>
        private void ReportSuccess(string message)
        {
            Log.WriteInfo(LOGGING, "ReportSuccess Success: {0}", message);

            state = State.FINISHED;
            progressUpdate.DoubleValue = 100.0;
            txtUpdate.StringValue = message;

            CloseApp = true;
            System.Threading.Thread.Sleep(1000);
            CloseUpdateUI();
        }

        /// <summary>
        /// Leaves the window open in ERROR, showing the message, with the button relabelled Close
        /// so the next press reaches the closing branch of OnCancel. It also ejects the mounted
        /// volume and deletes the download, clearing both fields so a second call does nothing
        /// more.
        /// </summary>
        private void ReportError(string error)
        {
            Log.WriteError(LOGGING, "ReportError Error: {0}", error);

            state = State.ERROR;
            txtUpdate.StringValue = error;
            btnCancel.Title = "Close";

            if (volumePath != null)
            {
                NSWorkspace.SharedWorkspace.UnmountAndEjectDevice(volumePath);
                volumePath = null;
            }

            if (downloadFile != null)
            {
                File.Delete(downloadFile);
                downloadFile = null;
            }
        }

        /// <summary>
        /// Runs when the transfer ends for any reason. A cancellation takes precedence over an
        /// error, and only a clean finish moves on to DoUpdate.
        /// </summary>
        private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            BeginInvokeOnMainThread(delegate
            {
                if (e.Cancelled || doCancel)
                {
                    ReportError("Cancelled.");
                }
                else if (e.Error != null)
                {
                    ReportError(String.Format("Download failed: {0}", e.Error.Message));
                }
                else
                {
                    DoUpdate();
                }
            });
        }

        private void Client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            BeginInvokeOnMainThread(delegate
            {
                // Maps the download onto 0–80 of the bar. For 5 MB of 10 MB, bytesIn is 104857.6,
                // 5242880 / 104857.6 = 50, and 50 × 0.8 gives 40.
                double bytesIn = e.TotalBytesToReceive / 100.0;
                double downloadValue = (e.BytesReceived/ bytesIn) * (DOWNLOAD_PART/100);
                ReportProgress(downloadValue, String.Format("Downloading: {0:F1}KB of {1:F1}KB.", 
                                                               (float)e.BytesReceived / 1024.0,
                                                               (float)e.TotalBytesToReceive / 1024.0));
            });
        }

        /// <summary>
        /// In a finished, failed or not-yet-started state the button closes the window. Otherwise
        /// the first press sets doCancel. While downloading it also aborts the transfer, whose
        /// completion handler then reports the cancellation; during mounting, discMounted picks up
        /// the flag.
        /// </summary>
        private void OnCancel(object sender, EventArgs e)
        {
            Log.WriteInfo(LOGGING, "Cancel Called by User");
            
            if (state == State.ERROR || state == State.FINISHED || state == State.NONE)
            {
                // error or finished, closing window
                CloseUpdateUI();
            }

            if (doCancel)
            {
                return;
            }

            doCancel = true;

            if (state == State.DOWNLOADING)
            {
                client.CancelAsync();
            }
        }

        /// <summary>
        /// Detaches the download handlers and the mount observer so no callback reaches this
        /// controller afterwards, then ends the modal session and closes the window.
        /// </summary>
        private void CloseUpdateUI()
        {
            client.DownloadProgressChanged -= Client_DownloadProgressChanged;
            client.DownloadFileCompleted -= Client_DownloadFileCompleted;

            NSWorkspace.SharedWorkspace.NotificationCenter.RemoveObserver(this, "NSWorkspaceDidMountNotification", null);

            NSApplication.SharedApplication.StopModal();
            this.Window.Close();
        }

        /// <summary>
        /// Returns the first unused name: update.dmg, then update-2.dmg through update-99.dmg. If
        /// all of them exist it returns null, which DoDownload reports as an error.
        /// </summary>
        private string GetDownloadFilePath(string downloadDir, string appFileName)
        {
            string path = Path.Combine(downloadDir, appFileName);

            if (!File.Exists(path))
            {
                return path;
            }

            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(appFileName);
            string extension = Path.GetExtension(appFileName);
            
            for (int i = 2; i < 100; i++)
            {
                path = Path.Combine(downloadDir, $"{fileNameWithoutExtension}-{i}{extension}");

                if (!File.Exists(path))
                {
                    return path;
                }
            }

            return null;

        }

        /// <summary>
        /// Disposes each outlet wrapper and nulls it, so a repeated call skips what is already
        /// released.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (btnCancel != null)
            {
                btnCancel.Dispose();
                btnCancel = null;
            }

            if (progressUpdate != null)
            {
                progressUpdate.Dispose();
                progressUpdate = null;
            }

            if (txtUpdate != null)
            {
                txtUpdate.Dispose();
                txtUpdate = null;
            }
        }
    }
}
