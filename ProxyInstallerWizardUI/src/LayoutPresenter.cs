/*
 * Drives the bootstrapper engine through a layout run as one wizard page. Load subscribes handlers
 * to the engine's events, starts detection and then blocks a worker task on a manual-reset event
 * until a handler reports success or failure. From there control passes from event to event:
 * detection completion settles the layout directory, copies a utility file into it and plans a
 * Layout action; plan completion calls Apply; apply completion records the outcome and releases
 * the task. The handlers report back through cancelFlag, gotError and layoutError, and the task
 * rethrows layoutError after unsubscribing. ResolveSource counts source requests per id in
 * downloadRetries, and the cache completion handlers use that count to decide whether to ask the
 * engine for a retry.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Proxy.Log;

namespace ProxyInstallerWizardUI
{
    class LayoutPresenter : WizardPagePresenter
    {
        /// <summary>
        /// Supplies the bootstrapper whose Engine is driven, whose events are subscribed during
        /// Load and whose Command values are logged at detection.
        /// </summary>
        IGWSystemInstallationModel model;
        /// <summary>
        /// May be null; the constructor sets the progress text only when a view was given, and no
        /// other member uses it.
        /// </summary>
        IProgressView view;
        /// <summary>
        /// Its WindowHandle is passed to Apply as the parent window for the engine.
        /// </summary>
        INotificationView notificationView;
        /// <summary>
        /// Manual-reset so that once set, both the layout task and a pending Cancel stay released;
        /// it is reset at the start of each Load.
        /// </summary>
        System.Threading.EventWaitHandle layoutCompleteEvent;
        /// <summary>
        /// Written under lock(this) by Load and Cancel, but read without the lock by the engine
        /// event handlers.
        /// </summary>
        private bool cancelFlag;
        /// <summary>
        /// Set to true only after Detect has been called inside the lock, and cleared again only by
        /// the next Load. Cancel waits on the event only when this is true, so a cancel before the
        /// engine starts returns at once.
        /// </summary>
        private bool isRunning;
        /// <summary>
        /// Set together with layoutError by a handler just before it sets the event; the task
        /// throws layoutError after the wait when this is true.
        /// </summary>
        private bool gotError;
        /// <summary>
        /// The exception the Load task throws; its type tells the caller whether the run was
        /// canceled or failed.
        /// </summary>
        private Exception layoutError;

        /// <summary>
        /// Counts ResolveSource calls per package or container id; cleared at ApplyBegin so every
        /// apply starts each id at zero.
        /// </summary>
        private Dictionary<string, int> downloadRetries;

        /// <summary>
        /// Only sets page text, creates the unsignaled event and the empty retry map; engine
        /// handlers are attached per run in Load, not here.
        /// </summary>
        public LayoutPresenter(IProgressView View, INotificationView NotificationView, IGWSystemInstallationModel Model)
        {
            isRunning = false;
            cancelFlag = false;
            PageName = "Bundle's Content Layout";
            PageDescription = "Creating local layout for the bundled content";
            this.model = Model;
            this.view = View;
            if (this.view != null)
            {
                this.view.MajorTask = "Welcome to the Gateway installation. Creating local layout for the bundled content..";
                this.view.ProgressIsIndeterminate = true;
            }
            this.notificationView = NotificationView;
            layoutCompleteEvent = new System.Threading.EventWaitHandle(false, System.Threading.EventResetMode.ManualReset);

            downloadRetries = new Dictionary<string, int>();
            LogManager.SymeVio.WriteInfo("LayoutPresenter");
        }

        /// <summary>
        /// The returned task ends when the engine run ends. It faults with layoutError when a
        /// handler recorded one, or with FailInstallException when subscribing, starting or waiting
        /// throws.
        /// </summary>
        public override Task Load()
        {
            LogManager.SymeVio.WriteInfo("Start Layout");
            // Cleared first so an error from an earlier run does not fail this one.
            gotError = false;
            layoutError = null;
            // Same lock as Cancel, so a Cancel that is still waiting on the previous run holds
            // this Load here until that run's event is set.
            lock (this)
            {
                cancelFlag = false;
                isRunning = false;
                // Because the event is manual-reset, it would stay signaled from the previous run
                // and let the new WaitOne return at once without this Reset.
                layoutCompleteEvent.Reset();
            }

            return Task.Factory.StartNew(
                             () =>
                             {
                                 LogManager.SymeVio.WriteInfo("Layout task started");
                                 try
                                 {
                                     // Handlers are attached before Detect is called, so no event
                                     // raised by this run is missed.
                                     model.Bootstrapper.DetectComplete += Bootstrapper_DetectComplete;
                                     model.Bootstrapper.ResolveSource += Bootstrapper_ResolveSource;
                                     model.Bootstrapper.PlanComplete += Bootstrapper_PlanComplete;
                                     model.Bootstrapper.ApplyBegin += Bootstrapper_ApplyBegin;
                                     model.Bootstrapper.ApplyComplete += Bootstrapper_ApplyComplete;
                                     model.Bootstrapper.Error += Bootstrapper_Error;
                                     model.Bootstrapper.CacheAcquireProgress += Bootstrapper_CacheAcquireProgress;
                                     model.Bootstrapper.CacheAcquireComplete += Bootstrapper_CacheAcquireComplete;
                                     model.Bootstrapper.CacheVerifyComplete += Bootstrapper_CacheVerifyComplete;
                                     model.Bootstrapper.CachePackageComplete += Bootstrapper_CachePackageComplete;

                                     // Checking cancelFlag and calling Detect under the lock keeps
                                     // Cancel from slipping in between: it either sees isRunning
                                     // false and returns, or sees it true and waits for the event.
                                     lock (this)
                                     {
                                         if (!cancelFlag)
                                         {
                                             // guard between starting the engine and finishing the async process
                                             isRunning = true;

                                             // start the detect phase
                                             // detect actually kicks off the layout
                                             model.Bootstrapper.Engine.Detect();
                                         }
                                         else
                                         {
                                             LogManager.SymeVio.WriteInfo("Layout canceled");
                                             // Setting the event lets the WaitOne below return;
                                             // gotError stays false, so a cancel before the engine
                                             // starts ends the task without an exception.
                                             layoutCompleteEvent.Set();
                                         }
                                     }

                                     LogManager.SymeVio.WriteInfo("Layout started - waiting for completion");

                                     layoutCompleteEvent.WaitOne();    // this blocks until complete or cancelled
                                 }
                                 catch (Exception e)
                                 {
                                     LogManager.SymeVio.WriteError("Exception: {0}", e.Message);
                                     // The original exception becomes the inner exception; the
                                     // gotError check below is not reached on this path.
                                     throw new FailInstallException(e);
                                 }
                                 finally
                                 {
                                     LogManager.SymeVio.WriteInfo("Layout task exiting");
                                     // Removing the handlers in finally means a later Load, which
                                     // adds them again, does not receive each event twice.
                                     model.Bootstrapper.DetectComplete -= Bootstrapper_DetectComplete;
                                     model.Bootstrapper.ResolveSource -= Bootstrapper_ResolveSource;
                                     model.Bootstrapper.PlanComplete -= Bootstrapper_PlanComplete;
                                     model.Bootstrapper.ApplyBegin -= Bootstrapper_ApplyBegin;
                                     model.Bootstrapper.ApplyComplete -= Bootstrapper_ApplyComplete;
                                     model.Bootstrapper.Error -= Bootstrapper_Error;
                                     model.Bootstrapper.CacheAcquireProgress -= Bootstrapper_CacheAcquireProgress;
                                     model.Bootstrapper.CacheAcquireComplete -= Bootstrapper_CacheAcquireComplete;
                                     model.Bootstrapper.CacheVerifyComplete -= Bootstrapper_CacheVerifyComplete;
                                     model.Bootstrapper.CachePackageComplete -= Bootstrapper_CachePackageComplete;
                                 }

                                 // Runs after the handlers are gone. Cancellation surfaces as
                                 // OperationCanceledException, plan and apply failures as
                                 // FailInstallException, and detection, copy and engine error
                                 // messages as plain Exception.
                                 if (gotError)
                                 {
                                     throw layoutError;
                                 }

                             }
            );
        }

        /// <summary>
        /// Holds the lock for the whole wait, so it completes only after cancelFlag is set and,
        /// when a run is in progress, after a handler has set the event. The engine sees the flag
        /// only through Bootstrapper_CacheAcquireProgress.
        /// </summary>
        public override async Task Cancel()
        {
            await Task.Factory.StartNew(
                           () =>
                           {
                               lock (this)
                               {
                                   cancelFlag = true;
                                   if (isRunning)
                                   {
                                       // guard against cancel before we get started - nothing to cancel was started
                                       // guard against cancel after we get done - nothing to cancel, and we get a deadlock
                                       layoutCompleteEvent.WaitOne(); // this waits for the layout-complete signal
                                   }
                               }
                           }
            );
        }

        /// <summary>
        /// First link of the chain started by Detect. A nonzero status, or a failed copy, records
        /// an error and releases the Load task without planning; otherwise the Layout action is
        /// planned.
        /// </summary>
        private void Bootstrapper_DetectComplete(object sender, DetectCompleteEventArgs e)
        {
            LogManager.SymeVio.WriteInfo("Bootstrapper_DetectComplete: {0} action={1} relation={2}",
                e.Status,
                model.Bootstrapper.Command.Action,
                model.Bootstrapper.Command.Relation
                );
            if (e.Status != 0)
            {
                // cannot continue if detect was not complete
                gotError = true;
                layoutError = new Exception(string.Format("Detection failure: {0}", e.Status));
                layoutCompleteEvent.Set();
                return;
            }

            string layoutdir = "";
            if (model.Bootstrapper.Engine.ContainsStringVariable("WixBundleLayoutDirectory"))
            {
                layoutdir = model.Bootstrapper.Engine.GetStringVariable("WixBundleLayoutDirectory");
            }
            else
            {
                // Example: with a current directory of C:\Setup the layout goes to
                // C:\Setup\Layout.
                layoutdir = Path.Combine(Directory.GetCurrentDirectory(), "Layout");
                // Written back so the engine's layout directory variable names the same folder the
                // utility file is copied into.
                model.Bootstrapper.Engine.SetStringVariable("WixBundleLayoutDirectory", layoutdir);

            }
            LogManager.SymeVio.WriteInfo("Layout will be in: {0}", layoutdir);
            
            // do custom work. In this case, we will just copy a static file there
            // The layout task uses the wixstdba, which doesn't know about our utility files...
            // Keep in mind that the rootfile of the bundle is in the working directory, so any
            // copy of the BA binaries is irrelevant, even if they use a relative path
            string originalSourceFolder = model.Bootstrapper.Engine.GetStringVariable("WixBundleOriginalSourceFolder");
            // On failure the method returns before Plan, so the engine lays out nothing and the
            // task fails with this message.
            if (! CopyUtilityFiles(originalSourceFolder, layoutdir))
            {
                gotError = true;
                layoutError = new Exception(string.Format("Failed to copy Bootstrapper's utility files."));
                layoutCompleteEvent.Set();
                return;
            }

            // let the model go on (do what it can do)
            model.Bootstrapper.Engine.Plan(LaunchAction.Layout);
        }

        /// <summary>
        /// Second link: a failed plan ends the run with a FailInstallException; a successful one
        /// starts Apply.
        /// </summary>
        private void Bootstrapper_PlanComplete(object sender, PlanCompleteEventArgs e)
        {
            LogManager.SymeVio.WriteInfo("Bootstrapper_PlanComplete: {0}", e.Status);
            if (e.Status != 0)
            {
                gotError = true;
                // The status is shown in hexadecimal: 255 prints as ff and -1 as ffffffff.
                layoutError = new FailInstallException(new Exception(string.Format("Plan error: {0:x}", e.Status)));
                layoutCompleteEvent.Set();
                return;
            }
            // The result of the apply arrives later through Bootstrapper_ApplyBegin and
            // Bootstrapper_ApplyComplete.
            model.Bootstrapper.Engine.Apply(notificationView.WindowHandle);
        }

        private void Bootstrapper_ApplyBegin(object sender, ApplyBeginEventArgs e)
        {
            LogManager.SymeVio.WriteInfo("Bootstrapper_ApplyBegin Result: {0}", e.Result);
            // Without this, counts from an earlier apply by the same presenter would use up this
            // apply's download and retry allowance.
            downloadRetries.Clear();
        }

        /// <summary>
        /// Last link of a normal run, and it always sets the event. Example: with cancelFlag set,
        /// Result.Ok and status 5, the task ends with OperationCanceledException; with status 0 and
        /// no abort, cancel or error result it ends normally.
        /// </summary>
        private void Bootstrapper_ApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            LogManager.SymeVio.WriteInfo("Bootstrapper_ApplyComplete Restart: {0}, Result: {1}, Status: {2}",
                e.Restart, e.Result, e.Status
                );
            // Abort or cancel outranks any status code, as does the status the engine ends with
            // after a cancel, and a status error never overwrites an error already recorded by
            // Bootstrapper_Error.
            if (e.Result == Result.Abort || e.Result == Result.Cancel || (cancelFlag && e.Status != 0))
            {
                gotError = true;
                layoutError = new OperationCanceledException();
            }
            else if (e.Result == Result.Error)
            {
                gotError = true;
                // Carries an empty inner exception, so no engine message reaches the caller on
                // this path.
                layoutError = new FailInstallException(new Exception());
            }
            else if ((e.Status != 0) && !gotError && (layoutError == null))
            {
                gotError = true;
                // Win32Exception turns the status code into the matching system message text.
                layoutError = new FailInstallException(new System.ComponentModel.Win32Exception(e.Status));
            }

            layoutCompleteEvent.Set(); // allow the task to complete
        }

        /// <summary>
        /// Releases the Load task as soon as the engine reports an error. A later ApplyComplete
        /// with an abort, cancel or error result replaces layoutError; a plain nonzero status does
        /// not.
        /// </summary>
        private void Bootstrapper_Error(object sender, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ErrorEventArgs e)
        {
            LogManager.SymeVio.WriteInfo("Bootstrapper_Error: {0}", e.ErrorMessage);
            if (! cancelFlag)
            {
                layoutError = new Exception(e.ErrorMessage);
            }
            else
            {
                // If canceled, need to remember that
                layoutError = new OperationCanceledException();
            }
            gotError = true;
            layoutCompleteEvent.Set(); // allow the task to complete
        }

        /// <summary>
        /// Answers Download for the first three requests per id that offer a download source and Ok
        /// otherwise. Trace for one id: stored counts 0, 1 and 2 give Download and become 1, 2 and
        /// 3; at count 3 the answer is Ok and the count becomes 4.
        /// </summary>
        private void Bootstrapper_ResolveSource(object sender, ResolveSourceEventArgs e)
        {
            LogManager.SymeVio.WriteInfo("Bootstrapper_ResolveSource: packageid={0} payloadid={1} localsource={2} downloadsource={3}",
                e.PackageOrContainerId,
                e.PayloadId,
                e.LocalSource,
                e.DownloadSource);

            int retries = 0;
            // When the id has not been seen, TryGetValue leaves retries at 0.
            downloadRetries.TryGetValue(e.PackageOrContainerId, out retries);
            downloadRetries[e.PackageOrContainerId] = retries + 1;

            if ((retries < 3) && (!String.IsNullOrEmpty(e.DownloadSource)))
            {
                LogManager.SymeVio.WriteInfo("Bootstrapper_ResolveSource: Will download");
                e.Result = Result.Download;
                return;
            }
            e.Result = Result.Ok;
            return;
        }

        /// <summary>
        /// On failure, asks for a retry only when the stored count is 1 or 2. The count is looked
        /// up by package id, so it is found only when ResolveSource was called with that same id;
        /// otherwise the engine's own result stands.
        /// </summary>
        private void Bootstrapper_CachePackageComplete(object sender, CachePackageCompleteEventArgs e)
        {
            LogManager.SymeVio.WriteInfo("Bootstrapper_CachePackageComplete: packageid={0} status={1} result={2}", e.PackageId, e.Status, e.Result);
            if (e.Status != 0)
            {
                int retries = 0;
                downloadRetries.TryGetValue(e.PackageId, out retries);
                if ((retries > 0) && (retries < 3))
                {
                    e.Result = Result.Retry;
                    LogManager.SymeVio.WriteInfo("Bootstrapper_CachePackageComplete: trying again.");
                }
            }
        }

        /// <summary>
        /// Same rule as the package completion handler, but answers TryAgain, the verify event's
        /// retry result.
        /// </summary>
        private void Bootstrapper_CacheVerifyComplete(object sender, CacheVerifyCompleteEventArgs e)
        {
            LogManager.SymeVio.WriteInfo("Bootstrapper_CacheVerifyComplete: packageid={0} payload={1} status={2} result={3}",
                e.PackageId, e.PayloadId, e.Status, e.Result);

            if (e.Status != 0)
            {
                int retries = 0;
                downloadRetries.TryGetValue(e.PackageId, out retries);
                if ((retries > 0) && (retries < 3))
                {
                    e.Result = Result.TryAgain;
                    LogManager.SymeVio.WriteInfo("Bootstrapper_CacheVerifyComplete: trying again.");
                }
            }
        }

        /// <summary>
        /// A cancel reaches the engine by answering Cancel here; setting the flag alone does not
        /// stop it.
        /// </summary>
        private void Bootstrapper_CacheAcquireProgress(object sender, CacheAcquireProgressEventArgs e)
        {
            // Checked on every progress report, so a cancel takes effect at the next report of a
            // cache acquisition.
            if (cancelFlag)
            {
                LogManager.SymeVio.WriteInfo("Bootstrapper_CacheAcquireProgress: Detected cancel");
                e.Result = Result.Cancel;
            }
        }

        /// <summary>
        /// Same retry rule as the other cache handlers, keyed by the package or container id that
        /// ResolveSource counted.
        /// </summary>
        private void Bootstrapper_CacheAcquireComplete(object sender, CacheAcquireCompleteEventArgs e)
        {
            LogManager.SymeVio.WriteInfo("Bootstrapper_CacheAcquireComplete: PackageOrContainerId={0} payload={1} status={2} result={3}",
                e.PackageOrContainerId, e.PayloadId, e.Status, e.Result);
            if (e.Status != 0)
            {
                int retries = 0;
                downloadRetries.TryGetValue(e.PackageOrContainerId, out retries);
                if ((retries > 0) && (retries < 3))
                {
                    e.Result = Result.Retry;
                    LogManager.SymeVio.WriteInfo("Bootstrapper_CacheAcquireComplete: trying again.");
                }
            }

        }


        /// <summary>
        /// Returns false instead of throwing, so Bootstrapper_DetectComplete can record a failure
        /// and release the Load task. Creates the layout folder when needed, then copies the one
        /// utility file.
        /// </summary>
        private bool CopyUtilityFiles(string originalSourceFolder, string layoutDirectory)
        {
            try
            {
                if (!Directory.Exists(layoutDirectory))
                {
                    Directory.CreateDirectory(layoutDirectory);
                }

                CopyOneUtilityFile(originalSourceFolder, layoutDirectory, "ServerCertificateWizard.exe");
            }
            catch (Exception e)
            {
                LogManager.SymeVio.WriteError("Exception: {0} - {1}", e, e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// A missing source file or an IO failure throws here and is caught by CopyUtilityFiles.
        /// </summary>
        private void CopyOneUtilityFile(string originalSourceFolder, string layoutDirectory, string fileName)
        {
            string source = Path.Combine(originalSourceFolder, fileName);
            string dest = Path.Combine(layoutDirectory, fileName);
            LogManager.SymeVio.WriteInfo("Manual copy: {0} -> {1}", source, dest);
            // File.Copy with overwrite replaces a copy left in the layout folder by an earlier run.
            File.Copy(source, dest, true);
        }
    }
}
