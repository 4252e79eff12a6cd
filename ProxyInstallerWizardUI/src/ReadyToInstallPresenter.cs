/*
 * Runs the wizard's "ready to install or remove" page, which shows what the bootstrapper engine
 * plans to do. Load subscribes to the engine's planning events and asks it to plan Install or
 * Uninstall according to the installation mode. It then blocks its task on an auto-reset handle
 * until PlanComplete signals it. While planning runs, PlanPackageBegin lets the model adjust each
 * package's requested state, and PlanPackageComplete records the resulting action for each known
 * package in packagePlans. After planning, Load rethrows any captured error or fills the summary.
 * Validate and IsInstalling read packagePlans, so Load must have completed first.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using ProxyDbHelper;
using ProxyHelperManaged;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Proxy.Log;
using static Proxy.Log.LogManager;
using PrxCertificateLib;

namespace ProxyInstallerWizardUI
{
    public class ReadyToInstallPresenter : WizardPagePresenter
    {
        IInstallationSummaryView view;
        IGWSystemInstallationModel gwModel;
        INotificationView notificationView;
        /// <summary>
        /// Created anew on every Load and set either by Bootstrapper_PlanComplete or by the cancel
        /// branch, which releases the single WaitOne in Load.
        /// </summary>
        EventWaitHandle engineOperationComplete;
        /// <summary>
        /// Written by Bootstrapper_PlanComplete on a nonzero status and read by Load only after the
        /// wait returns, together with executeError.
        /// </summary>
        bool gotEngineOperationError;
        Exception executeError;
        bool cancelFlag;
        /// <summary>
        /// Keyed by package id and filled only for packages found in gwModel.PackagesInfo. It is
        /// never cleared, so a second Load updates existing entries in place.
        /// </summary>
        Dictionary<string, PackagePlanInfo> packagePlans;
        public ReadyToInstallPresenter(IInstallationSummaryView View, INotificationView NotificationView, IGWSystemInstallationModel GWModel)
        {
            // The page text is fixed at construction from the mode at that moment; changing the
            // mode later does not update it.
            if (GWModel.InstallationMode == InstallationModeEnum.Remove)
            {
                PageName = "Ready to remove";
                PageDescription = "Click Remove to begin removal";
            }
            else
            {
                PageName = "Ready to install";
                PageDescription = "Click Install to begin installation";
            }

            gwModel = GWModel;
            cancelFlag = false;
            view = View;
            notificationView = NotificationView;
            packagePlans = new Dictionary<string, PackagePlanInfo>();
        }
        public override Task Load()
        {
            SymeVio.WriteInfo("ReadyToInstallPresenter.Load()");
            // Planning runs inside the returned task, so the blocking WaitOne below holds that
            // task's thread rather than the caller's.
            return Task.Factory.StartNew(() =>
            {
                SymeVio.WriteInfo("ReadyToInstallPresenter.Load() - in task");

                notificationView.ShowBusyMessage("Planning...");

                try
                {
                    // Auto-reset means one Set releases exactly one WaitOne and the handle closes
                    // again; a fresh handle per Load keeps a stale signal from an earlier run from
                    // releasing this one.
                    engineOperationComplete = new EventWaitHandle(false, EventResetMode.AutoReset);
                    // Handlers are attached before Plan is called so that no planning event,
                    // including PlanComplete, can arrive before this presenter is listening.
                    gwModel.Bootstrapper.Progress += Bootstrapper_Progress;
                    gwModel.Bootstrapper.PlanComplete += Bootstrapper_PlanComplete;
                    gwModel.Bootstrapper.PlanPackageBegin += Bootstrapper_PlanPackageBegin;
                    gwModel.Bootstrapper.PlanPackageComplete += Bootstrapper_PlanPackageComplete;
                    gwModel.Bootstrapper.PlanRelatedBundle += Bootstrapper_PlanRelatedBundle;
                    gwModel.Bootstrapper.Error += Bootstrapper_Error;

                    // The cancel check and the Plan call happen together under a lock on the
                    // presenter, so a cancel taken under the same lock lands either before Plan
                    // starts or after it has been requested.
                    lock (this)
                    {
                        if (!cancelFlag)
                        {
                            SymeVio.WriteInfo("ReadyToInstallPresenter.Load() - Plan");

                            notificationView.ShowBusyMessage("Planning...");

                            LaunchAction launchAction = LaunchAction.Install;

                            if (gwModel.InstallationMode == InstallationModeEnum.Remove)
                            {
                                launchAction = LaunchAction.Uninstall;
                            }
                            // The engine reports planning through the subscribed events, ending
                            // with PlanComplete, which sets the handle that Load waits on below.
                            gwModel.Bootstrapper.Engine.Plan(launchAction);
                        }
                        else
                        {
                            SymeVio.WriteInfo("Operation canceled");
                            // No plan was requested, so no PlanComplete will come; setting the
                            // handle here keeps the wait below from hanging.
                            engineOperationComplete.Set();
                        }
                    }

                    SymeVio.WriteInfo("ReadyToInstallPresenter.Load() - Waiting plan complete");

                    // There is no timeout: the task stays here until one of the two Set calls
                    // happens.
                    engineOperationComplete.WaitOne();
                }
                catch (Exception ex)
                {
                    SymeVio.WriteInfo("ReadyToInstallPresenter.Load() - Exception: {0}", ex.Message);
                    // Any failure while subscribing, planning or waiting is wrapped in
                    // FailInstallException; the finally block still detaches the handlers and
                    // hides the busy message.
                    throw new FailInstallException(ex);
                }
                finally
                {
                    // Detaching here means engine events raised after this page has planned no
                    // longer run these handlers.
                    gwModel.Bootstrapper.Progress -= Bootstrapper_Progress;
                    gwModel.Bootstrapper.PlanComplete -= Bootstrapper_PlanComplete;
                    gwModel.Bootstrapper.PlanPackageBegin -= Bootstrapper_PlanPackageBegin;
                    gwModel.Bootstrapper.PlanRelatedBundle -= Bootstrapper_PlanRelatedBundle;
                    gwModel.Bootstrapper.Error -= Bootstrapper_Error;

                    notificationView.HideBusyMessage();
                }

                SymeVio.WriteInfo("ReadyToInstallPresenter.Load() - PLan complete, gotEngineOperationError={0}, cancelFlag={1}", gotEngineOperationError, cancelFlag);

                // An engine error takes precedence over cancellation, and both are raised only
                // after the handlers are detached and the busy message is gone.
                if (gotEngineOperationError)
                {
                    throw executeError;
                }
                if (cancelFlag)
                {
                    throw new OperationCanceledException();
                }
                // Reached only after a successful, uncancelled plan, because the summary depends
                // on the entries just written to packagePlans.
                DisplaySummaryInformation();
            });
        }
        public override Task Validate()
        {
            SymeVio.WriteInfo("ReadyToInstallPresenter.Validate()");
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    // run pre-exec
                    notificationView.ShowBusyMessage("Validating...");
                    // Any exception from the permission grants escapes through the returned task
                    // to the caller, while the finally block still hides the busy message.
                    InternalPreExecute();
                }
                finally
                {
                    notificationView.HideBusyMessage();
                }
            });
        }
        void InternalPreExecute()
        {
            var ch = new CommonHelper(new MsiToBurnLogging());

            // When InstallSqlExpress is set, no database permissions are granted here at all.
            if (!gwModel.InstallSqlExpress)
            {
                // Each tuple holds a package id, the service account and password entered for it,
                // and whether that account was ever entered.
                var packages = new[] {
                    Tuple.Create("proxypiminstaller", gwModel.PIMUserAccount, gwModel.PIMUserPassword, gwModel.PIMUserIsSet),
                    Tuple.Create("proxywcinstaller", gwModel.WebConsoleUserAccount, gwModel.WebConsoleUserPassword, gwModel.WebConsoleUserIsSet),
                    Tuple.Create("proxygwsinstaller", gwModel.GatewayUserAccount, gwModel.GatewayUserPassword, gwModel.GatewayUserIsSet),
                };

                // A grant is made only when the account was entered and the package's plan entry
                // says Install. An Upgrade, Remove or None entry, or no entry at all, skips it.
                // Every call uses the same connection settings, with Windows authentication passed
                // as "0" and SQL authentication as "1".
                foreach (var package in packages)
                {
                    var packageId = package.Item1;
                    var serviceAccount = package.Item2;
                    var servicePassword = package.Item3;
                    var userIsSet = package.Item4;

                    // scenario: user.set has no effect unless planned to be installed
                    if (userIsSet
                        && packagePlans.ContainsKey(packageId)  // needed for partial install case
                        && packagePlans[packageId].Action == PackagePlanInfo.PlannedAction.Install
                        )
                    {
                        // grant database permissions
                        // may not be strictly correct, but PIM, Web Console, Gateway install flows all install to the same database
                        // so they all configure the same database roles
                        // = we could have pass all service accounts, and make the call once
                        ch.CheckGrantUserDbPermissions(new PrxDbConnectionInfo(gwModel.Sql.SqlServerAndInstance, gwModel.Sql.SqlDatabaseName, gwModel.Sql.authType == SqlAuthenticationType.WindowsAuthentication ? "0" : "1", gwModel.Sql.authUsername, gwModel.Sql.authPassword), serviceAccount, servicePassword);
                    }
                }
            }
        }
        void Bootstrapper_PlanComplete(object sender, PlanCompleteEventArgs e)
        {
            SymeVio.WriteInfo("Bootstrapper_PlanComplete: {0}", e.Status);

            // A nonzero status is treated as a failure and kept for Load to rethrow. It is
            // formatted as hex, so a status of -2147467259 appears as "Plan error: 80004005".
            if (e.Status != 0)
            {
                gotEngineOperationError = true;
                executeError = new FailInstallException(new Exception(string.Format("Plan error: {0:x}", e.Status)));
            }

            // The handle is set on success and failure alike, so Load always wakes once planning
            // ends.
            engineOperationComplete.Set();
        }

        void Bootstrapper_PlanRelatedBundle(object sender, PlanRelatedBundleEventArgs e)
        {
            SymeVio.WriteInfo("Bootstrapper_PlanRelatedBundle: {0}", e.State);
        }
        void Bootstrapper_Progress(object sender, ProgressEventArgs e)
        {
            SymeVio.WriteInfo("Bootstrapper_Progress");
        }
        void Bootstrapper_PlanPackageBegin(object sender, PlanPackageBeginEventArgs e)
        {
            SymeVio.WriteInfo("Bootstrapper_PlanPackageBegin - packageid={0} state={1}", e.PackageId, e.State);

            // The requested state is copied into a local variable so it can be passed by ref.
            // Whatever the model leaves in it is written back to the event, and the engine plans
            // that package with that state.
            var state = e.State;
            gwModel.ProcessPackagePlan(e.PackageId, ref state);
            e.State = state;
        }
        void Bootstrapper_PlanPackageComplete(object sender, PlanPackageCompleteEventArgs e)
        {
            SymeVio.WriteInfo("Bootstrapper_PlanPackageComplete - packageid={0} state={1} requested={2} execute={3}", e.PackageId, e.State, e.Requested, e.Execute);

            PackageInfo packageInfo = null;
            // Packages unknown to the model get no packagePlans entry, so IsInstalling returns
            // false for them and they are left out of the summary list.
            if (!gwModel.PackagesInfo.ContainsKey(e.PackageId))
            {
                // ignore non-Proxy packages.
                return;
            }

            packageInfo = gwModel.PackagesInfo[e.PackageId];

            PackagePlanInfo ppi = null;
            // An existing entry is reused so that its other settings, such as HideFromUI, are kept
            // while Action is overwritten.
            if (packagePlans.ContainsKey(e.PackageId))
            {
                ppi = packagePlans[e.PackageId];
            }
            else
            {
                ppi = new PackagePlanInfo(e.PackageId);
                packagePlans[e.PackageId] = ppi;
            }

            // The action comes from the execute state. Install becomes Upgrade when the model
            // marks the package as a MajorUpgrade. Uninstall becomes Remove, and MinorUpgrade or
            // MajorUpgrade becomes Upgrade. Every other state becomes None.
            switch (e.Execute)
            {
                case ActionState.Install:
                    if (packageInfo.RelatedPackageOperation == RelatedOperation.MajorUpgrade)
                    {
                        ppi.Action = PackagePlanInfo.PlannedAction.Upgrade;
                    }
                    else
                    {
                        ppi.Action = PackagePlanInfo.PlannedAction.Install;
                    }
                    break;
                case ActionState.Uninstall:
                    ppi.Action = PackagePlanInfo.PlannedAction.Remove;
                    break;
                case ActionState.MinorUpgrade:
                case ActionState.MajorUpgrade:
                    ppi.Action = PackagePlanInfo.PlannedAction.Upgrade;
                    break;
                default:
                    ppi.Action = PackagePlanInfo.PlannedAction.None;
                    break;
            }
        }
        void Bootstrapper_Error(object sender, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ErrorEventArgs e)
        {
            SymeVio.WriteInfo("Bootstrapper_Error: {0} {1} {2} {3}", e.PackageId, e.ErrorMessage, e.ErrorCode, e.UIHint);

            // Extra error data is shown as one comma-separated string inside the brackets of the
            // message.
            var dataString = string.Join(",", e.Data);
            MessageBoxButtons mbbuttons;
            MessageBoxIcon mbicon;
            ConvertUIHint(e.UIHint, out mbbuttons, out mbicon);

            // Shows the engine's error with buttons and icon taken from its UI hint; the handler
            // waits for the user's choice.
            var resultInt = notificationView.ShowError(mbbuttons, mbicon, "Error in {0}: {1} [{2}]", e.PackageId, e.ErrorMessage, dataString);

            SymeVio.WriteInfo("Bootstrapper_Error: ShowError returned {0}", resultInt);
            // The user's answer is cast to the engine's Result and handed back, which tells the
            // engine how to go on after this error.
            e.Result = (Result)resultInt;
        }
        /// <summary>
        /// True only when the plan is Install. A package planned for Upgrade, or one with no plan
        /// entry, returns false.
        /// </summary>
        public bool IsInstalling(string PackageId)
        {
            return packagePlans.ContainsKey(PackageId) && packagePlans[PackageId].Action == PackagePlanInfo.PlannedAction.Install;
        }
        void DisplaySummaryInformation()
        {
            SymeVio.WriteInfo("DisplaySummaryInformation");
            // Rows are shown in the order they are added: SQL first, then per-package details,
            // certificate, ports, access mode and the C runtime.
            var params_list = new List<KeyValuePair<string, string>>();

            // SQL
            params_list.Add(new KeyValuePair<string, string>("SQL Server",
                string.Format("{0} on {1}",
                    gwModel.Sql.SqlDatabaseName,
                    gwModel.Sql.SqlServerAndInstance
                )
            ));
            if (gwModel.Sql.authType == SqlAuthenticationType.WindowsAuthentication)
            {
                params_list.Add(new KeyValuePair<string, string>("SQL Authentication", "Windows Authentication"));
            }
            else
            {
                // For SQL native authentication only the user name is listed; the password is not
                // shown.
                params_list.Add(new KeyValuePair<string, string>("SQL Authentication", string.Format("SQL native: username={0}", gwModel.Sql.authUsername)));
            }

            // PIM
            if (IsInstalling("proxypiminstaller"))
            {
                // Each package's account row appears only when that package's plan is Install, so
                // an upgrade leaves it out.
                params_list.Add(new KeyValuePair<string, string>("Identity Manager Application Pool Identity", gwModel.PIMUserAccount));
            }

            // Web Console
            if (IsInstalling("proxywcinstaller"))
            {
                params_list.Add(new KeyValuePair<string, string>("Web Console Application Pool Identity", gwModel.WebConsoleUserAccount));
            }

            // Gateway
            if (IsInstalling("proxygwsinstaller"))
            {
                params_list.Add(new KeyValuePair<string, string>("Gateway Service User Account", gwModel.GatewayUserAccount));
                // A trial selection replaces the list of license keys; otherwise the keys are
                // joined with commas.
                if (gwModel.isTrialLicenseSelected)
                {
                    params_list.Add(new KeyValuePair<string, string>("Gateway Licenses", "14 Day Trial Installation"));
                }
                else
                {
                    params_list.Add(new KeyValuePair<string, string>("Gateway Licenses", string.Join(",", gwModel.GatewayLicenseKeys)));
                }
                params_list.Add(new KeyValuePair<string, string>("Gateway SSL Port", gwModel.GatewaySSLProtocolPort.ToString()));
            }

            // SSL Certificate
            if (IsInstalling("proxywcinstaller") || IsInstalling("proxypiminstaller") || IsInstalling("proxygwsinstaller"))
            {
                // Shown when any of the three packages is being freshly installed, since all of
                // them share the FQDN and certificate.
                params_list.Add(new KeyValuePair<string, string>("Preferred FQDN", gwModel.PreferredFQDN));

                var certUtils = new CertificateUtils();
                // If no certificate matches the thumbprint, an error text is shown in the
                // certificate row instead of failing the page.
                var certInfo = certUtils.GetCertificateInfo(gwModel.CertificateThumbprint);

                var certDesc = "";
                if (certInfo != null)
                {
                    // The friendly name is used only when it is non-empty, giving "Name: Subject";
                    // otherwise just the subject is shown.
                    if (certInfo.FriendlyName != "")
                    {
                        certDesc += certInfo.FriendlyName + ": ";
                    }
                    certDesc += certInfo.Subject;
                }
                else
                {
                    certDesc = "ERROR: Failed to find " + gwModel.CertificateThumbprint;
                }

                params_list.Add(new KeyValuePair<string, string>("Certificate", certDesc));
            }
            if (IsInstalling("proxywcinstaller") || IsInstalling("proxypiminstaller"))
            {
                // The ports row is shown only when neither the web console package nor the PIM
                // package is already installed locally.
                if (!(gwModel.LocallyInstalledProxyPackages.ContainsKey("proxywcinstaller") || gwModel.LocallyInstalledProxyPackages.ContainsKey("proxypiminstaller")))
                {
                    params_list.Add(new KeyValuePair<string, string>("Web Site Binding Ports",
                        string.Join(",", gwModel.WebSitePorts)
                    ));
                }
            }
            if (IsInstalling("proxywcinstaller"))
            {
                // Any access type other than OnDemandViaWebConsole is reported as access through
                // the site named by the brand resource.
                var ApplicationAccessModeText = (gwModel.OnDemandApplicationAccess == OnDemandApplicationAccessType.OnDemandViaWebConsole)
                    ? "Via Local Web Console"
                    : "Via " + BrandInfoManaged.Resource1.CompanyName + " web site";
                params_list.Add(new KeyValuePair<string, string>("On Demand Application Access", ApplicationAccessModeText));
            }

            // Universal C Runtime
            params_list.Add(new KeyValuePair<string, string>("Universal C Runtime", gwModel.UCRTIsPresent ? "Installed" : "To be downloaded and installed"));

            // The rows are built even without a view; only the assignment is skipped.
            if (view != null)
            {
                view.SummaryParameters = params_list;
            }

            // packages
            var pkgList = new List<ProxyInstallerWizardUI.PackagePlanInfo>();

            SymeVio.WriteInfo("DisplaySummaryInformation: related bundle operation={0}", gwModel.RelatedBundleOperation);

            // Only packages the model knows and that have a plan entry not marked HideFromUI are
            // listed, in the model dictionary's enumeration order.
            foreach (var pinfo in gwModel.PackagesInfo.Values)
            {
                SymeVio.WriteInfo("Package: {0} {1} detected state={2} installed version={3}, related operation={4}", pinfo.PackageId, pinfo.Description, pinfo.DetectedState, pinfo.InstalledVersion, pinfo.RelatedPackageOperation);
                if (packagePlans.ContainsKey(pinfo.PackageId))
                {
                    var plan = packagePlans[pinfo.PackageId];
                    if (!plan.HideFromUI)
                    {
                        // A display entry is built from the model's description and installed
                        // version and the planned action.
                        pkgList.Add(new ProxyInstallerWizardUI.PackagePlanInfo(pinfo.Description, pinfo.InstalledVersion, plan.Action));
                    }
                }
            }

            if (view != null)
            {
                view.PackagesToInstall = pkgList;
            }
        }
        /// <summary>
        /// Convert the UIHint to MessageBoxButtons and MessageBoxIcon values.
        /// Reference: https://msdn.microsoft.com/en-us/library/windows/desktop/dd430254.aspx
        /// </summary>
        void ConvertUIHint(int UIHint, out MessageBoxButtons MBButtons, out MessageBoxIcon MBIcon)
        {
            // Assume UIHint contains all possible values. (all bits are VALID)
            MBButtons = (MessageBoxButtons)(UIHint & 0x0000000F);
            // The low four bits give the buttons and the next four bits the icon. For example, a
            // hint of 0x25 gives buttons value 5 (RetryCancel) and icon 0x20 (Question); higher
            // bits are dropped.
            MBIcon = (MessageBoxIcon)(UIHint & 0x000000F0);
        }
    }
}
