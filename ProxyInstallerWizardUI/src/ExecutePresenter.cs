/*
 * Runs the install stage of a WiX managed bootstrapper wizard. The constructor copies the model's
 * choices into engine string variables. Load runs on a worker task: it stores encoded resume and
 * database contexts, subscribes to engine events, calls Apply, and blocks on a manual-reset event
 * until ApplyComplete sets it. The event handlers turn engine callbacks into progress-view text,
 * error dialogs and retry, download or cancel answers. Failures are kept in
 * gotEngineOperationError and executeError, which Load rethrows once the handlers are detached.
 * cancelFlag is shared with Cancel and with every begin/progress handler, and downloadRetries
 * links ResolveSource's download count to the three cache-complete handlers.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Proxy.Log;
using ProxyHelperManaged;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ProxyInstallerWizardUI
{
    /// <summary>
    /// Presenter for the wizard page that applies the bundle; the page's task outcome (success,
    /// failure or cancellation) comes from the exception Load's task ends with.
    /// </summary>
    public class ExecutePresenter : WizardPagePresenter
    {
        private IGWSystemInstallationModel gwModel;
        private IProgressView view;
        private INotificationView notificationView;        
        /// <summary>
        /// Manual-reset event created in Load; set by ApplyComplete, or by Load itself when cancel
        /// came before Apply, and waited on by both Load and Cancel.
        /// </summary>
        private EventWaitHandle engineOperationComplete;
        /// <summary>
        /// Set together with executeError by any handler that records a failure; Load throws
        /// executeError when this is true, ahead of checking cancelFlag.
        /// </summary>
        private bool gotEngineOperationError = false;
        private Exception executeError = null;
        /// <summary>
        /// Set by Cancel or by ResolveSource when the user declines a retry; the acquire and
        /// execute begin/progress handlers answer Result.Cancel while it is true.
        /// </summary>
        private bool cancelFlag = false;
        /// <summary>
        /// Becomes true only inside the lock, right before Apply; Cancel waits on
        /// engineOperationComplete only when it is true, since otherwise nothing would ever set the
        /// event for it.
        /// </summary>
        private bool isExecuting = false;
        /// <summary>
        /// Holds the action name parsed from the last MSI ActionStart message so later ActionData
        /// messages can be prefixed with it.
        /// </summary>
        private string lastMsiActionStartMessage;
        /// <summary>
        /// Keyed by bundle package id, compared with the default case-sensitive string comparer
        /// against e.PackageId in ExecutePackageComplete.
        /// </summary>
        private Dictionary<string, IPackageSpecificExecuteProcessing> packageSpecificExecuteProcessing;
        /// <summary>
        /// Per package-or-container count of how many times ResolveSource has been asked to resolve
        /// a source that has a download URL; cleared at ApplyBegin.
        /// </summary>
        private Dictionary<string, int> downloadRetries;

        /// <summary>
        /// The view may be null, so every later view update is guarded; the notification view and
        /// model are used unguarded and must be supplied.
        /// </summary>
        public ExecutePresenter(IProgressView View, INotificationView NotificationView, IGWSystemInstallationModel GWModel)
        {
            PageName = "Execute";
            PageDescription = "";            
            this.gwModel = GWModel;
            this.gotEngineOperationError = false;
            this.cancelFlag = false;
            isExecuting = false;

            LogManager.SymeVio.WriteInfo("");

            this.view = View;
            if (this.view != null)
            {
                this.view.MajorTask = "Initializing";
                this.view.MajorTaskMessage = "";
                this.view.MajorTaskPercentage = 0;
                this.view.MinorTask = "";
                this.view.MinorTaskMessage = "";
                this.view.MinorTaskPercentage = 0;
                this.view.ProgressIsIndeterminate = false;
            }

            this.notificationView = NotificationView;

            // Needs gwModel assigned above, as it reads every value from the model and writes it
            // into the engine before Load calls Apply.
            SetBundleVariables();
            lastMsiActionStartMessage = "";

            // Initialize the package-specific handling
            packageSpecificExecuteProcessing = new Dictionary<string, IPackageSpecificExecuteProcessing>();
            // Only the "sqlexpress" package gets post-execute processing; other package ids are
            // skipped by the ContainsKey test.
            packageSpecificExecuteProcessing["sqlexpress"] = new SQLExpressExecuteProcessing(this.gwModel);

            downloadRetries = new Dictionary<string, int>();
        }

        /// <summary>
        /// The returned task ends normally only when Apply completed with no recorded failure and
        /// no cancel; otherwise it faults with executeError, OperationCanceledException, or a
        /// FailInstallException wrapping whatever went wrong while setting up or running Apply.
        /// </summary>
        public override Task Load()
        {
            LogManager.SymeVio.WriteInfo("ExecutePresenter.Load()");
            return Task.Factory.StartNew(() =>
            {
                LogManager.SymeVio.WriteInfo("ExecutePresenter.Load() - in task");

                // Runs before the try block, so an exception from it reaches the task unwrapped
                // and no handlers have been attached yet.
                GenerateContextForResume();

                try
                {
                    // The event is manual-reset, so one Set releases every waiting thread and
                    // stays signalled.
                    engineOperationComplete = new EventWaitHandle(false, EventResetMode.ManualReset);

                    // Hook up all the events related to execution
                    gwModel.Bootstrapper.ExecuteProgress += Bootstrapper_ExecuteProgress;
                    // Handlers are attached before Apply so no engine callback is missed; the
                    // finally block detaches the same set even when a step in between throws.
                    gwModel.Bootstrapper.Progress += Bootstrapper_Progress;
                    gwModel.Bootstrapper.ExecuteMsiMessage += Bootstrapper_ExecuteMsiMessage;                    
                    gwModel.Bootstrapper.ExecutePackageComplete += Bootstrapper_ExecutePackageComplete;
                    gwModel.Bootstrapper.Error += Bootstrapper_Error;
                    gwModel.Bootstrapper.ApplyBegin += Bootstrapper_ApplyBegin;
                    gwModel.Bootstrapper.ApplyComplete += Bootstrapper_ApplyComplete;
                    gwModel.Bootstrapper.ResolveSource += Bootstrapper_ResolveSource;
                    gwModel.Bootstrapper.CacheAcquireBegin += Bootstrapper_CacheAcquireBegin;
                    gwModel.Bootstrapper.CacheAcquireProgress += Bootstrapper_CacheAcquireProgress;
                    gwModel.Bootstrapper.ExecuteBegin += Bootstrapper_ExecuteBegin;
                    gwModel.Bootstrapper.CacheAcquireComplete += Bootstrapper_CacheAcquireComplete;
                    gwModel.Bootstrapper.CacheVerifyComplete += Bootstrapper_CacheVerifyComplete;
                    gwModel.Bootstrapper.CachePackageComplete += Bootstrapper_CachePackageComplete;
                    
                    // Generate DB helper context
                    GenerateDbInstallerContext();

                    // Shares the lock with Cancel: either Cancel got there first and Apply is
                    // skipped, or isExecuting is already true when Cancel tests it.
                    lock (this)
                    {
                        if (!cancelFlag)
                        {
                            isExecuting = true;
                            LogManager.SymeVio.WriteInfo("ExecutePresenter.Load() - Apply");
                            // Completion is reported through the ApplyComplete handler, which sets
                            // the event this method waits on below.
                            this.gwModel.Bootstrapper.Engine.Apply(notificationView.WindowHandle);
                        }
                        else
                        {
                            LogManager.SymeVio.WriteInfo("Operation canceled");
                            // Sets the event itself because ApplyComplete will never fire when
                            // Apply is skipped, and the WaitOne below would otherwise block for
                            // good.
                            engineOperationComplete.Set();
                        }
                    }
                    
                    LogManager.SymeVio.WriteInfo("ExecutePresenter.Load() - Waiting for apply complete");
                    // Blocks the worker thread with no timeout; only ApplyComplete or the cancel
                    // branch above releases it.
                    engineOperationComplete.WaitOne();                    
                } catch (Exception e)
                {
                    LogManager.SymeVio.WriteInfo("ExecutePresenter.Load() - Exception: {0}", e.Message);
                    // Every exception in setup, Apply or the wait is wrapped, so callers see a
                    // FailInstallException and the finally block still detaches the handlers.
                    throw new FailInstallException(e);
                }
                finally
                {
                    // Unhook event handlers
                    gwModel.Bootstrapper.ExecuteProgress -= Bootstrapper_ExecuteProgress;
                    gwModel.Bootstrapper.Progress -= Bootstrapper_Progress;
                    gwModel.Bootstrapper.ExecuteMsiMessage -= Bootstrapper_ExecuteMsiMessage;                    
                    gwModel.Bootstrapper.ExecutePackageComplete -= Bootstrapper_ExecutePackageComplete;
                    gwModel.Bootstrapper.Error -= Bootstrapper_Error;
                    gwModel.Bootstrapper.ApplyBegin -= Bootstrapper_ApplyBegin;
                    gwModel.Bootstrapper.ApplyComplete -= Bootstrapper_ApplyComplete;
                    gwModel.Bootstrapper.ResolveSource -= Bootstrapper_ResolveSource;
                    gwModel.Bootstrapper.CacheAcquireBegin -= Bootstrapper_CacheAcquireBegin;
                    gwModel.Bootstrapper.CacheAcquireProgress -= Bootstrapper_CacheAcquireProgress;
                    gwModel.Bootstrapper.ExecuteBegin -= Bootstrapper_ExecuteBegin;
                    gwModel.Bootstrapper.CacheAcquireComplete -= Bootstrapper_CacheAcquireComplete;
                    gwModel.Bootstrapper.CacheVerifyComplete -= Bootstrapper_CacheVerifyComplete;
                    gwModel.Bootstrapper.CachePackageComplete -= Bootstrapper_CachePackageComplete;
                }

                LogManager.SymeVio.WriteInfo("ExecutePresenter.Load() - Apply complete, gotApplyError={0}, cancelFlag={1}", gotEngineOperationError, cancelFlag);

                // Check for error
                if (gotEngineOperationError)
                {
                    // Checked before cancelFlag; a cancel that ApplyComplete saw as Result.Cancel
                    // or Abort already left an OperationCanceledException here, so it leaves
                    // through this branch.
                    throw executeError;
                }
                else if (cancelFlag)
                {
                    // Reached when cancel was requested but no handler recorded an error, for
                    // example when Apply was skipped because Cancel ran first.
                    throw new OperationCanceledException();
                }
            });
        }

        /// <summary>
        /// Sets cancelFlag under the lock and, when Apply is running, waits for ApplyComplete; the
        /// engine only learns of the cancel at its next callback that answers Result.Cancel.
        /// </summary>
        public override Task Cancel()
        {
            LogManager.SymeVio.WriteInfo("ExecutePresenter.Cancel");

            // Kick off the cancel action
            return Task.Factory.StartNew(() =>
            {
                lock (this)
                {
                    cancelFlag = true;
                    if (isExecuting)
                    {
                        // Set the busy message, if we're still executing
                        notificationView.ShowBusyMessage("Cancelling...");

                        // Wait for the main action to wrap up
                        LogManager.SymeVio.WriteInfo("ExecutePresenter.Cancel: Waiting for current operation to complete");
                        // Returns at once if ApplyComplete has already signalled, because the
                        // event is manual-reset and stays set.
                        engineOperationComplete.WaitOne();
                        LogManager.SymeVio.WriteInfo("ExecutePresenter.Cancel: operation completed");
                    }
                }
            });
        }


        /// <summary>
        /// Shows the engine's error in a dialog whose buttons and icon come from the UI hint, and
        /// hands the user's choice back to the engine as e.Result.
        /// </summary>
        private void Bootstrapper_Error(object sender, ErrorEventArgs e)
        {
            LogManager.SymeVio.WriteInfo("Bootstrapper_Error: {0} {1} {2} {3}", e.PackageId, e.ErrorMessage, e.ErrorCode, e.UIHint);
            // The joined data is added in brackets only when it differs from the message; for
            // example, Data of "a","b" gives the suffix " [a,b]", while a single entry equal to
            // the message adds nothing.
            string errorData = String.Join(",", e.Data);
            MessageBoxButtons uiHintButtons;
            MessageBoxIcon uiHintIcon;

            ConvertUIHint(e.UIHint, out uiHintButtons, out uiHintIcon);

            string errorString = "";
            if (errorData != e.ErrorMessage)
            {
                errorString = string.Format("Package {0} reported an error: {1} [{2}]", e.PackageId, e.ErrorMessage, errorData);                
            } else
            {
                errorString = string.Format("Package {0} reported an error: {1}", e.PackageId, e.ErrorMessage);
            }
            // The text goes in as the argument of a "{0}" format, so braces in the engine's
            // message are not read as format items.
            int retValue = notificationView.ShowError(uiHintButtons, uiHintIcon, "{0}", errorString);
            LogManager.SymeVio.WriteInfo("Bootstrapper_Error: ShowError returned {0}", retValue);

            // The integer from ShowError is cast directly to Result, so it must use the same
            // numbering as the engine's Result values.
            e.Result = (Result)retValue;
        }

        /// <summary>
        /// Only ActionStart and ActionData messages change the view; every other message type is
        /// logged and otherwise ignored.
        /// </summary>
        private void Bootstrapper_ExecuteMsiMessage(object sender, ExecuteMsiMessageEventArgs e)
        {
            LogManager.SymeVio.WriteInfo("Bootstrapper_ExecuteMsiMessage: {0} {1} {2}", e.PackageId, e.MessageType, e.Message);
            
            // Action start messages
            if (e.MessageType == InstallMessage.ActionStart)
            {
                // Parse the message for the action name
                lastMsiActionStartMessage = ParseMsiActionStart(e.Message);
                if (this.view != null)
                {
                    this.view.MinorTaskMessage = lastMsiActionStartMessage;
                }
            }
            else if (e.MessageType == InstallMessage.ActionData)
            {
                // Action progress messages
                if (e.Data.Count > 0 && this.view != null)
                {
                    // Only the first data field is shown; for example, action "Copying new files"
                    // with data "C:\a.dll" shows "Copying new files: C:\a.dll".
                    this.view.MinorTaskMessage = string.Format("{0}: {1}", lastMsiActionStartMessage, e.Data[0]);
                }
            }
        }


        /// <summary>
        /// Strips the timestamp and the action name from an MSI ActionStart line; for example,
        /// "Action 12:34:56: InstallFiles. Copying new files" gives "InstallFiles. Copying new
        /// files" from the first pattern and "Copying new files" from the second. A message the
        /// first pattern does not match is returned unchanged.
        /// </summary>
        private string ParseMsiActionStart(string Message)
        {
            Regex reg = new System.Text.RegularExpressions.Regex(@"Action\s+\d{1,2}:\d\d:\d\d:\s+(.*)");
            Match match = reg.Match(Message);
            if (match.Success && match.Groups.Count > 1)
            {
                // Extract the group
                match = reg.Match(Message);
                string retStr = match.Groups[1].Value;

                Regex reg2 = new Regex(@"[^.]+\.\s(.*)");
                match = reg2.Match(retStr);
                if (match.Groups.Count > 1)
                {
                    retStr = match.Groups[1].Value;
                }

                return retStr;
            }
            else
            {
                return Message;
            }            
        }

        /// <summary>
        /// Each account gets its name and password only when its IsSet flag is true, and otherwise
        /// empty strings, with the matching ACCOUNTISSET variable holding "1" or "".
        /// </summary>
        private void SetBundleVariables()
        {
            LogManager.SymeVio.WriteInfo("Setting up bundle variables");

            // Setup all the bundle variables so that installers and resume can use the installation context
            IBootstrapperEngineWrapper eng = gwModel.Bootstrapper.Engine;
            eng.SetStringVariable("GWSACCOUNTNAME", gwModel.GatewayUserIsSet ? gwModel.GatewayUserAccount : "");
            eng.SetStringVariable("GWSPASSWORD", gwModel.GatewayUserIsSet ? gwModel.GatewayUserPassword : "");
            eng.SetStringVariable("GWSACCOUNTISSET", gwModel.GatewayUserIsSet ? "1" : "");
            // License keys and ports are joined with commas, so ports 80 and 443 are stored as
            // "80,443".
            eng.SetStringVariable("GWSLICENSEKEYS", string.Join(",", gwModel.GatewayLicenseKeys));
            
            eng.SetStringVariable("WCACCOUNTNAME", gwModel.WebConsoleUserIsSet ? gwModel.WebConsoleUserAccount : "");
            eng.SetStringVariable("WCPASSWORD", gwModel.WebConsoleUserIsSet ? gwModel.WebConsoleUserPassword : "");
            eng.SetStringVariable("WCACCOUNTISSET", gwModel.WebConsoleUserIsSet ? "1" : "");
            
            eng.SetStringVariable("PIMACCOUNTNAME", gwModel.PIMUserIsSet ? gwModel.PIMUserAccount : "");
            eng.SetStringVariable("PIMPASSWORD", gwModel.PIMUserIsSet ? gwModel.PIMUserPassword : "");
            eng.SetStringVariable("PIMACCOUNTISSET", gwModel.PIMUserIsSet ? "1" : "");

            eng.SetStringVariable("SQL_SERVER", gwModel.Sql.SqlServerAndInstance);
            eng.SetStringVariable("SQL_DATABASE", gwModel.Sql.SqlDatabaseName);
            eng.SetStringVariable("SQL_USERNAME", gwModel.Sql.authUsername);
            eng.SetStringVariable("SQL_PASSWORD", gwModel.Sql.authPassword);
            // Enum values are written as their integer value, not their name.
            eng.SetStringVariable("SQL_AUTHENTICATION", ((int)gwModel.Sql.authType).ToString());

            eng.SetStringVariable("PREFERRED_FQDN", gwModel.PreferredFQDN);
            eng.SetStringVariable("CERTIFICATE_THUMBPRINT", gwModel.CertificateThumbprint);

            eng.SetStringVariable("GWSSSLPORT", gwModel.GatewaySSLProtocolPort.ToString());
            eng.SetStringVariable("WEBSITEPORTS", string.Join(",", gwModel.WebSitePorts));
            eng.SetStringVariable("ONDEMANDACCESSMODE", ((int)gwModel.OnDemandApplicationAccess).ToString());
        }

        /// <summary>
        /// Clearing the counts gives each Apply a fresh budget of three downloads per package or
        /// container.
        /// </summary>
        private void Bootstrapper_ApplyBegin(object sender, ApplyBeginEventArgs e)
        {
            LogManager.SymeVio.WriteInfo("Bootstrapper_ApplyBegin Result: {0}", e.Result);
            downloadRetries.Clear();
        }

        /// <summary>
        /// Chooses the error Load will throw: a Cancel or Abort result always overwrites any
        /// earlier error, a raw result of -1 also overwrites it, and a nonzero status is recorded
        /// only if no handler recorded a failure first.
        /// </summary>
        private void Bootstrapper_ApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            LogManager.SymeVio.WriteInfo("Bootstrapper_ApplyComplete: {0} {1} {2}", e.Restart, e.Result, e.Status);

            if (e.Result == Result.Cancel || e.Result == Result.Abort)
            {
                gotEngineOperationError = true;
                executeError = new OperationCanceledException();
            }
            else if ((int)e.Result == -1)
            {
                gotEngineOperationError = true;
                executeError = new FailInstallException(new Exception());
            }
            else if ((int)e.Status != 0)
            {                
                // Keeps the more specific message already recorded by a package or cache handler
                // instead of replacing it with the bare status code.
                if (!gotEngineOperationError && executeError == null)
                {
                    gotEngineOperationError = true;
                    executeError = new FailInstallException(new Win32Exception(e.Status));
                }
            }

            // Check on restart
            if (e.Restart == ApplyRestart.RestartInitiated)
            {
                this.gwModel.RestartRequired = RestartMode.RestartWithResume;
            }
            else if (e.Restart == ApplyRestart.RestartRequired)
            {
                this.gwModel.RestartRequired = RestartMode.RestartAfterComplete;
            }

            // Must come last so that Load, once woken, reads the final error and restart state.
            engineOperationComplete.Set();
        }

        /// <summary>
        /// Only logs; cancel is not checked here, so it is answered through the execute and acquire
        /// handlers.
        /// </summary>
        private void Bootstrapper_Progress(object sender, ProgressEventArgs e)
        {
            LogManager.SymeVio.WriteInfo("Bootstrapper_Progress");            
        }

        /// <summary>
        /// Defaults to "Installing" for any mode not listed below and resets all percentages and
        /// messages for the new phase.
        /// </summary>
        private void Bootstrapper_ExecuteBegin(object sender, ExecuteBeginEventArgs e)
        {
            if (this.view != null)
            {
                // Construct the execute message
                this.view.MajorTask = "Installing";
                if (gwModel.InstallationMode == InstallationModeEnum.Remove)
                {
                    this.view.MajorTask = "Removing";
                } else if (gwModel.InstallationMode == InstallationModeEnum.Upgrade)
                {
                    this.view.MajorTask = "Upgrading";
                } else if (gwModel.InstallationMode == InstallationModeEnum.Existing ||
                    gwModel.InstallationMode == InstallationModeEnum.Modify)
                {
                    this.view.MajorTask = "Modifying";
                }

                this.view.MajorTaskMessage = "";
                this.view.MajorTaskPercentage = 0;
                this.view.MinorTask = "";
                this.view.MinorTaskMessage = "";
                this.view.MinorTaskPercentage = 0;
            }
        }

        /// <summary>
        /// Returning Result.Cancel here is how a cancel requested while a package runs reaches the
        /// engine.
        /// </summary>
        private void Bootstrapper_ExecuteProgress(object sender, ExecuteProgressEventArgs e)
        {
            LogManager.SymeVio.WriteInfo("Bootstrapper_ExecuteProgress: {0} progress={1}% overall={2}%", e.PackageId, e.ProgressPercentage, e.OverallPercentage);

            if (this.view != null)
            {
                this.view.MinorTask = "Package: " + gwModel.GetBestPackageDescription(e.PackageId);
                this.view.MinorTaskMessage = "";
                this.view.MajorTaskPercentage = e.OverallPercentage;
                this.view.MinorTaskPercentage = e.ProgressPercentage;
            }

            // Check for cancel
            if (cancelFlag)
            {
                LogManager.SymeVio.WriteInfo("Bootstrapper_ExecuteProgress: Cancel detected");
                e.Result = Result.Cancel;
            }
        }

        /// <summary>
        /// A nonzero exit status records a FailInstallException that names the package and carries
        /// a Win32Exception of the status; it shows a dialog and returns without changing e.Result
        /// or marking the task complete.
        /// </summary>
        private void Bootstrapper_ExecutePackageComplete(object sender, ExecutePackageCompleteEventArgs e)
        {
            LogManager.SymeVio.WriteInfo("Bootstrapper_ExecutePackageComplete: {0} restart={1} exit code={2}", e.PackageId, e.Restart, e.Status);

            // If we failed during execute, hand back the error
            if (e.Status != 0)
            {
                this.gotEngineOperationError = true;
                this.executeError = new FailInstallException(new Exception(string.Format("An error occurred while trying to install the package '{0}'.", this.gwModel.GetBestPackageDescription(e.PackageId)), new Win32Exception(e.Status)));
                Win32Exception theErr = new Win32Exception(e.Status);
                // The status is shown as eight hex digits, so a status of 5 appears as
                // "0x00000005" after the Win32 message text.
                this.notificationView.ShowError("Package '{0}' completed with an error: {1} (Error code 0x{2:x8})", this.gwModel.GetBestPackageDescription(e.PackageId), theErr.Message, e.Status);
                return;
            } else
            {
                // Hook after successful execution of specific packages
                try
                {
                    // Post-processing runs only after a package succeeds; if it throws, the engine
                    // is told through e.Result = Error, but no error is stored in the error flags.
                    if (packageSpecificExecuteProcessing.ContainsKey(e.PackageId))
                    {
                        packageSpecificExecuteProcessing[e.PackageId].PostExecute(e.PackageId, e.Result);
                    }
                } catch (Exception)
                {
                    e.Result = Result.Error;
                }               
            }

            // Update task complete
            if (this.view != null)
            {
                this.view.MinorTaskMessage = "Complete";
            }
        }


        /// <summary>
        /// Failures are retried only while the download count from ResolveSource is 1 or 2; a count
        /// of 0 (no download was ever attempted) or 3 and above records an error. For example, a
        /// first failed download leaves the count at 1 and gets Result.Retry, while a failure after
        /// the third download has the count at 3 and fails the install.
        /// </summary>
        private void Bootstrapper_CacheAcquireComplete(object sender, CacheAcquireCompleteEventArgs e)
        {
            LogManager.SymeVio.WriteInfo("Bootstrapper_CacheAcquireComplete: {0} {1} {2}", e.PayloadId, e.Result, e.Status);
            
            // Check for error
            if (e.Status != 0)
            {
                int tryCount = 0;
                // TryGetValue leaves tryCount at 0 when there is no entry, which counts as no
                // retry budget.
                downloadRetries.TryGetValue(e.PackageOrContainerId, out tryCount);

                if (tryCount > 0 && tryCount < 3)
                {
                    e.Result = Result.Retry;
                    LogManager.SymeVio.WriteInfo("Bootstrapper_CacheAcquireComplete: trying again.");
                    return;
                }

                this.gotEngineOperationError = true;
                this.executeError = new FailInstallException(new Exception(string.Format("An error occurred while trying to acquire/copy the package '{0}'.", this.gwModel.GetBestPackageDescription(e.PackageOrContainerId)), new Win32Exception(e.Status)));
                Win32Exception theErr = new Win32Exception(e.Status);
                this.notificationView.ShowError("Error while acquiring package: {0}: {1} (Error code 0x{2:x8})", this.gwModel.GetBestPackageDescription(e.PackageOrContainerId), theErr.Message, e.Status);
                return;
            }

            // Update task status
            if (this.view != null)
            {
                this.view.MinorTaskMessage = "Complete";
            }
        }

        /// <summary>
        /// Same retry rule as acquire, but the count is looked up by e.PackageId and the answer is
        /// Result.TryAgain; a count is found only when ResolveSource recorded it under the same id.
        /// </summary>
        private void Bootstrapper_CacheVerifyComplete(object sender, CacheVerifyCompleteEventArgs e)
        {
            LogManager.SymeVio.WriteInfo("Bootstrapper_CacheVerifyComplete: {0} {1} {2}", e.PayloadId, e.Result, e.Status);

            // Check for error
            if (e.Status != 0)
            {
                int tryCount = 0;
                downloadRetries.TryGetValue(e.PackageId, out tryCount);

                if (tryCount > 0 && tryCount < 3)
                {
                    e.Result = Result.TryAgain;
                    LogManager.SymeVio.WriteInfo("Bootstrapper_CacheVerifyComplete: trying again.");
                    return;
                }

                this.gotEngineOperationError = true;
                this.executeError = new FailInstallException(new Exception(string.Format("An error occurred while trying to verify the integrity of the package '{0}'.", this.gwModel.GetBestPackageDescription(e.PackageId)), new Win32Exception(e.Status)));
                Win32Exception theErr = new Win32Exception(e.Status);
                this.notificationView.ShowError("Error while verifying the integrity of package '{0}': {1} (Error code 0x{2:x8})", this.gwModel.GetBestPackageDescription(e.PackageId), theErr.Message, e.Status);
                return;
            }

            // Update task status
            if (this.view != null)
            {
                this.view.MinorTaskMessage = "Complete";
            }
        }

        /// <summary>
        /// Same retry rule as the other cache handlers, looked up by e.PackageId and answered with
        /// Result.Retry.
        /// </summary>
        private void Bootstrapper_CachePackageComplete(object sender, CachePackageCompleteEventArgs e)
        {
            LogManager.SymeVio.WriteInfo("Bootstrapper_CachePackageComplete: packageid={0} status={1} result={2}", 
                                        e.PackageId, e.Status, e.Result);

            if (e.Status != 0)
            {
                int tryCount = 0;
                downloadRetries.TryGetValue(e.PackageId, out tryCount);

                if (tryCount > 0 && tryCount < 3)
                {
                    e.Result = Result.Retry;
                    LogManager.SymeVio.WriteInfo("Bootstrapper_CachePackageComplete: trying again.");
                    return;
                }

                this.gotEngineOperationError = true;
                this.executeError = new FailInstallException(new Exception(string.Format("An error occurred while trying to cache a specific package '{0}'.", this.gwModel.GetBestPackageDescription(e.PackageId)), new Win32Exception(e.Status)));
                Win32Exception theErr = new Win32Exception(e.Status);
                this.notificationView.ShowError("Error while trying to cache a specific package '{0}': {1} (Error code 0x{2:x8})", this.gwModel.GetBestPackageDescription(e.PackageId), theErr.Message, e.Status);
                return;
            }

            // Update task status
            if (this.view != null)
            {
                this.view.MinorTaskMessage = "Complete";
            }
        }

        
        /// <summary>
        /// Chooses where the engine should fetch a missing payload: download it while the budget
        /// lasts, point an attached container back at the bundle's original path, or ask the user
        /// whether to retry or cancel.
        /// </summary>
        private void Bootstrapper_ResolveSource(object sender, ResolveSourceEventArgs e)
        {
            LogManager.SymeVio.WriteInfo("Bootstrapper_ResolveSource: packageid={0} payloadid={1} localsource={2} downloadsource={3}",
                                        e.PackageOrContainerId, e.PayloadId, e.LocalSource, e.DownloadSource);

            // Check if the file was not found and try getting from download source, if it's available
            if (!string.IsNullOrEmpty(e.DownloadSource))
            {
                // Check the retry count
                int retryCount = 0;
                downloadRetries.TryGetValue(e.PackageOrContainerId, out retryCount);
                // The count goes up before the test, so the first three calls (stored 1, 2, 3)
                // answer Download; the fourth finds 3, stores 4 and answers Ok instead.
                downloadRetries[e.PackageOrContainerId] = retryCount + 1;

                if (retryCount < 3)
                {
                    LogManager.SymeVio.WriteInfo("Bootstrapper_ResolveSource: Will download");
                    e.Result = Result.Download;
                }
                else
                {
                    LogManager.SymeVio.WriteInfo("Bootstrapper_ResolveSource: Tried to download too many times.");
                    e.Result = Result.Ok;
                }
                return;
            }

            // Get the expected source of the attached container so we can see if this is really a simple failure
            // or if we're resuming and the setup package is no longer in it's original location.
            if (e.PackageOrContainerId == "WixAttachedContainer")
            {
                string wixBundleOriginalSource = "";
                try
                {
                    // Any exception is swallowed, leaving an empty path that is then compared and
                    // passed on as is.
                    wixBundleOriginalSource = gwModel.Bootstrapper.Engine.GetStringVariable("WixBundleOriginalSource");
                } catch (Exception)
                {
                }
                LogManager.SymeVio.WriteInfo("Bootstrapper_ResolveSource: wixBundleOriginalSource={0}", wixBundleOriginalSource);

                // Check if we have the original location, and if we're trying to resume from another location
                if (e.LocalSource != wixBundleOriginalSource)
                {
                    // Switch to the original location
                    gwModel.Bootstrapper.Engine.SetLocalSource(e.PackageOrContainerId, e.PayloadId, wixBundleOriginalSource);
                    e.Result = Result.Retry;
                }
                else
                {
                    if (notificationView.ShowError(MessageBoxButtons.RetryCancel, MessageBoxIcon.Question, "Unable to find package {0}. Click Retry to try again, or Cancel to abort the installation.", wixBundleOriginalSource) == (int)System.Windows.Forms.DialogResult.Retry)
                    {
                        gwModel.Bootstrapper.Engine.SetLocalSource(e.PackageOrContainerId, e.PayloadId, wixBundleOriginalSource);
                        e.Result = Result.Retry;
                    }
                    else
                    {
                        e.Result = Result.Abort;
                    }                    
                }
            }
            else
            {
                LogManager.SymeVio.WriteInfo("Bootstrapper_ResolveSource: download sourceError, not found");

                // The result is set to None first and then replaced by the user's choice below.
                e.Result = Result.None;

                // Notify the user
                if (notificationView.ShowError(MessageBoxButtons.RetryCancel, MessageBoxIcon.Question, "Unable to find package file {0} for package id {1}. Click Retry to try again, or Cancel to abort the installation.", e.LocalSource, e.PackageOrContainerId) == (int)System.Windows.Forms.DialogResult.Retry)
                {
                    // Yes, retry
                    e.Result = Result.Retry;
                }
                else
                {
                    // Setting cancelFlag makes the later begin and progress callbacks answer
                    // Cancel as well.
                    cancelFlag = true;
                    e.Result = Result.Cancel;
                }
            }
        }

        /// <summary>
        /// The minor bar is rounded to the nearest whole percent; for example, 1 of 3 bytes gives
        /// 33.33 + 0.5 truncated to 33, and 2 of 3 gives 67. A Total of 0 does not throw, because
        /// the division is done in double.
        /// </summary>
        private void Bootstrapper_CacheAcquireProgress(object sender, CacheAcquireProgressEventArgs e)
        {
            LogManager.SymeVio.WriteInfo("Bootstrapper_CacheAcquireProgress: overall={0}% progress={1}/{2} bytes", e.OverallPercentage,
                e.Progress, e.Total);

            // Set the task's percentage
            if (this.view != null)
            {
                this.view.MinorTaskPercentage = (int)((double)e.Progress / (double)e.Total * 100.0 + 0.5);
                this.view.MajorTaskPercentage = e.OverallPercentage;
            }

            // Check for cancel
            if (cancelFlag)
            {
                LogManager.SymeVio.WriteInfo("Bootstrapper_CacheAcquireProgress: Detected cancel");
                e.Result = Result.Cancel;
            }
        }

        /// <summary>
        /// Maps the cache operation to a verb for the minor message, with "Acquiring" for any other
        /// value, and restarts the major bar at 0 for the acquire phase.
        /// </summary>
        private void Bootstrapper_CacheAcquireBegin(object sender, CacheAcquireBeginEventArgs e)
        {
            LogManager.SymeVio.WriteInfo("Bootstrapper_CacheAcquireBegin: {0} {1} {2}", e.Operation, e.PackageOrContainerId, e.Source);

            // Notify for progress
            if (this.view != null)
            {
                string operationString = "";

                switch (e.Operation)
                {
                    case CacheOperation.Copy:
                        operationString = "Copying";
                        break;
                    case CacheOperation.Download:
                        operationString = "Downloading";
                        break;
                    case CacheOperation.Extract:
                        operationString = "Extracting";
                        break;
                    default:
                        operationString = "Acquiring";
                        break;
                }

                this.view.MajorTask = "Acquiring Packages";
                this.view.MinorTask = gwModel.GetBestPackageDescription(e.PackageOrContainerId);
                this.view.MinorTaskMessage = operationString;
                this.view.MajorTaskPercentage = 0;
            }

            // Check for cancel
            if (cancelFlag)
            {
                LogManager.SymeVio.WriteInfo("Bootstrapper_CacheAcquireBegin: Detected cancel");
                e.Result = Result.Cancel;
            }

        }

        /// <summary>
        /// The low four bits become the buttons and the next four the icon; for example, 0x35 gives
        /// MessageBoxButtons.RetryCancel (5) and MessageBoxIcon.Exclamation (0x30).
        /// </summary>
        private void ConvertUIHint(int UIHint, out MessageBoxButtons MBButtons, out MessageBoxIcon MBIcon)
        {
            MBButtons = (MessageBoxButtons)(UIHint & 0x0f);
            MBIcon = (MessageBoxIcon)(UIHint & 0xf0);
        }

        /// <summary>
        /// Packs the SQL connection settings into one encoded engine variable; the secret
        /// certificate thumbprint is added only when it is neither null nor empty.
        /// </summary>
        private void GenerateDbInstallerContext()
        {
            LogManager.SymeVio.WriteInfo("ExecutePresenter.GenerateDbInstallerContext()");

            InstallUtil util = new InstallUtil();
            Dictionary<string, string> context = new Dictionary<string, string>();

            context.Add("PROXY_SQLSERVER_SERVER", gwModel.Sql.SqlServerAndInstance);
            context.Add("PROXY_SQLSERVER_DATABASE", gwModel.Sql.SqlDatabaseName);
            context.Add("PROXY_SQLSERVER_AUTHENTICATION", ((int)gwModel.Sql.authType).ToString());
            context.Add("PROXY_SQLSERVER_USERNAME", gwModel.Sql.authUsername);
            context.Add("PROXY_SQLSERVER_PASSWORD", gwModel.Sql.authPassword);
            if (gwModel.SecretCertThumbprint != null && gwModel.SecretCertThumbprint != "")
            {
                context.Add("PROXY_SECRETCERTTHUMBPRINT", gwModel.SecretCertThumbprint);
            }

            LogManager.SymeVio.WriteInfo("ExecutePresenter.GenerateDbInstallerContext() encoding");

            // Store into the context variable for installation
            gwModel.Bootstrapper.Engine.SetStringVariable("PROXYDBINSTALLERCONTEXT", util.EncodeBundleContext(context));
        }

        /// <summary>
        /// Saves a wider snapshot of the wizard's choices for resuming after a restart; unlike
        /// SetBundleVariables, account names and passwords are stored whatever their IsSet flags
        /// say.
        /// </summary>
        private void GenerateContextForResume()
        {
            LogManager.SymeVio.WriteInfo("ExecutePresenter.GenerateContextForResume()");

            InstallUtil util = new InstallUtil();
            Dictionary<string, string> context = new Dictionary<string, string>();

            context.Add("PROXY_SQLSERVER_SERVER", gwModel.Sql.SqlServerAndInstance);
            context.Add("PROXY_SQLSERVER_DATABASE", gwModel.Sql.SqlDatabaseName);
            context.Add("PROXY_SQLSERVER_AUTHENTICATION", ((int)gwModel.Sql.authType).ToString());
            context.Add("PROXY_SQLSERVER_USERNAME", gwModel.Sql.authUsername);
            context.Add("PROXY_SQLSERVER_PASSWORD", gwModel.Sql.authPassword);
            context.Add("WCACCOUNTNAME", gwModel.WebConsoleUserAccount);
            context.Add("WCPASSWORD", gwModel.WebConsoleUserPassword);
            context.Add("WCACCOUNTISSET", gwModel.WebConsoleUserIsSet ? "1" : "");
            context.Add("PIMACCOUNTNAME", gwModel.PIMUserAccount);
            context.Add("PIMPASSWORD", gwModel.PIMUserPassword);
            context.Add("PIMACCOUNTISSET", gwModel.PIMUserIsSet ? "1" : "");
            context.Add("GWSACCOUNTNAME", gwModel.GatewayUserAccount);
            context.Add("GWSPASSWORD", gwModel.GatewayUserPassword);
            context.Add("GWSACCOUNTISSET", gwModel.GatewayUserIsSet ? "1" : "");
            context.Add("GWSLICENSEKEYS", String.Join(",", gwModel.GatewayLicenseKeys));
            // The trial flag is written as "true" or "false", while the ACCOUNTISSET entries and
            // INSTALLSQLEXPRESS use "1" or "", so readers must expect both encodings.
            context.Add("GWSTRIALLICENSESELECTED", gwModel.isTrialLicenseSelected ? "true" : "false");
            context.Add("USERREQLOCALGWS", ((int)gwModel.UserRequestedLocalGWSInstall).ToString());
            context.Add("USERREQLOCALWC", ((int)gwModel.UserRequestedLocalWCInstall).ToString());
            context.Add("USERREQLOCALPIM", ((int)gwModel.UserRequestedLocalPIMInstall).ToString());
            context.Add("BUNDLEINSTALLMODE", ((int)gwModel.InstallationMode).ToString());
            context.Add("PREFERREDFQDN", gwModel.PreferredFQDN);
            context.Add("ONDEMANDACCESS", ((int)gwModel.OnDemandApplicationAccess).ToString());
            context.Add("CERTIFICATE_THUMBPRINT", gwModel.CertificateThumbprint);
            context.Add("GATEWAYSSLPORT", gwModel.GatewaySSLProtocolPort.ToString());
            context.Add("WEBSITEPORTS", string.Join(",", gwModel.WebSitePorts));

            LogManager.SymeVio.WriteInfo("ExecutePresenter.GenerateContextForResume(): InstallationMode={0}",
                                        gwModel.InstallationMode);

            // Check if we're installing SQL - change this in the future if we add more packages that should be
            // resumeable.
            context.Add("INSTALLSQLEXPRESS", gwModel.InstallSqlExpress ? "1" : "");
            
            LogManager.SymeVio.WriteInfo("ExecutePresenter.GenerateContextForResume() encoding");

            // Store into the context variable for resume
            gwModel.Bootstrapper.Engine.SetStringVariable("PROXYBUNDLERESUMESTATE", util.EncodeBundleContext(context));
        }
    }
}
