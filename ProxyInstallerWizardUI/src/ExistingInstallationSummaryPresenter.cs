/*
 * Fills the Installed Components wizard page. For each of three product components, it compares
 * the farm database registration with the locally installed and bundled package versions, then
 * sets the shown location and version, any warnings, the allowed operations and a default choice.
 * Load does the database work on a background task. Cancel works with Load through a lock on the
 * presenter, cancelFlag, isBusy and an auto-reset event, so a cancel either stops Load before it
 * queries or waits until Load signals. Validate copies the user's choices back to the model and
 * first refuses a PIM removal while the web console is installed locally.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Proxy.Log;
using static Proxy.Log.LogManager;
using ProxyDbHelper;
using ProxyHelperManaged;

namespace ProxyInstallerWizardUI
{

    public class ExistingInstallationSummaryPresenter : WizardPagePresenter
    {
        private INotificationView notificationView;
        private IExistingInstallationSummaryView view;
        private IGWSystemInstallationModel gwModel;
        /// <summary>
        /// Set by Cancel under the lock on this presenter. Load checks it under the same lock
        /// before touching the database, so a cancel that arrives first makes Load return without
        /// querying.
        /// </summary>
        private bool cancelFlag;
        /// <summary>
        /// True only from Load's lock check until SignalOperationComplete runs. Cancel blocks on
        /// the event only while this is true.
        /// </summary>
        private bool isBusy;
        /// <summary>
        /// Auto-reset, so one Set releases one WaitOne and then returns to unsignaled.
        /// </summary>
        private EventWaitHandle operationComplete;

        public ExistingInstallationSummaryPresenter(IExistingInstallationSummaryView View, INotificationView NotificationView, IGWSystemInstallationModel GWModel) : base()
        {
            PageName = "Installed Components";
            PageDescription = "Select installation options";

            notificationView = NotificationView;
            gwModel = GWModel;
            view = View;

            isBusy = false;
            cancelFlag = false;
            // Starts unsignaled. Nothing waits on it until Cancel sees isBusy set.
            operationComplete = new EventWaitHandle(false, EventResetMode.AutoReset);
        }

        /// <summary>
        /// Errors surface through the returned task. A login failure becomes a plain Exception with
        /// guidance, and any other failure becomes a FailInstallException.
        /// </summary>
        public override Task Load()
        {
            SymeVio.WriteInfo("ExistingInstallationSummaryPresenter.Load()");

            return Task.Factory.StartNew(() =>
            {
                SymeVio.WriteInfo("ExistingInstallationSummaryPresenter.Load() - in task");

                notificationView.ShowBusyMessage("Querying database");

                try
                {
                    // This runs before isBusy is set, so for this case the catch block's
                    // SignalOperationComplete leaves the event untouched. Only an exact empty
                    // string fails this test.
                    if ((gwModel.Sql.SqlServerAndInstance == "") || (gwModel.Sql.SqlDatabaseName == "") )
                    {
                        throw new Exception("Invalid database configuration found in registry");
                    }

                    // The cancel check and the busy flag are set in one critical section, so
                    // Cancel sees either the flag raised in time or the presenter busy.
                    lock (this)
                    {
                        if (cancelFlag)
                        {
                            SymeVio.WriteInfo("Operation canceled");
                            // Sets the event directly because isBusy is still false here, so
                            // SignalOperationComplete would do nothing.
                            operationComplete.Set();
                            return;
                        }
                        else
                        {
                            isBusy = true;
                        }
                    }

                    // This page always treats the farm database as one to join.
                    gwModel.FarmDbInstallationMode = FarmDbInstallationModeEnum.Join;
                    
                    gwModel.PreLoadDbData();
                    
                    SymeVio.WriteInfo("ExistingInstallationSummaryPresenter.Load() - opening database to find schema & components");
                    
                    // The authentication argument is "0" for integrated security and "1"
                    // otherwise, with the stored user name and password passed alongside.
                    FarmDbInfo farmDbInfo = new FarmDbInfo(gwModel.Sql.SqlServerAndInstance, 
                                gwModel.Sql.SqlDatabaseName, (gwModel.Sql.authType == SqlAuthenticationType.IntegratedSecurity) ? "0" : "1", 
                                gwModel.Sql.authUsername, gwModel.Sql.authPassword);
                    
                    List<PrxComponent> prxComponentsList = null;
                    
                    // The detected version goes to the model and to the view, where it is shown
                    // next to the bundle's version.
                    int schemaVer = farmDbInfo.GetSchemaVersion();
                    gwModel.DetectedDatabaseSchemaVersion = schemaVer;
                    view.DBDatabaseSchemaVersion = schemaVer;
                    // The same constant appears in the log call below, so both must change
                    // together.
                    view.BundleDatabaseSchemaVersion = 1003714;

                    SymeVio.WriteInfo(
                        "ExistingInstallationSummaryPresenter.Load() - database schema={0}, bundle has schema={1}", 
                        schemaVer, 1003714);

                    // get info as currently known to the custom view; 
                    // we'll update it with our flags here, and then write it back at the end
                    var gws = view.GWSComponent;
                    var wc = view.WCComponent;
                    var pim = view.PIMComponent;

                    var setupInfo = new
                        []
                        {
                            // ComponentType is an int enum in farm database
                            // 0 = Gateway, 1 = WindowsConsole, 2 = PasswordIdmanagementConsole
                            new {pid = "proxygwsinstaller", componentType = 0, componentInfo = gws, userRequestedState = gwModel.UserRequestedLocalGWSInstall},
                            new {pid = "proxywcinstaller", componentType = 1, componentInfo = wc, userRequestedState = gwModel.UserRequestedLocalWCInstall},
                            new {pid = "proxypiminstaller", componentType = 2, componentInfo = pim, userRequestedState = gwModel.UserRequestedLocalPIMInstall}
                        };

                    // Components are processed one at a time in array order, with a separate
                    // component-table query for each componentType.
                    foreach (var setup in setupInfo)
                    {
                        SymeVio.WriteInfo("ExistingInstallationSummaryPresenter.Load() - starting processing of {0}", setup.pid);

                        var componentInfo = setup.componentInfo;
                        var componentType = setup.componentType;
                        PrxComponent dbGatewayComponent = null;
                        string installedVer = "";
                        string bundleVer = "";
                        LocallyInstalledProxyPackageInfo localProxyPackageInfo = null;

                        prxComponentsList = farmDbInfo.GetComponentTable(componentType);
                        // Only the first row of the table is used. An empty table leaves
                        // dbGatewayComponent null, which ProcessProductComponent treats as not
                        // registered in the database.
                        if (prxComponentsList.Count > 0)
                        {
                            dbGatewayComponent = prxComponentsList[0];
                        }

                        SymeVio.WriteInfo("ExistingInstallationSummaryPresenter.Load() - checking local status of {0}", setup.pid);

                        // installedVer stays "" when the package is unknown or has no
                        // InstalledVersion. "" is exactly what ProcessProductComponent reads as no
                        // local install.
                        if (gwModel.PackagesInfo.ContainsKey(setup.pid))
                        {
                            var toProxyVer = gwModel.PackagesInfo[setup.pid].InstalledVersion;
                            if (toProxyVer != null)
                                installedVer = BundleUtils.FormatVersionString(toProxyVer);
                            bundleVer = gwModel.PackagesInfo[setup.pid].BundledVersion.ToString();
                        }

                        // Stays null when the package is not in the local map. The processing then
                        // either warns about missing db parameters or skips the parameter
                        // comparison.
                        if (gwModel.LocallyInstalledProxyPackages.ContainsKey(setup.pid))
                        {
                            SymeVio.WriteInfo("ExistingInstallationSummaryPresenter.Load() - {0} is installed locally", setup.pid);
                            localProxyPackageInfo = gwModel.LocallyInstalledProxyPackages[setup.pid];
                        }

                        // The model's earlier request for this component becomes the starting
                        // selection that the rules below may keep or override.
                        ProcessProductComponent(ref componentInfo, dbGatewayComponent, installedVer, localProxyPackageInfo, bundleVer, setup.userRequestedState);
                    }

                    // write back the custom view info
                    view.GWSComponent = gws;
                    view.WCComponent = wc;
                    view.PIMComponent = pim;
                    
                    // Shows the connection that was actually queried.
                    view.SQLServerInstance = gwModel.Sql.SqlServerAndInstance;
                    view.SQLDatabase = gwModel.Sql.SqlDatabaseName;
                    
                    // Signalled only after the view is updated, so a waiting Cancel returns once
                    // the page is consistent. An exception signals from the catch blocks instead.
                    SignalOperationComplete();

                    SymeVio.WriteInfo("ExistingInstallationSummaryPresenter.Load() - done");
                }
                catch (ProxySqlLoginFailed e)
                {
                    // Signals before throwing so that a Cancel waiting on the event is released.
                    SignalOperationComplete();
                    // This exception is not caught by the general catch below, because C# does not
                    // route an exception thrown inside one catch to a sibling catch.
                    throw new Exception(
                        String.Format("The logged in user does not have access to the database. This usually means a different user account performed the original installation. Try running the installation elevated (e.g. 'Run as administrator') or using a different user account which has access to the database. Error details:\r\n\r\n{0}",
                        e.Message));
                }
                catch (Exception e)
                {
                    SignalOperationComplete();
                    SymeVio.WriteInfo("ExistingInstallationSummaryPresenter.Load() - Exception: {0}", e.Message);
                    SymeVio.WriteException(e);
                    // Every other failure is logged in full and rethrown as a FailInstallException
                    // that wraps the original.
                    throw new FailInstallException(e);
                }
            });


        }

        // get components processed
        //
        private void ProcessProductComponent ( ref EISVComponentInfo2 ComponentInfo, 
            PrxComponent DbComponent, 
            string LocallyInstalledVersion, 
            LocallyInstalledProxyPackageInfo LocalProxyPackageInfo,
            string VersionInBundle, UserRequestState UserRequestedState )
        {
            SymeVio.WriteInfo(
                "ExistingInstallationSummaryPresenter.ProcessProductComponent() - dbComponent.Servername={0} dbComponent.Version={1} LocallyInstalledVersion={2} LocalProxyPackageInfo.sqlDatabase={3} LocalProxyPackageInfo.sqlInstance={4} VersionInBundle={5}",
                (DbComponent != null) ? DbComponent.ServerName : "",
                (DbComponent != null) ? DbComponent.Version : "",
                LocallyInstalledVersion,
                (LocalProxyPackageInfo != null) ? LocalProxyPackageInfo.sqlDatabase : "",
                (LocalProxyPackageInfo != null) ? LocalProxyPackageInfo.sqlInstance : "",
                VersionInBundle);

            SymeVio.WriteInfo(
                "ExistingInstallationSummaryPresenter.ProcessProductComponent() - gwModel.SqlDatabaseName={0} gwModel.SqlServerAndInstance={1}",
                gwModel.Sql.SqlDatabaseName,
                gwModel.Sql.SqlServerAndInstance);


            // The id for this machine, compared below with the WorkstationId recorded in the
            // database row.
            Guid myWksID = new ProxyWorkstationId().GetWorkstationId(false);
            SymeVio.WriteInfo("ExistingInstallationSummaryPresenter.ProcessProductComponent() - machine WksID={0}",
                myWksID.ToString());

            // Starts from the user's request and the bundled version, then picks one of four
            // cases: registered in the database or not, crossed with a non-empty local version or
            // not. ChangeIfUnspecified keeps any choice the user already made.
            ComponentInfo.SelectedOperation = UserRequestedState;
            ComponentInfo.PackageVersion = VersionInBundle;

            // determine what we're allowed to do based on several flags
            if (DbComponent != null)
            {   // db says intalled
                if (LocallyInstalledVersion != "")
                {   // and we see local install
                    SymeVio.WriteInfo("ExistingInstallationSummaryPresenter.ProcessProductComponent: In case#1, db says installed, and we have local installation");

                    // either it's installed on this machine, or installed but not 
                    // marked in the database for this machine (e.g. a remote walkup?)
                    if (DbComponent.ServerName.ToLower() != HelperUtils.GetMachineFQDN().ToLower() || DbComponent.WorkstationId != myWksID)
                    {
                        ComponentInfo.InstalledLocation = DbComponent.ServerName;
                        ComponentInfo.InstalledVersion = DbComponent.Version;
                        ComponentInfo.Warnings.Add(String.Format("* Local version '{0}' not registered in database.", LocallyInstalledVersion));
                    }
                    else
                    {
                        ComponentInfo.InstalledLocation = "Local";
                        ComponentInfo.InstalledVersion = LocallyInstalledVersion;
                    }

                    // db and instance
                    if (LocalProxyPackageInfo != null &&
                        ((LocalProxyPackageInfo.sqlDatabase != null && LocalProxyPackageInfo.sqlDatabase.ToLower() != gwModel.Sql.SqlDatabaseName.ToLower()) ||
                        (LocalProxyPackageInfo.sqlInstance != null && LocalProxyPackageInfo.sqlInstance.ToLower() != gwModel.Sql.SqlServerAndInstance.ToLower())))
                    {
                        ComponentInfo.Warnings.Add(String.Format("* Local version uses different db parameters: {0}:{1}.", LocalProxyPackageInfo.sqlInstance, LocalProxyPackageInfo.sqlDatabase));
                    }

                    // Any warning forces LeaveAlone as the only allowed operation and the
                    // selection, overriding what the user asked for.
                    if (ComponentInfo.Warnings.Count > 0)
                    {
                        // if there's a warning, that means the databases don't match, so you have to manually remove the remote install instead
                        ComponentInfo.AllowedOperations.Add(UserRequestState.LeaveAlone);
                        ComponentInfo.SelectedOperation = UserRequestState.LeaveAlone;
                    }
                    else
                    {
                        // Remove is offered in every mode except Upgrade.
                        if (gwModel.InstallationMode != InstallationModeEnum.Upgrade)
                        {
                            ComponentInfo.AllowedOperations.Add(UserRequestState.Remove);
                        }

                        // Versions are compared as exact strings. If they differ, Upgrade is
                        // offered and becomes the default only when nothing was selected. For
                        // example, Unspecified becomes Upgrade, while a prior Remove stays Remove.
                        if (VersionInBundle != LocallyInstalledVersion)
                        {   // version differs
                            ComponentInfo.SelectedOperation = ChangeIfUnspecified(ComponentInfo.SelectedOperation, UserRequestState.Upgrade);
                            ComponentInfo.AllowedOperations.Add(UserRequestState.Upgrade);
                            if (gwModel.InstallationMode != InstallationModeEnum.Upgrade)
                            {
                                // In Upgrade mode, Upgrade is the only operation offered here.
                                ComponentInfo.AllowedOperations.Add(UserRequestState.LeaveAlone);
                            }
                        }
                        else
                        {
                            ComponentInfo.AllowedOperations.Add(UserRequestState.LeaveAlone);
                            // When the versions match, an Unspecified choice defaults to
                            // LeaveAlone.
                            ComponentInfo.SelectedOperation = ChangeIfUnspecified(ComponentInfo.SelectedOperation, UserRequestState.LeaveAlone);
                        }
                    }
                }
                else
                {   // db says installed, but we don't see it on this machine
                    SymeVio.WriteInfo("ExistingInstallationSummaryPresenter.ProcessProductComponent: In case#2, db says installed, but local installation not found");

                    // The workstation id matches this machine, so the registered component is
                    // missing here and can be installed in Existing, Modify or Upgrade mode.
                    if (DbComponent.WorkstationId == myWksID)
                    {
                        // registered to this machine
                        ComponentInfo.InstalledLocation = "Not Installed but Database says its on this machine";
                        // In other modes no operations are added, and the selection stays as it
                        // came in.
                        if (gwModel.InstallationMode == InstallationModeEnum.Existing || gwModel.InstallationMode == InstallationModeEnum.Modify || gwModel.InstallationMode == InstallationModeEnum.Upgrade)
                        {
                            ComponentInfo.AllowedOperations.Add(UserRequestState.Install);
                            ComponentInfo.SelectedOperation = UserRequestState.Install;
                            ComponentInfo.AllowedOperations.Add(UserRequestState.LeaveAlone);
                        }
                    }
                    else
                    {
                        // installed remotely
                        ComponentInfo.InstalledLocation = DbComponent.ServerName;
                        ComponentInfo.InstalledVersion = DbComponent.Version;
                    }

                }
            }
            else
            {   // db says not installed
                if (LocallyInstalledVersion != "")
                {   // but local install found
                    SymeVio.WriteInfo("ExistingInstallationSummaryPresenter.ProcessProductComponent: In case#3, db says NOT installed, but local installation IS found");

                    ComponentInfo.InstalledLocation = "Local";
                    ComponentInfo.InstalledVersion = LocallyInstalledVersion;
                    // This warning is always added, so this case always ends with only LeaveAlone
                    // allowed and selected.
                    ComponentInfo.Warnings.Add(String.Format("* Local version not registered in database."));
                    if (LocalProxyPackageInfo != null)
                    {
                        if ((LocalProxyPackageInfo.sqlDatabase != null && LocalProxyPackageInfo.sqlDatabase.ToLower() != gwModel.Sql.SqlDatabaseName.ToLower()) ||
                        (LocalProxyPackageInfo.sqlInstance != null && LocalProxyPackageInfo.sqlInstance.ToLower() != gwModel.Sql.SqlServerAndInstance.ToLower()))
                        {
                            ComponentInfo.Warnings.Add(String.Format("* Local version uses different db parameters: {0}:{1}.", LocalProxyPackageInfo.sqlInstance, LocalProxyPackageInfo.sqlDatabase));
                        }
                    }
                    else
                        ComponentInfo.Warnings.Add(String.Format("* Local version is missing db parameters."));

                    ComponentInfo.AllowedOperations.Add(UserRequestState.LeaveAlone);
                    ComponentInfo.SelectedOperation = UserRequestState.LeaveAlone;
                }
                else
                {   // db says not installed, and never tried
                    SymeVio.WriteInfo("ExistingInstallationSummaryPresenter.ProcessProductComponent: In case#4, db says NOT installed, and local installation not found");

                    ComponentInfo.InstalledLocation = "Not Installed";
                    // Existing, Modify and Upgrade offer Install and default to LeaveAlone. Remove
                    // mode offers Remove and defaults to it. Other modes add nothing here, and
                    // LeaveAlone is offered afterwards in every mode.
                    if (gwModel.InstallationMode == InstallationModeEnum.Existing || gwModel.InstallationMode == InstallationModeEnum.Modify || gwModel.InstallationMode == InstallationModeEnum.Upgrade)
                    {
                        ComponentInfo.SelectedOperation = ChangeIfUnspecified(ComponentInfo.SelectedOperation, UserRequestState.LeaveAlone);
                        ComponentInfo.AllowedOperations.Add(UserRequestState.Install);
                    }
                    else if (gwModel.InstallationMode == InstallationModeEnum.Remove)
                    {
                        ComponentInfo.SelectedOperation = ChangeIfUnspecified(ComponentInfo.SelectedOperation, UserRequestState.Remove);
                        ComponentInfo.AllowedOperations.Add(UserRequestState.Remove);
                    }
                    ComponentInfo.AllowedOperations.Add(UserRequestState.LeaveAlone);
                }
            }
                        
            SymeVio.WriteInfo("ExistingInstallationSummaryPresenter.ProcessProductComponent exiting");
        }


        /// <summary>
        /// Returns DesiredState only when SelectedOperation is Unspecified. For example,
        /// (Unspecified, Upgrade) gives Upgrade, while (Install, Upgrade) gives Install.
        /// </summary>
        private UserRequestState ChangeIfUnspecified(UserRequestState SelectedOperation, UserRequestState DesiredState)
        {
            if (SelectedOperation == UserRequestState.Unspecified)
            {
                return DesiredState;
            }
            else
            {
                return SelectedOperation;
            }
        }


        /// <summary>
        /// The PIM check sits outside the try, so its plain Exception reaches the task unwrapped.
        /// Only failures while copying are wrapped in FailInstallException.
        /// </summary>
        public override Task Validate()
        {
            SymeVio.WriteInfo("ExistingInstallationSummaryPresenter.Validate()");

            return Task.Factory.StartNew(() =>
            {
                SymeVio.WriteInfo("ExistingInstallationSummaryPresenter.Validate() - in task");

                // first, make sure that they don't try to remove the IM Console before removing the Web Console
                if (LocallyInstalled("proxypiminstaller") &&
                    view.PIMLocalInstallRequested == UserRequestState.Remove &&
                    LocallyInstalled("proxywcinstaller"))
                {
                            throw new Exception("Identity Manager cannot be Removed on this page if Web Console is currently installed. If you want to remove all components, you have to remove Web Console first, then on a second pass remove Identity Manager. Or use 'Uninstall' on Product's Bundle, instead of 'Change', which will remove all products in correct order automatically.");
                }

                try
                {
                    // local install is handled pretty simple,  get what user specified...
                    gwModel.UserRequestedLocalGWSInstall = view.GWSLocalInstallRequested;
                    gwModel.UserRequestedLocalWCInstall = view.WCLocalInstallRequested;
                    gwModel.UserRequestedLocalPIMInstall = view.PIMLocalInstallRequested;
                }
                catch (Exception e)
                {
                    SymeVio.WriteInfo("ExistingInstallationSummaryPresenter.Validate() - Exception: {0}", e.Message);
                    throw new FailInstallException(e);
                }
            });
        }

        /// <summary>
        /// If Load has not yet reached its check, the flag makes it return early. If Load is busy,
        /// this task blocks until Load calls SignalOperationComplete.
        /// </summary>
        public override Task Cancel()
        {
            SymeVio.WriteInfo("ExistingInstallationSummaryPresenter.Cancel()");

            return Task.Factory.StartNew(() =>
            {
                lock (this)
                {
                    cancelFlag = true;
                    if (isBusy)
                    {
                        SymeVio.WriteInfo("ExistingInstallationSummaryPresenter.Cancel: Waiting for current operation to complete");
                        // The lock stays held while waiting. Load takes the lock only before it
                        // sets isBusy, so it can still reach its signal.
                        operationComplete.WaitOne();
                        SymeVio.WriteInfo("ExistingInstallationSummaryPresenter.Cancel: operation completed");
                    }
                }
            });
        }


        /// <summary>
        /// Clears isBusy and sets the event only when busy, so repeated calls or calls on a path
        /// that never set isBusy leave the event unsignaled.
        /// </summary>
        private void SignalOperationComplete()
        {
            if (isBusy)
            {
                isBusy = false;
                operationComplete.Set();
            }
        }

        /// <summary>
        /// False both for a pid missing from PackagesInfo and for a known package with no installed
        /// version.
        /// </summary>
        private bool LocallyInstalled(string pid)
        {
            return (gwModel.PackagesInfo.ContainsKey(pid) && gwModel.PackagesInfo[pid].InstalledVersion != null);
        }

    }
}
