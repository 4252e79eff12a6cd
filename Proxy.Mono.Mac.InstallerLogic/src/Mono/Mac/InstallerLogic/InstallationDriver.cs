/*
 * Installs an app bundle from a payload folder at AppPath/Contents/Resources/.payload into the
 * configured install directory, and reports progress through four events. The required order is
 * constructor, then Init, which loads the configuration, checks the payload and reads the app's
 * bundle id and URL scheme, then Start, which runs DoInstall once on a long-running task. Cancel,
 * Pause and Resume act through a cancellation token and a manual-reset event that the worker
 * checks between steps and after each copied file. DoInstall checks for an upgrade and for running
 * copies, checks the OS version and disk space, moves any existing app to a backup, copies the
 * files, registers the app, and can then launch it. A failure in the copy phase triggers a
 * rollback that restores the backup. Events are raised on the worker thread.
 */
using System;
using System.IO;
using Proxy.Mono.Utility.SymeVio;
using AppKit;
using Foundation;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace Proxy.Mono.Mac.InstallerLogic
{
	public class InstallationDriver
	{
        public const string ConfigFileName = ".installer.plist";
        public const string PayloadDirectoryName = ".payload";

        /// <summary>
        /// Native removexattr from the system library; options 0 means a symbolic link is followed
        /// to its target.
        /// </summary>
        [DllImport("/usr/lib/libSystem.dylib", CharSet=CharSet.Ansi)]
        extern static int removexattr(
            string path,
            string name,
            int options
        );

        /// <summary>
        /// Steps announced through ProgressNewTask; InstallerTaskString turns each one into display
        /// text.
        /// </summary>
        public enum InstallerTasks
        {
            UpgradeCheck,
            RequirementsCheck,
            CopyFilesInit,
            CopyFiles,
            RegisterApplication,
            RunningInstalledApplication,
            Rollback
        }

        string rootPath;
        bool runsFromApp;
        string appPath;
        string[] appCmdParams;
        DirectoryInfo payloadDirectory;
        DirectoryInfo payloadAppDirectory;
        DirectoryInfo installationAppDirectory;
        DirectoryInfo backupAppDirectory;
        Configuration config;
        InstallType installType;
        ProgressStatus latestProgress;
        int totalFileCount;
        int filesCopied;
        Task installerThreadingTask;
        CancellationTokenSource installerThreadingTaskCancellationTokenSource;
        InstanceLogger log;
        EventWaitHandle keepRunning;
        string appUrlScheme;
        string appBundleId;

        public int NumberOfTasks
        {
            get
            {
                // A fixed value that does not depend on the install type or on whether the app is
                // launched afterwards.
                return (5);
            }
        }

        public string InstallerTaskString(InstallerTasks InstallerTask)
        {
            switch (InstallerTask)
            {
                case InstallerTasks.CopyFiles:
                    return ("Copying files");
                case InstallerTasks.RequirementsCheck:
                    return ("Checking requirements");
                case InstallerTasks.UpgradeCheck:
                    return ("Checking for upgrade");
                case InstallerTasks.CopyFilesInit:
                    return ("Gathering file");
                case InstallerTasks.RunningInstalledApplication:
                    return ("Running installed application");
                case InstallerTasks.RegisterApplication:
                    return ("Registering application");
                case InstallerTasks.Rollback:
                    return ("Rolling back the installation due to error");
                // Values outside the enum give an empty label.
                default:
                    return ("");
            }
        }


        /// <summary>
        /// All four events are invoked synchronously on the thread running DoInstall, so UI
        /// handlers must hand work over to the main thread themselves.
        /// </summary>
        public event EventHandler<string> ProgressNewTask;
        public event EventHandler<ProgressStatus> ProgressStatusUpdate;
        public event EventHandler<Exception> Error;
        public event EventHandler Complete;

        public enum InstallType {
            NewInstall,
            Upgrade
        }

        /// <summary>
        /// The payload and config paths are built from AppPath; RootPath is only used to detect a
        /// mounted disk image.
        /// </summary>
        public InstallationDriver (string RootPath, bool RunsFromApp, string AppPath, string[] AppCmdParams)
		{
            log = new InstanceLogger(Debug.Log, this);
            log.WriteInfo("RootPath={0}", RootPath);
            rootPath = RootPath;
            runsFromApp = RunsFromApp;
            appCmdParams = AppCmdParams;
            appPath = AppPath;
            payloadDirectory = new DirectoryInfo(Path.Combine(appPath, "Contents", "Resources", PayloadDirectoryName));
            payloadAppDirectory = null;
            installationAppDirectory = null;
            backupAppDirectory = null;
            totalFileCount = 0;
            filesCopied = 0;
            // Starts signaled, so the worker is not paused until Pause is called.
            keepRunning = new EventWaitHandle(true, EventResetMode.ManualReset);
            diskImageMountPoint = null;
        }

        string diskImageMountPoint;

        /// <summary>
        /// Call this prior to calling start. This will load the parameters from 
        /// the parameters file. If an error is encountered during the load then
        /// an exception will be thrown
        /// </summary>
        public void Init()
        {
            // The same lock guards Init, Start and Cancel, so they cannot interleave with each
            // other.
            lock (this)
            {
                // Load installer configuration file, throws exceptions for issues
                LoadConfig();

                DetectRunningFromDiskImage();
            }
        }


        /// <summary>
        /// Starts the installation asynchronously. Init must have been called
        /// before calling this method
        /// </summary>
        public void Start()
        {
            lock (this)
            {
                // config is set by Init, and Start refuses to run without it.
                if (config == null)
                {
                    throw new InstallerException("Init not called");
                }

                // Each driver can start only one installation.
                if (installerThreadingTask != null)
                {
                    throw new InstallerException("Start already called");
                }

                log.WriteInfo("Starting task thread");
                installerThreadingTaskCancellationTokenSource = new CancellationTokenSource();
                // Because the token is passed to the Task, a Cancel made before the task is
                // scheduled stops DoInstall from running at all, and then no event is raised.
                installerThreadingTask = new Task(DoInstall, installerThreadingTaskCancellationTokenSource.Token, TaskCreationOptions.LongRunning);
                installerThreadingTask.Start();
            }
        }


        /// <summary>
        /// Call this method to cancel the installation. This will block
        /// until the teardown can be initiated
        /// </summary>
        public void Cancel()
        {
            // Before Start the token source is null and Cancel does nothing. After Start it
            // cancels the token and also calls Resume, so a worker blocked by Pause wakes up; it
            // then throws at its next CheckCancelled.
            lock (this)
            {
                log.WriteInfo("Cancel requested");
                if (installerThreadingTaskCancellationTokenSource != null)
                {
                    installerThreadingTaskCancellationTokenSource.Cancel();
                    Resume();
                }
            }
        }


        /// <summary>
        /// Takes effect only at the next CheckCancelled; a file copy or check already in progress
        /// finishes first.
        /// </summary>
        public void Pause()
        {
            keepRunning.Reset();
        }


        public void Resume()
        {
            keepRunning.Set();
        }

        public Configuration Config
        {
            get
            {
                return config;
            }
        }

        public string DiskImageMountPoint
        {
            get
            {
                return diskImageMountPoint;
            }
        }

        /// <summary>
        /// The rollback flag is true only while InstallFiles runs, so only failures while backing
        /// up, copying or registering restore the previous state. Earlier failures and a failed
        /// launch are reported directly through Error. On success Complete is raised after the
        /// optional launch.
        /// </summary>
        void DoInstall()
        {
            bool rollback = false;
            bool rollbackSucceeded = false;
            Exception rollbackReason = null;
            try
            {
                log.WriteInfo("Task thread started");

                CheckCancelled();

                DetermineInstallType();

                CheckCancelled();

                CheckPreRequisites();

                CheckCancelled();

                // From here on an existing app may already have been moved to the backup folder.
                rollback = true;
                InstallFiles();
                rollback = false;

                // Optionally launch the application codebase to complete some
                // post install actions.
                if (runsFromApp)
                {
                    RunInstalledApplication();
                }

                NotifyComplete();
            }
            catch (Exception exception)
            {
                // InstallerException instances were already logged by their constructors, so only
                // other exception types are dumped here.
                if (typeof(InstallerException).IsInstanceOfType(exception) == false)
                {
                    // Not defined exception, dump the full text
                    Debug.Log.WriteException(exception);
                }

                rollbackReason = exception;
                // rollbackSucceeded is set here to mark that Rollback must run below; Error is
                // raised after the rollback, not here.
                if (rollback)
                {
                    // Need to rollback
                    rollbackSucceeded = true;
                }
                else
                {
                    NotifyError(exception);
                }
            }

            try
            {
                if (rollbackSucceeded)
                {
                    NotifyProgressNewTask(InstallerTasks.Rollback);
                    // Resets the progress bar to 0 and shows the failure message while the
                    // previous state is restored.
                    UpdateProgress(string.Format("{0}", rollbackReason.Message), 0.0f);
                    Rollback();
                    // A user cancel is reported as it is, while any other cause is wrapped in
                    // InstallerCompletedWithRollbackException with the original as its inner
                    // exception.
                    if (typeof(InstallerCanceledByUserException).IsInstanceOfType(rollbackReason))
                    {
                        // Installation canceled, do not notify complete with rollback
                        NotifyError(rollbackReason);
                    }
                    else
                    {
                        NotifyError(new InstallerCompletedWithRollbackException(rollbackReason));
                    }
                }
            }
            catch (Exception exception)
            {
                if (typeof(InstallerException).IsInstanceOfType(exception) == false)
                {
                    // Not defined exception, dump the full text
                    Debug.Log.WriteException(exception);
                }

                // If Rollback itself throws, that exception is what reaches the Error handlers,
                // and the original failure only appears in the log.
                UpdateProgress(string.Format("Rollback failed: {0}", exception.Message), 0.0f);
                NotifyError(exception);
            }

            log.WriteInfo("Task thread exiting");
        }


        /// <summary>
        /// Cancellation is checked before the wait, so a paused worker that is resumed by Cancel
        /// returns once more and throws only at its next check.
        /// </summary>
        void CheckCancelled()
        {
            if (installerThreadingTaskCancellationTokenSource.IsCancellationRequested)
            {
                throw new InstallerCanceledByUserException();
            }

            keepRunning.WaitOne();
        }

        /// <summary>
        /// For example, ProductName "Foo" and InstallDirectory "/Applications" give the payload app
        /// .payload/Foo.app, the target /Applications/Foo.app and the backup
        /// /Applications/Foo.app.backup.
        /// </summary>
        void LoadConfig()
        {
            log.WriteInfo("Loading configuration");
            config = new Configuration(Path.Combine(appPath, "Contents", "Resources", ConfigFileName));
            payloadAppDirectory = new DirectoryInfo(Path.Combine(payloadDirectory.FullName, config.ProductName + ".app"));
            installationAppDirectory = new DirectoryInfo(Path.Combine(config.InstallDirectory.FullName, config.ProductName + ".app"));
            backupAppDirectory = new DirectoryInfo(Path.Combine(config.InstallDirectory.FullName, config.ProductName + ".app.backup"));

            log.WriteInfo("payload path = {0}", payloadDirectory.FullName);
            log.WriteInfo("payloadapp path = {0}", payloadAppDirectory.FullName);
            log.WriteInfo("installationapp path = {0}", installationAppDirectory.FullName);
            log.WriteInfo("backupapp path = {0}", backupAppDirectory.FullName);

            // Make sure that the payload directory exists
            if (!payloadDirectory.Exists)
            {
                log.WriteError("Payload directory missing");
                throw new InstallerImageCorruptionException();
            }

            // Make sure that the payload application directory exists
            if (!payloadAppDirectory.Exists)
            {
                log.WriteError("Payload application directory missing");
                throw new InstallerImageCorruptionException();
            }

            // Runs only after both existence checks, because it opens the payload app as a bundle.
            GatherAppInfo();
        }


        /// <summary>
        /// Version compares numerically by component, so a current 10.12 passes a minimum of 10.9,
        /// where a text comparison would fail it.
        /// </summary>
        void CheckPreRequisites()
        {
            NotifyProgressNewTask(InstallerTasks.RequirementsCheck);

            // Check OS version
            UpdateProgress("Checking operating system version", 0.0f);
            Version currentOsVersion = GetCurrentOSXVersion();
            if (currentOsVersion < config.MinimumOperatingSystemVersion)
            {
                throw new InstallerUnsupportedOperatingSystemException(config.MinimumOperatingSystemVersion, currentOsVersion);
            }

            // Check we have enough space for the install
            UpdateProgress("Checking disk space", 50.0f);
            // The size is the sum of all file lengths under the whole payload folder, not just the
            // app.
            UInt64 requiredDiskSpace = (UInt64)CalculateFolderSize(payloadDirectory.FullName);
            // The install folder may not exist yet, so free space is read from its nearest
            // existing ancestor.
            string longestAvailableDirectory = FindLongestDirectoryPathThatExists(config.InstallDirectory.FullName);
            NSFileSystemAttributes fsattr = NSFileManager.DefaultManager.GetFileSystemAttributes(longestAvailableDirectory);
            if (fsattr.FreeSize < requiredDiskSpace)
            {
                throw new InstallerNotEnoughDiskSpaceException(requiredDiskSpace, fsattr.FreeSize);
            }
        }


        void DetermineInstallType()
        {
            NotifyProgressNewTask(InstallerTasks.UpgradeCheck);

            // The app counts as an upgrade only if the target .app folder already exists.
            installType = InstallType.NewInstall;

            if (installationAppDirectory.Exists)
            {
                log.WriteInfo("Detected upgrade, checking versions");

                // Check we can actually perform this upgrade by doing a version comparison
                NSString existingAppVersion = (NSString)NSBundle.FromPath(installationAppDirectory.FullName).InfoDictionary["CFBundleVersion"];
                // Either version can be null when the Info.plist has no CFBundleVersion, and then
                // the downgrade check is skipped.
                NSString newAppVersion = (NSString)NSBundle.FromPath(payloadAppDirectory.FullName).InfoDictionary["CFBundleVersion"];
                log.WriteInfo("Detected upgrade, existing version: {0}, new version: {1}",
                              (existingAppVersion != null) ? (existingAppVersion.ToString()) : ("<not defined>"),
                              (newAppVersion != null) ? (newAppVersion.ToString()) : ("<not defined>"));

                // A missing CFBundleVersion means this can't be verified as an upgrade,
                // so do not error in that case.

                // Both entries with valid entries only
                if ((newAppVersion != null) && (existingAppVersion != null))
                {
                    // Both strings need two to four numeric parts. For example, an existing "1.10"
                    // and a new "1.2.3" compare as 1.2.3 < 1.10, which is a downgrade. Equal
                    // versions pass, so reinstalling the same version is allowed.
                    Version existingVersion = Version.Parse(existingAppVersion);
                    Version newVersion = Version.Parse(newAppVersion);

                    // Exception if new version is less than existing version i.e.
                    // is a downgrade
                    if (newVersion < existingVersion)
                    {
                        log.WriteError("Error, detected downgrade");
                        throw new InstallerDowngradeException(existingVersion, newVersion);
                    }
                }

                // Detected upgrade
                installType = InstallType.Upgrade;
            }

            // Check if any other instance of this app is running.
            int numTries = 0;
            // Repeats until no instance with the payload's bundle id is running, or until an
            // exception ends the wait.
            while (true)
            {
                int numberOfAppInstancesRunning = 0;

                if (appBundleId != "")
                {
                    log.WriteInfo("Looking for application instances");
                    // InvokeOnMainThread waits for the delegate to finish, so the count is set
                    // before the check below; the worker stays blocked until the main thread
                    // handles the call.
                    NSApplication.SharedApplication.InvokeOnMainThread(delegate () {
                        log.WriteInfo("Looking for application instances [main thread]");
                        NSRunningApplication[] runningApplications = NSRunningApplication.GetRunningApplications(appBundleId);
                        numberOfAppInstancesRunning = runningApplications.Length;
                    });
                }

                if (numberOfAppInstancesRunning > 0)
                {
                    // If this process is running from the target app, then it will ask
                    // for the app to quit, so wait to give the app a chance to exit.
                    if (runsFromApp == true)
                    {
                        // Up to ten waits of one second each: numTries 0 to 9 sleep, and on the
                        // eleventh detection the check throws. Without runsFromApp it throws at
                        // the first detection.
                        if (numTries++ < 10)
                        {
                            UpdateProgress("Waiting for application to exit automatically", 0.0f);
                            System.Threading.Thread.Sleep(1 * 1000);
                            continue;
                        }
                    }

                    throw new InstallerAppIsRunningException(config.ProductName);
                }
                break;
            }

            log.WriteInfo("Checking URL scheme");
            // An empty scheme, set by GatherAppInfo when the app declares none, skips the Launch
            // Services check.
            if (appUrlScheme != "")
            {
                log.WriteInfo("Calling GetApplicationUrlsForUrlScheme: {0}", appUrlScheme);
                string[] appPathsForUrl = CoreFoundationMonoDevelop.GetApplicationUrlsForUrlScheme(appUrlScheme, CoreFoundationMonoDevelop.LSRolesMask.All);

                if ((appPathsForUrl != null) && (appPathsForUrl.Length != 0))
                {
                    log.WriteInfo("appPathsForUrl.length={0}", appPathsForUrl.Length);

                    // If any hit, fail out, unless installation location has changed
                    for (int i = 0; i < appPathsForUrl.Length; ++i)
                    {
                        log.WriteInfo("DetermineInstallType - found application {0}", appPathsForUrl[i]);
                        string checkPath = Path.GetFullPath(appPathsForUrl[i]);
                        // A registered copy blocks the install only if it is not inside a .payload
                        // folder (case-insensitive match), its path is not exactly the target path
                        // as a case-sensitive string, and it lies on the boot volume.
                        if ((checkPath.IndexOf(InstallationDriver.PayloadDirectoryName, StringComparison.OrdinalIgnoreCase) == -1) &&
                            (checkPath != this.installationAppDirectory.FullName) &&
                            (PathResidesOnBootVolume(checkPath)))
                        {
                            throw new InstallerRegisteredAppInDifferentLocationException(this.Config.ProductName, checkPath);
                        }
                    }
                }
            }
            log.WriteInfo("DetermineInstallType exit");
        }

        void InstallFiles()
        {
            // The steps run in order: back up any existing app, create the install folder, copy
            // the entire payload, register, then delete the backup. The file count covers
            // everything under .payload, which matches what CopyFilesRecursively copies into
            // InstallDirectory.
            NotifyProgressNewTask(InstallerTasks.CopyFilesInit);

            // Calculate total files
            totalFileCount = payloadDirectory.GetFiles("*", SearchOption.AllDirectories).Length;
            log.WriteInfo("Found {0} files in payload", totalFileCount);

            if (installType == InstallType.Upgrade)
            {
                // Remove backup
                UpdateProgress("Backing up existing application", 0.0f);
                // Refresh is needed because DirectoryInfo caches Exists from its first query.
                backupAppDirectory.Refresh();
                if (backupAppDirectory.Exists)
                {
                    log.WriteInfo("Deleting {0}", backupAppDirectory.FullName);
                    backupAppDirectory.Delete(true);
                }

                // Rename the current existing installation to backup
                log.WriteInfo("Moving {0} -> {1}", installationAppDirectory.FullName, backupAppDirectory.FullName);
                // The move uses a fresh DirectoryInfo because MoveTo repoints the instance it is
                // called on, and installationAppDirectory must keep the original target path for
                // registration and rollback.
                new DirectoryInfo(installationAppDirectory.FullName).MoveTo(backupAppDirectory.FullName);
            }

            // Create installation directory
            if (!config.InstallDirectory.Exists)
            {
                log.WriteInfo("Creating {0}", config.InstallDirectory.FullName);
                // A folder created here gets owner-only permissions; an existing one keeps its
                // own.
                config.InstallDirectory.Create();

                // Fix the permissions on the install directory
                FixFilePermissions(config.InstallDirectory.FullName);
            }

            // Copy payload into installation directory
            NotifyProgressNewTask(InstallerTasks.CopyFiles);
            // Overwrite is true, so files already present at the target are replaced.
            CopyFilesRecursively(true, payloadDirectory, config.InstallDirectory);

            // Register the app ,etc.
            NotifyProgressNewTask(InstallerTasks.RegisterApplication);
            UpdateProgress("Registering...", 0.0f);

            log.WriteInfo("Registering with Launch Services");
            // Any nonzero status counts as failure, and because the rollback flag is still set, it
            // restores the backup.
            uint ret = CoreFoundationMonoDevelop.RegisterApplication(installationAppDirectory.FullName);
            if (ret != 0)
            {
                throw new InstallerRegistrationException(this.Config.ProductName, ret);
            }

            // The backup is deleted only after registration succeeds, so a failed registration can
            // still restore it.
            if (installType == InstallType.Upgrade)
            {
                // Delete the backup
                log.WriteInfo("Removing backup {0}", backupAppDirectory.FullName);
                // Deleted only after registration succeeds, so rollback can still restore it.
                backupAppDirectory.Delete(true);
            }

            UpdateProgress("Registered", 100.0f);
        }


        /// <summary>
        /// Call this method to run the just installed application
        /// </summary>
        void RunInstalledApplication()
        {
            NotifyProgressNewTask(InstallerTasks.RunningInstalledApplication);

            // For example, ["-x", "1"] gives "-a '/Applications/Foo.app' -n --args -x 1": open
            // launches that app, -n forces a new instance, and everything after --args is passed
            // to it. The parameters are joined with spaces, without quoting.
            string arguments = string.Format(
                "-a '{0}' -n --args {1}",
                installationAppDirectory.FullName,
                string.Join(" ", appCmdParams)
            );

            log.WriteInfo("LaunchInstance: {0}", arguments);
            try
            {
                // The call succeeds once open has started; it does not wait for the app, so a
                // later failure inside the app is not seen here.
                Process.Start(new ProcessStartInfo("open", arguments)
                {
                    UseShellExecute = false
                });
            }
            catch(Exception e)
            {
                log.WriteError("RunInstalledApplication Failed to run: {0}. Error: {1}", installationAppDirectory.FullName, e.Message);
                throw new InstallerRunInstalledAppException(config.ProductName, e);
            }

            UpdateProgress("Running", 100.0f);
        }


        /// <summary>
        /// For a new install there is no backup, so this only deletes the partly installed app; for
        /// an upgrade it then moves the backup back into place.
        /// </summary>
        void Rollback()
        {
            // Delete new files any files
            installationAppDirectory.Refresh();
            if (installationAppDirectory.Exists)
            {
                installationAppDirectory.Delete(true);
            }
            // This Refresh is needed because the backup folder was created after
            // backupAppDirectory was last queried.
            backupAppDirectory.Refresh();
            if (backupAppDirectory.Exists)
            {
                // Move backup copy back
                backupAppDirectory.MoveTo(installationAppDirectory.FullName);
            }
        }


        /// <summary>
        /// The first call stores the values as given. Later calls keep the previous message when
        /// Message is null and keep the previous percentage when PercentDone is -1.
        /// </summary>
        void UpdateProgress(string Message, float PercentDone)
        {
            log.WriteInfo("{0}: {1}%", (Message == null) ? ("<null>") : (Message), PercentDone);

            // Keep a copy of the latest progress incase a caller wants to query it at some stage
            if (latestProgress == null)
            {
                latestProgress = new ProgressStatus(Message, PercentDone);
            }
            else
            {
                // Allow these to be independently updated e.g. set the percentage
                // done without updating the mesage by passing a null and -1 value
                if (Message != null)
                {
                    latestProgress.Message = Message;
                }
                // Only exactly -1.0 means "unchanged"; other negative values are stored.
                if (PercentDone != -1.0f)
                {
                    latestProgress.PercentDone = PercentDone;
                }
            }

            // The same ProgressStatus instance is passed each time and changed in place, so a
            // handler that keeps it will see later updates.
            NotifyProgressStatusUpdate(latestProgress);
        }

        /// <summary>
        /// Only the first CFBundleURLTypes entry and its first scheme are used; with none,
        /// appUrlScheme stays empty and the URL check is skipped.
        /// </summary>
        void GatherAppInfo()
        {
            appUrlScheme = "";
            // Path.Combine with a single element returns it unchanged.
            var bundle = new NSBundle (Path.Combine (new string[]{ payloadAppDirectory.FullName }));
            var urlTypesArray = bundle.InfoDictionary ["CFBundleURLTypes"] as NSArray;
            if (urlTypesArray != null && urlTypesArray.Count > 0) {
                var urlTypes = urlTypesArray.GetItem<NSDictionary> (0);
                if (urlTypes.ContainsKey (new NSString ("CFBundleURLSchemes"))) {
                    var schemes = urlTypes ["CFBundleURLSchemes"] as NSArray;
                    if (schemes.Count > 0) {
                        appUrlScheme = schemes.GetItem<NSString> (0);
                    }
                }
            }
            // Used by DetermineInstallType to look for running instances of the app.
            appBundleId = bundle.BundleIdentifier;
        }

        /// <summary>
        /// Each notifier checks for subscribers first, so raising an event with no handlers does
        /// nothing.
        /// </summary>
        void NotifyProgressNewTask(InstallerTasks NewTask)
        {
            log.WriteInfo("{0}", NewTask.ToString());
            if (ProgressNewTask != null)
            {
                ProgressNewTask(this, InstallerTaskString(NewTask));
            }
        }


        void NotifyProgressStatusUpdate(ProgressStatus LatestProgress)
        {
            if (ProgressStatusUpdate != null)
            {
                ProgressStatusUpdate(this, LatestProgress);
            }
        }


        void NotifyComplete()
        {
            if (Complete != null)
            {
                Complete(this, new EventArgs());
            }
        }

        void NotifyError(Exception ErrorException)
        {
            if (Error != null)
            {
                Error(this, ErrorException);
            }
        }

        /// <summary>
        /// Works depth first: it handles each subdirectory fully, then the files at the current
        /// level. A folder's permissions are narrowed after its contents are copied.
        /// </summary>
        void CopyFilesRecursively(Boolean Overwrite, DirectoryInfo source, DirectoryInfo target)
        {
            foreach (DirectoryInfo dir in source.GetDirectories())
            {
                // CreateSubdirectory returns the existing folder when it is already there, so
                // copying over an existing tree works.
                CopyFilesRecursively(Overwrite, dir, target.CreateSubdirectory(dir.Name));

                // Fix permissions after creation
                FixFilePermissions(Path.Combine(target.FullName, dir.Name));
            }
            foreach (FileInfo file in source.GetFiles())
            {
                // Progress is computed before the copy: after 3 of 12 files it reports 25%. With
                // no files the loop never runs, so totalFileCount is never zero here.
                UpdateProgress(file.Name, ((float)filesCopied / (float)(totalFileCount)) * 100.0f);
                file.CopyTo(Path.Combine(target.FullName, file.Name), Overwrite);

                // Remove com.apple.quarantine attribute, to prevent a dialog appearing about software downloaded from the internet
                RemoveQuarantine(Path.Combine(target.FullName, file.Name));

                // Fix permissions after copy
                FixFilePermissions(Path.Combine(target.FullName, file.Name));
                ++filesCopied;

                // Called after each file, so Pause and Cancel act at file boundaries during the
                // copy.
                CheckCancelled();
            }
        }

        /// <summary>
        /// A missing folder gives 0. Any exception is logged and stops this level of the walk, so
        /// the result can be too low instead of failing the check.
        /// </summary>
        long CalculateFolderSize(string folder)
        {
            long size = 0;

            try 
            {
                // Exit if Directory Doesn't exist
                if (!Directory.Exists(folder)) 
                    return size;

                // Add file sizes.
                foreach (string file in Directory.GetFiles(folder)) 
                {
                    if (File.Exists(file)) 
                    {
                        FileInfo finfo = new FileInfo(file);
                        size += finfo.Length;
                        log.WriteInfo("{0} {1}", (ulong)finfo.Length, finfo.FullName);
                    }
                }

                // Add subdirectory sizes.
                foreach (string dir in Directory.GetDirectories(folder)) 
                {
                    size += CalculateFolderSize(dir);
                }
            }
            catch (Exception e)
            {
                log.WriteError("Unable to calculate folder size. Folder: {0}, Error: {1}", folder, e.Message);
            }

            return size;
        }

        /// <summary>
        /// Clearing the quarantine attribute keeps macOS from showing a downloaded-software prompt
        /// for the copied files.
        /// </summary>
        void RemoveQuarantine(string Path)
        {
            // Call removexattr to remove the com.apple.quarantine attribute from the Path
            removexattr(Path, "com.apple.quarantine", 0);
        }

        /// <summary>
        /// ProductVersion, for example "10.12.6", becomes Version 10.12.6 under the same
        /// two-to-four-component rule as Version.Parse.
        /// </summary>
        Version GetCurrentOSXVersion()
        {
            return new Version((string)(NSString)NSDictionary.FromFile("/System/Library/CoreServices/SystemVersion.plist")["ProductVersion"]);
        }

        /// <summary>
        /// Walks up the parents until a folder exists: with /Applications/Foo/Bar missing, it
        /// checks /Applications/Foo and then returns /Applications.
        /// </summary>
        string FindLongestDirectoryPathThatExists(string CheckPath)
        {
            var path = new DirectoryInfo (CheckPath);
            while (!path.Exists) {
                path = path.Parent;
            }
            return path.FullName;
        }

        /// <summary>
        /// Call this in Init to check if the root path corresponds to a disk image.
        /// </summary>
        void DetectRunningFromDiskImage()
        {
            // Uses Disk Arbitration to check whether the volume at rootPath reports the device
            // model "Disk Image"; diskImageMountPoint stays null unless it does.
            log.WriteInfo("Checking if {0} is a disk image", rootPath);
            DADisk disk = DADisk.FromVolumePath(new DASession(), rootPath);
            if (disk != null)
            {
                NSDictionary desc = disk.CopyDescription();
                NSObject deviceModelObj;
                if ((desc != null) &&
                    (desc.TryGetValue(new NSString("DADeviceModel"), out deviceModelObj)) &&
                    ((string)(NSString)deviceModelObj == "Disk Image"))
                {
                    log.WriteInfo("{0} is a disk image", rootPath);
                    diskImageMountPoint = rootPath;
                }
            }
        }

        /// <summary>
        /// Determine if a given path resides on the boot volume
        /// </summary>
        /// <param name="Path">Path.</param>
        bool PathResidesOnBootVolume(string Path)
        {
            // Returns false when the path starts with the path of any mounted volume other than
            // "/": for example, /Volumes/Installer/Foo.app is inside the volume
            // /Volumes/Installer. This is a plain string prefix test.
            string fullPath = System.IO.Path.GetFullPath(Path);
            var volumes = NSFileManager.DefaultManager.GetMountedVolumes (null, 0);
            foreach (var volume in volumes) {

                // Root volume always returned, skip this because all paths 'start' with a
                // forward slash
                if (volume.Path == "/")
                    continue;

                log.WriteInfo("Checking if {0} resides in {1}", fullPath, volume.Path);
                if (fullPath.StartsWith(volume.Path))
                    return false;
            }
            return true;
        }

        void FixFilePermissions(string Path)
        {
            // Convert from rwxrwxrwx to rwx------
            NSFileAttributes fileAttributes = NSFileManager.DefaultManager.GetAttributes(Path);
            // When the attributes give no POSIX permissions, the file is left as it is.
            short? permissions = fileAttributes.PosixPermissions;
            if (permissions != null)
            {
                // Octal 700 is 448, so the AND keeps only the owner bits: 0755 becomes 0700 and
                // 0644 becomes 0600. It only clears bits and never adds them.
                permissions = (short)(Convert.ToInt16("700", 8) & permissions.Value);
                fileAttributes.PosixPermissions = permissions;
                NSFileManager.DefaultManager.SetAttributes(fileAttributes, Path);
            }
        }
    }

}
