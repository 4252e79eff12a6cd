/*
 * Runs the wizard's detection page. Load first reads local registry configuration, the common
 * certificate thumbprint, the local SQL Server instances and the IIS prerequisite state into the
 * shared model. It then starts the WiX bootstrapper's Detect from a background task and blocks on
 * a manual-reset event until a DetectComplete or Error callback sets it. While detection runs, the
 * callbacks write package states, installed versions and related-bundle upgrade data into the
 * model, and they may record an error that Load rethrows after unhooking them. Cancel uses the
 * same lock as Load, so a cancel can skip Detect entirely or make DetectPackageBegin cancel each
 * package.
 */
using Proxy.Log;
using ProxyDbHelper;
using ProxyHelperManaged;
using ProxyInterface;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static ProxyHelperManaged.CommonHelper;
using Microsoft.Win32;


namespace ProxyInstallerWizardUI
{
    /// <summary>
    /// Presenter for the component detection page; the model it fills is read by later wizard
    /// pages.
    /// </summary>
    public class DetectionPresenter : WizardPagePresenter
    {
        private IGWSystemInstallationModel model;
        private IProgressView view;
        private INotificationView notificationView;
        /// <summary>
        /// Manual-reset, so once set it stays signaled for both Load's task and a waiting Cancel
        /// until Load resets it on the next run.
        /// </summary>
        private EventWaitHandle detectCompleteEvent;
        /// <summary>
        /// Set by Cancel under the lock; DetectPackageBegin and Bootstrapper_Error read it without
        /// taking the lock.
        /// </summary>
        private Boolean cancelFlag;
        /// <summary>
        /// True only after Engine.Detect has been called, which tells Cancel whether it has to wait
        /// for the completion event.
        /// </summary>
        private Boolean isDetecting;
        /// <summary>
        /// Written by the bootstrapper callbacks and read by Load's task only after the completion
        /// event has been signaled.
        /// </summary>
        private Boolean gotError;
        /// <summary>
        /// The exception Load rethrows as is when gotError is set; it is not wrapped in
        /// FailInstallException.
        /// </summary>
        private Exception detectError;

        /// <summary>
        /// Create a DetectionPresenter.
        /// The logic for the detection page.
        /// </summary>
        /// <param name="View">View that will show working progress</param>
        /// <param name="Model">The shared data model</param>
        public DetectionPresenter(IProgressView View, INotificationView NotificationView,  IGWSystemInstallationModel Model)
        {
            this.isDetecting = false;
            this.cancelFlag = false;
            this.PageName = "Component Detection";
            this.PageDescription = "Looking for installed components";
            this.model = Model;
            this.view = View;
            // The view is optional; every write to it in this class is guarded by a null check.
            if (this.view != null)
            {
                this.view.MajorTask = "Welcome to the Gateway installation. Detecting installed components..";
                this.view.ProgressIsIndeterminate = true;
            }
            this.notificationView = NotificationView;
            // Created unsignaled, so Load's WaitOne blocks until a callback or the cancel branch
            // sets it.
            this.detectCompleteEvent = new EventWaitHandle(false, EventResetMode.ManualReset);

            LogManager.SymeVio.WriteInfo("DetectionPresenter");
        }

        /// <summary>
        /// Start detection of local product status
        /// </summary>
        /// <returns></returns>
        public override Task Load()
        {
            LogManager.SymeVio.WriteInfo("StartDetection");
            // Clears errors from an earlier Load so that a retried detection does not rethrow a
            // stale failure.
            gotError = false;
            detectError = null;
            // Same lock that Cancel takes, so resetting the flags cannot interleave with a cancel
            // request.
            lock (this)
            {
                cancelFlag = false;
                isDetecting = false;
                // A previous run leaves the event signaled; without this Reset, WaitOne would
                // return at once and skip waiting for detection.
                detectCompleteEvent.Reset();
            }

            // Runs detection on a thread-pool thread; anything thrown inside surfaces as a faulted
            // Task to whoever awaits Load.
            return Task.Factory.StartNew(() =>
            {
                LogManager.SymeVio.WriteInfo("Detection task started");

                try
                {
                    // In order to properly evaluate the state of all components we want to detect we need to
                    // process some local data first.
                    ReadProxyServerPackageConfiguration();
                    // The local registry and SQL data are loaded before the handlers are hooked,
                    // because the callbacks and later pages evaluate component state against it.
                    ReadProxyCommon();
                    LoadLocalSQLInstances();

                    // Hook interesting detection events
                    model.Bootstrapper.DetectComplete += Bootstrapper_DetectComplete;
                    model.Bootstrapper.DetectPackageComplete += Bootstrapper_DetectPackageComplete;
                    model.Bootstrapper.DetectRelatedMsiPackage += Bootstrapper_DetectRelatedMsiPackage;
                    model.Bootstrapper.DetectPackageBegin += Bootstrapper_DetectPackageBegin;
                    model.Bootstrapper.DetectRelatedBundle += Bootstrapper_DetectRelatedBundle;
                    model.Bootstrapper.DetectForwardCompatibleBundle += Bootstrapper_DetectForwardCompatibleBundle;
                    model.Bootstrapper.DetectPriorBundle += Bootstrapper_DetectPriorBundle;
                    model.Bootstrapper.Error += Bootstrapper_Error;


                    LogManager.SymeVio.WriteInfo("Starting detection");

                    // Pass WCOS dynamic prereq state to bootstrapper
                    DetectWCOSFeatures();

                    // Checking the flag and starting Detect happen under one lock, so a Cancel
                    // either prevents Detect or arrives after isDetecting is true and waits for
                    // completion.
                    lock (this)
                    {
                        // If Cancel already won the lock, Detect is skipped and the event is set
                        // here so the WaitOne below does not hang.
                        if (this.cancelFlag == false)
                        {
                            this.isDetecting = true;
                            model.Bootstrapper.Engine.Detect();
                        }
                        else
                        {
                            LogManager.SymeVio.WriteInfo("Operation canceled");
                            this.detectCompleteEvent.Set();
                        }
                    }

                    LogManager.SymeVio.WriteInfo("Detection started - waiting for completion");
                    // Returns after DetectComplete, Bootstrapper_Error or the cancel branch above
                    // has set the event.
                    detectCompleteEvent.WaitOne();
                }
                catch (Exception e)
                {
                    LogManager.SymeVio.WriteInfo("Exception: {0}", e.Message);
                    // Failures while reading local data, hooking handlers, setting the WCOS
                    // variable or starting Detect all reach the caller as FailInstallException.
                    throw new FailInstallException(e);
                }
                finally
                {
                    LogManager.SymeVio.WriteInfo("Detection task exiting");
                    // Unhooking matters because Load can run again; otherwise each run would add
                    // another copy of every handler.
                    model.Bootstrapper.DetectComplete -= Bootstrapper_DetectComplete;
                    model.Bootstrapper.DetectPackageComplete -= Bootstrapper_DetectPackageComplete;
                    model.Bootstrapper.DetectRelatedMsiPackage -= Bootstrapper_DetectRelatedMsiPackage;
                    model.Bootstrapper.DetectPackageBegin -= Bootstrapper_DetectPackageBegin;
                    model.Bootstrapper.DetectRelatedBundle -= Bootstrapper_DetectRelatedBundle;
                    model.Bootstrapper.DetectForwardCompatibleBundle -= Bootstrapper_DetectForwardCompatibleBundle;
                    model.Bootstrapper.Error -= Bootstrapper_Error;
                }

                // This sits outside the try block, so a callback-recorded error, including
                // OperationCanceledException on cancel, is thrown without wrapping.
                if (gotError == true)
                {
                    throw detectError;
                }

                // After a resume the sql properties will not be given to the presenter
                // and must be read from the installation.
                if (model.Bootstrapper.Command.Resume == Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ResumeType.Reboot &&
                    model.RestartedAfterNetfxForBootstrapper == false &&
                    model.HasResumeStatePersisted == true)
                {
                    // Used only when the bundle resumed after a reboot that was not the framework
                    // restart and a resume state was persisted; otherwise the settings come from
                    // the registry.
                    LoadPersistedContextForResume();
                }
                else
                {
                    // Runs after detection as well, so an exception from parsing the stored values
                    // also faults the returned Task unwrapped.
                    LoadPersistentBundleData();
                }
            }
            );
        }

        /// <summary>
        /// Runs on its own task so the caller can await it. It holds the lock while waiting, which
        /// keeps Load from starting Detect until detection has finished or failed.
        /// </summary>
        public async override Task Cancel()
        {
            await Task.Factory.StartNew(() =>
            {
                lock (this)
                {
                    this.cancelFlag = true;
                    if (this.isDetecting == true)
                    {
                        this.detectCompleteEvent.WaitOne();
                    }
                }
            }
            );
        }

        /// <summary>
        /// Detection of package begins. Can be used to block detection of certain packages.
        /// </summary>
        private void Bootstrapper_DetectPackageBegin(object sender, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.DetectPackageBeginEventArgs e)
        {
            LogManager.SymeVio.WriteInfo("DetectPackageBegin: {0} {1}", e.PackageId, e.Result);
            //  Block detection if we are canceling
            if (this.cancelFlag == true)
            {
                LogManager.SymeVio.WriteInfo("DetectPackageBegin: Canceling");
                // Setting Result to Cancel asks the engine to stop detecting this package;
                // Bootstrapper_Error then records an OperationCanceledException if the engine
                // reports it.
                e.Result = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Result.Cancel;
            }
        }

        /// <summary>
        /// Detection of package complete.
        /// </summary>
        private void Bootstrapper_DetectPackageComplete(object sender, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.DetectPackageCompleteEventArgs e)
        {
            LogManager.SymeVio.WriteInfo("DetectPackageComplete: {0} {1} {2}", e.PackageId, e.State, e.Status);
            if (this.view != null)
            {
                this.view.MinorTask = "Detected package " + e.PackageId;
            }

            // Only packages the model already knows get a state or version; any other package id
            // is just logged.
            if (model.PackagesInfo.ContainsKey(e.PackageId))
            {
                // save detected state
                model.PackagesInfo[e.PackageId].DetectedState = e.State;

                // record version if installed
                if (e.State == Microsoft.Tools.WindowsInstallerXml.Bootstrapper.PackageState.Present && e.PackageId.Equals("proxywcosfeatures") == false)
                {
                    // The framework package takes its version from the engine variable when it
                    // exists and otherwise from the bundled version text; for example a variable
                    // value of "4.8" becomes Version 4.8.
                    if (e.PackageId.Equals("NetfxForBootstrapper"))
                    {
                        // prefer NetfxForBootstrapperVersion variable (set by wixstdba)
                        string installedVersion = model.PackagesInfo[e.PackageId].BundledVersion.ToString();
                        if (model.Bootstrapper.Engine.ContainsStringVariable("NetfxForBootstrapperVersion"))
                        {
                            installedVersion = model.Bootstrapper.Engine.GetStringVariable("NetfxForBootstrapperVersion");
                            LogManager.SymeVio.WriteInfo("DetectPackageComplete: {0} has NetfxForBootstrapperVersion='{1}'", e.PackageId, installedVersion);
                        }

                        Version bundled = model.PackagesInfo[e.PackageId].BundledVersion;
                        // new Version parses the chosen string, so the text must be in dotted
                        // numeric form.
                        model.PackagesInfo[e.PackageId].InstalledVersion = new Version(installedVersion);
                    }
                    else if (e.PackageId.Equals("proxybundlesettings"))
                    {
                        Version bundled = model.PackagesInfo[e.PackageId].BundledVersion;
                        model.PackagesInfo[e.PackageId].InstalledVersion = new Version(bundled.Major, bundled.Minor, bundled.Build);
                    }
                    else
                    {
                        // Every other present package except proxywcosfeatures is taken to be
                        // installed at exactly the bundled version; proxywcosfeatures keeps
                        // whatever installed version it already had.
                        model.PackagesInfo[e.PackageId].InstalledVersion = model.PackagesInfo[e.PackageId].BundledVersion;
                    }
                }
            }
            else
            {
                LogManager.SymeVio.WriteInfo("Ignoring unknown package {0}", e.PackageId);
            }

        }

        /// <summary>
        /// Related package version has been detected.
        /// </summary>
        private void Bootstrapper_DetectRelatedMsiPackage(object sender, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.DetectRelatedMsiPackageEventArgs e)
        {
            LogManager.SymeVio.WriteInfo("DetectRelatedMsiPackage: {0} {1} {2}", e.PackageId, e.Operation, e.Version);
            // A related MSI reports the version actually on the machine, which replaces any
            // version set earlier, together with the relation operation found for it.
            if (model.PackagesInfo.ContainsKey(e.PackageId))
            {
                Version installedVersion = e.Version;

                model.PackagesInfo[e.PackageId].InstalledVersion = installedVersion;
                model.PackagesInfo[e.PackageId].RelatedPackageOperation = e.Operation;
            }

        }

        /// <summary>
        /// Related bundle has been detected.
        /// </summary>
        private void Bootstrapper_DetectRelatedBundle(object sender, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.DetectRelatedBundleEventArgs e)
        {
            LogManager.SymeVio.WriteInfo("Bootstrapper_DetectRelatedBundle: {0} {1} {2} {3}", e.RelationType, e.Operation, e.ProductCode, e.Version);
            // Each related bundle overwrites these three values, so when several are reported the
            // last one wins.
            this.model.RelatedBundleOperation = e.Operation;
            this.model.RelatedBundleProductCode = e.ProductCode;
            this.model.RelatedBundleVersion = e.Version;

            // Bundle can't seem to autodetect during maintenance
            if (e.Operation == Microsoft.Tools.WindowsInstallerXml.Bootstrapper.RelatedOperation.MajorUpgrade)
            {
                // Only a major upgrade changes the mode; any other operation leaves the
                // installation mode as it was.
                this.model.InstallationMode = InstallationModeEnum.Upgrade;
            }
        }

        /// <summary>
        /// Package detection has completed. 
        /// </summary>
        private void Bootstrapper_DetectComplete(object sender, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.DetectCompleteEventArgs e)
        {
            LogManager.SymeVio.WriteInfo("DetectComplete: {0} action={1} relation={2}", e.Status, model.Bootstrapper.Command.Action, model.Bootstrapper.Command.Relation);

            // Dynamic prereq packages are not detected until we call RequestUCState after detection phase.
            // We must pull deteted state from the bootstrapper engine variable.
            if (model.Bootstrapper.Engine.ContainsStringVariable("UCRTDllVersion") == true)
            {
                // UCRT counts as present when the variable holds any non-empty version; if the
                // variable is absent, UCRTIsPresent is left unchanged.
                model.UCRTIsPresent = model.Bootstrapper.Engine.GetStringVariable("UCRTDllVersion") != "";
            }


            // Any non-zero status marks detection as failed, and that status is placed in the
            // message Load rethrows.
            if (e.Status != 0)
            {
                this.gotError = true;
                this.detectError = new Exception(String.Format("Detection failure: {0}", e.Status));
            }
            else if (model.InstallationMode == InstallationModeEnum.Upgrade ||
                    model.InstallationMode == InstallationModeEnum.Modify)
            {
                // For upgrade we prevent upgrade if installed prereq version is greater than
                // or the OS has been updated with a later version
                if (model.Bootstrapper.Engine.SkipFeatureWhenTesting(TestFeature.OSVersion) == false)
                {
                    String errMsg = "";
                    // The helper fills errMsg, and that text becomes the exception Load rethrows.
                    if (BundleUtils.OSIsCompatibleWithBundleInstaller(model, ref errMsg) == false)
                    {
                        this.gotError = true;
                        this.detectError = new Exception(errMsg);
                    }
                }
            }

            // release wait for async result
            this.detectCompleteEvent.Set();
        }

        /// <summary>
        /// Forward compatible has been detected.
        /// </summary>
        private void Bootstrapper_DetectForwardCompatibleBundle(object sender, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.DetectForwardCompatibleBundleEventArgs e)
        {
            // Logged only; the model is not changed for forward-compatible bundles.
            LogManager.SymeVio.WriteInfo("Bootstrapper_DetectForwardCompatibleBundle: {0} {1} {2}", e.RelationType, e.Version, e.BundleId);
        }

        /// <summary>
        /// Detection found another bundle that is unknown to this one; i.e. one or both is a newer version.
        /// </summary>
        private void Bootstrapper_DetectPriorBundle(object sender, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.DetectPriorBundleEventArgs e)
        {
            // Logged only; prior bundles do not affect the model.
            LogManager.SymeVio.WriteInfo("Bootstrapper_DetectPriorBundle: {0}", e.BundleId);

        }

        /// <summary>
        /// Handle errors from detection phase.
        /// Wake up the detection thread on error encountered
        /// </summary>
        private void Bootstrapper_Error(object sender, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ErrorEventArgs e)
        {
            LogManager.SymeVio.WriteInfo("Bootstrapper_Error: {0}", e.ErrorMessage);

            // Distinguishes a real engine error from one caused by the cancel request, so Load's
            // caller receives OperationCanceledException after a cancel.
            if (!this.cancelFlag)
            {
                detectError = new Exception(e.ErrorMessage);
            }
            else
            {
                this.detectError = new OperationCanceledException();
            }
            this.gotError = true;
            // Wakes Load's task even if DetectComplete is never raised after the error.
            this.detectCompleteEvent.Set();
        }

        /// <summary>
        /// Parse local registry keys for installation information
        /// </summary>
        private void ReadProxyServerPackageConfiguration()
        {
            CommonHelper helper = new CommonHelper(new MsiToBurnLogging());

            // Read product's registry config
            // An exception is thrown if products are not found
            (string rpath, string pid)[] toFind =
            {
                (CommonHelper.PROXYV10_GWS_REG_PATH, "proxygwsinstaller"),
                (CommonHelper.PROXYV10_WC_REG_PATH, "proxywcinstaller"),
                (CommonHelper.PROXYV10_PIM_REG_PATH, "proxypiminstaller")
            };
            // Each tuple pairs a product registry path with the package id that it is stored under
            // in LocallyInstalledProxyPackages.
            foreach ((string rpath, string pid) in toFind)
            {
                try
                {
                    // The key is the common HKLM software path, a backslash and the product's
                    // sub-path; a missing product makes this throw, and the catch below leaves no
                    // entry for that id.
                    ServerProductConfiguration prodConfig = new ServerProductConfiguration(CommonHelper.REGKEY_SOFTWARE_PROXYV10_HKLM + "\\" + rpath, true);

                    LocallyInstalledProxyPackageInfo info = new LocallyInstalledProxyPackageInfo();
                    // The instance name is normalized so it can be compared with other normalized
                    // SQL server names.
                    info.sqlInstance = SqlConnectionParameters.NormalizeSqlServerAndInstanceName(prodConfig.SqlInstance);
                    info.sqlDatabase = prodConfig.SqlDatabase;
                    info.programDir = prodConfig.ProgramDir;

                    // The indexer adds or replaces the entry, so running Load again overwrites the
                    // earlier data.
                    model.LocallyInstalledProxyPackages[pid] = info;
                }
                catch (Exception)
                {
                    // Not present
                }
            }
        }

        private void ReadProxyCommon()
        {
            try
            {
                CommonHelper helper = new CommonHelper(new MsiToBurnLogging());
                CommonProductConfiguration prodConfig = new CommonProductConfiguration(true);
                // The hash bytes become a lower-case thumbprint string; if the common
                // configuration cannot be read, the error is logged and the thumbprint is left
                // unchanged.
                model.CertificateThumbprint = helper.ByteArrayToThumbPrintString(prodConfig.CertificateHash).ToLower();   // ToLower is important!
                LogManager.SymeVio.WriteInfo("Common certificate found: {0}", model.CertificateThumbprint);
            }
            catch (Exception err)
            {
                LogManager.SymeVio.WriteException(err);
            }
        }

        private void LoadLocalSQLInstances()
        {
            // Replaces the model's list with the SQL Server instances found now.
            model.LocalSQLInstanceNames = Util.FindAvailableSQLServers(true);
        }

        private void LoadPersistentBundleData()
        {
            LogManager.SymeVio.WriteInfo("LoadPersistentBundleData");
            InstallUtil util = new InstallUtil();
            Dictionary<string, string> data;
            // Reads the bundle's persisted name/value pairs from its registry key; keys that no
            // case below matches are ignored.
            util.LoadPersistentData(CommonHelper.REGKEY_SOFTWARE_PROXYV10_HKLM + "\\" + CommonHelper.PROXYV10_BUNDLE_REG_PATH, out data);
            foreach (KeyValuePair<String, String> kvp in data)
            {
                LogManager.SymeVio.WriteInfo("LoadPersistentBundleData: {0}", kvp.Key);

                switch (kvp.Key)
                {
                    case "PROXY_SQLSERVER_SERVER":
                        model.Sql.SqlServerAndInstance = kvp.Value;
                        break;
                    case "PROXY_SQLSERVER_DATABASE":
                        model.Sql.SqlDatabaseName = kvp.Value;
                        break;
                    case "PROXY_SQLSERVER_USERNAME":
                        model.Sql.authUsername = kvp.Value;
                        break;
                    case "PROXY_SQLSERVER_PASSWORD":
                        model.Sql.authPassword = kvp.Value;
                        break;
                    case "PROXY_SQLSERVER_AUTHENTICATION":
                        // The stored value is an integer cast to the enum; non-numeric text makes
                        // int.Parse throw, which faults the Load task.
                        model.Sql.authType = (SqlAuthenticationType)(int.Parse(kvp.Value));
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Load persisted context for an upgrade
        /// </summary>
        private void LoadPersistedContextForResume()
        {
            LogManager.SymeVio.WriteInfo("DetectionPresenter.LoadPersistedContextForResume()");
            InstallUtil util = new InstallUtil();
            // The whole resume context is kept in this single engine variable and decoded into a
            // property dictionary.
            String resumeState = model.Bootstrapper.Engine.GetStringVariable("PROXYBUNDLERESUMESTATE");
            LogManager.SymeVio.WriteInfo("DetectionPresenter.LoadPersistedContextForResume(): {0} characters", resumeState == null ? 0 : resumeState.Length);


            Dictionary<string, string> props = util.DecodeBundleContext(resumeState);
            LogManager.SymeVio.WriteInfo("DetectionPresenter.LoadPersistedContextForResume(): decoded {0} propertise", props.Count);

            // Every key below is required: a missing key makes the dictionary indexer throw
            // KeyNotFoundException and fail Load.
            model.Sql.SqlServerAndInstance = props["PROXY_SQLSERVER_SERVER"];
            model.Sql.SqlDatabaseName = props["PROXY_SQLSERVER_DATABASE"];
            model.Sql.authType = (SqlAuthenticationType)int.Parse(props["PROXY_SQLSERVER_AUTHENTICATION"]);
            model.Sql.authUsername = props["PROXY_SQLSERVER_USERNAME"];
            model.Sql.authPassword = props["PROXY_SQLSERVER_PASSWORD"];
            model.WebConsoleUserAccount = props["WCACCOUNTNAME"];
            model.WebConsoleUserPassword = props["WCPASSWORD"];
            // The three account-set flags are true only for the exact text "1".
            model.WebConsoleUserIsSet = props["WCACCOUNTISSET"] == "1";
            model.PIMUserAccount = props["PIMACCOUNTNAME"];
            model.PIMUserPassword = props["PIMPASSWORD"];
            model.PIMUserIsSet = props["PIMACCOUNTISSET"] == "1";
            model.GatewayUserAccount = props["GWSACCOUNTNAME"];
            model.GatewayUserPassword = props["GWSPASSWORD"];
            model.GatewayUserIsSet = props["GWSACCOUNTISSET"] == "1";
            // The keys are comma-separated, so "A,B" yields two keys, while an empty value yields
            // a list holding one empty string.
            model.GatewayLicenseKeys = new List<String>(props["GWSLICENSEKEYS"].Split(','));
            // Unlike the other flags, the trial selection is true only for the exact text "true".
            model.isTrialLicenseSelected = props["GWSTRIALLICENSESELECTED"] == "true";

            // Request states and the installation mode are stored as integers and cast back to
            // their enums.
            model.UserRequestedLocalGWSInstall = (UserRequestState)int.Parse(props["USERREQLOCALGWS"]);
            model.UserRequestedLocalWCInstall = (UserRequestState)int.Parse(props["USERREQLOCALWC"]);
            model.UserRequestedLocalPIMInstall = (UserRequestState)int.Parse(props["USERREQLOCALPIM"]);
            model.InstallationMode = (InstallationModeEnum)int.Parse(props["BUNDLEINSTALLMODE"]);

            model.InstallSqlExpress = props["INSTALLSQLEXPRESS"] == "1";
            model.PreferredFQDN = props["PREFERREDFQDN"];
            model.OnDemandApplicationAccess = (OnDemandApplicationAccessType)int.Parse(props["ONDEMANDACCESS"]);
            model.CertificateThumbprint = props["CERTIFICATE_THUMBPRINT"];
            // UInt16.Parse throws for text that is not a number from 0 to 65535.
            model.GatewaySSLProtocolPort = UInt16.Parse(props["GATEWAYSSLPORT"]);

            // Ports are comma-separated, so "80,8080" becomes the list 80 and 8080; any entry that
            // is empty or not a number throws.
            String[] wsports = props["WEBSITEPORTS"].Split(',');
            List<UInt16> wp = new List<UInt16>();
            foreach (String p in wsports)
            {
                wp.Add(UInt16.Parse(p));
            }
            model.WebSitePorts = wp;

            LogManager.SymeVio.WriteInfo("DetectionPresenter.LoadPersistedContextForResume(): InstallationMode={0}", model.InstallationMode);

        }

        private void DetectWCOSFeatures()
        {
            LogManager.SymeVio.WriteInfo("DetectionPresenter.DetectWCOSFeatures");
            try
            {
                // Stays false unless IIS is found and all of its required components verify, which
                // leaves the engine variable empty.
                bool bDetectPrereqsForWcServer = false;

                MsiToBurnLogging ml = new MsiToBurnLogging();
                string iisVersionString = "";
                try
                {
                    // A missing W3SVC key or MajorVersion value makes this line throw; the catch
                    // then leaves the version string empty, so IIS is treated as absent.
                    int major = (int)Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\W3SVC\Parameters", false).GetValue("MajorVersion");
                    // A major version of 10, for example, becomes "#10", which is the form passed
                    // to IISCfg.CreateInstance.
                    iisVersionString = string.Format("#{0}", major);
                }
                catch (Exception e)
                {
                    LogManager.SymeVio.WriteInfo("DetectionPresenter.DetectWCOSFeatures: Error while searching for IIS: {0}", e.Message);
                }


                if (iisVersionString != "")
                {
                    List<string> reqFeatures;
                    IISCfg iis = IISCfg.CreateInstance(ml, iisVersionString);
                    // On failure, reqFeatures lists the components that are missing, and they are
                    // logged as a comma-joined list.
                    if (iis.VerifyRequiredComponents(out reqFeatures))
                    {
                        bDetectPrereqsForWcServer = true;
                    }
                    else
                    {
                        LogManager.SymeVio.WriteInfo("DetectionPresenter.DetectWCOSFeatures: One or more IIS components are mising: {0}", string.Join(",", reqFeatures));
                    }
                }
                else
                {
                    LogManager.SymeVio.WriteInfo("DetectionPresenter.DetectWCOSFeatures: IIS not found");
                }

                // Must be set before Detect is called, because it passes the result to the
                // bootstrapper as "1" for present or an empty string otherwise.
                model.Bootstrapper.Engine.SetStringVariable("WCOSFEATURESPRESENT", bDetectPrereqsForWcServer ? "1" : "");
            }
            catch (UtilityException e)
            {
                LogManager.SymeVio.WriteInfo("DetectionPresenter.DetectWCOSFeatures: exception {0} - {1}", e.Message, e.Output);
                // Only UtilityException is logged here with its output; any exception from this
                // method fails Load as a FailInstallException.
                throw e;
            }
        }


        /// <summary>
        /// Scans the SQL Server registry key for instance subkeys whose names start with "MSSQL."
        /// and returns true as soon as one has the Setup Edition value "Express Edition".
        /// </summary>
        private bool DetectSQLExpress()
        {
            LogManager.SymeVio.WriteInfo("DetectionPresenter.DetectSQLExpress");

            MsiToBurnLogging ml = new MsiToBurnLogging();

            try
            {
                using (RegistryKey regRoot = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Microsoft SQL Server\", false))
                {
                    if (regRoot != null)
                    {
                        string[] subkeys = regRoot.GetSubKeyNames();
                        if (subkeys.Length > 0)
                        {
                            foreach (string subkey in subkeys)
                            {
                                if (subkey.StartsWith("MSSQL."))
                                {
                                    // If an instance has no Setup subkey, reg is null and reading
                                    // it throws; the catch below then ends the scan and the method
                                    // returns false.
                                    using (var reg = regRoot.OpenSubKey(subkey.ToString() + @"\Setup\", false))
                                    {
                                        string sqlEdition = (string)reg.GetValue("Edition");
                                        if (sqlEdition == "Express Edition")
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogManager.SymeVio.WriteInfo("DetectionPresenter.DetectWCOSFeatures: Error while searching for IIS: {0}", e.Message);
            }
            // Also reached when the SQL Server root key is absent, there are no instance subkeys,
            // or no instance is the Express edition.
            return false;
        }
    }

}
