/*
 * Holds every choice the server bundle's wizard pages collect and turns them into the engine's
 * install plan. The constructor gives every string, list and dictionary an empty or default value,
 * and pages then read and write the properties directly. During planning, the engine's handler is
 * expected to call ProcessPackagePlan once per package, which overrides the requested state based
 * on InstallationMode and the per-component requests. The resume checks read the wrapper's engine
 * variables and command, so they only work against a live bootstrapper.
 */
using System;
using System.Collections.Generic;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Proxy.Log;
using ProxyDbHelper;

namespace ProxyInstallerWizardUI
{
    /// <summary>
    /// What the pages of the server bundle's wizard collect, shared by all of them, and the plan
    /// it gives each package. Strings start empty and lists empty, so pages can show them as they
    /// are.
    /// </summary>
    public class ProxyGWSBundleWizardStateModel : WizardModel, IGWSystemInstallationModel
    {
        public ProxyGWSBundleWizardStateModel(IBootstrapperWrapper Bootstrapper)
        {
            this.Bootstrapper = Bootstrapper;
            // Starts with Windows authentication and empty credentials until the database page
            // fills them in.
            Sql = new SqlConnectionParameters { SqlServerAndInstance = "", SqlDatabaseName = "", authType = SqlAuthenticationType.Windows, authUsername = "", authPassword = "" };
            WebConsoleUserAccount = WebConsoleUserPassword = GatewayUserAccount = GatewayUserPassword = PIMUserAccount = PIMUserPassword = "";
            GatewayLicenseKeys = new List<string>();
            MachineFQDN = PreferredFQDN = CertificateThumbprint = SecretCertThumbprint = "";
            // Default gateway port is 8443 with a single web site port of 443; PreLoadDbData can
            // replace the gateway port from a joined farm.
            GatewaySSLProtocolPort = 8443;
            WebSitePorts = new List<ushort> { 443 };
            OnDemandApplicationAccess = OnDemandApplicationAccessType.OnDemandViaWebConsole;
            PackagesInfo = new Dictionary<string, PackageInfo>();
            LocallyInstalledProxyPackages = new Dictionary<string, LocallyInstalledProxyPackageInfo>();
            RelatedBundleOperation = RelatedOperation.None;
            RelatedBundleProductCode = "";
            SqlServerAndInstanceFromComponents = SqlDatabaseNameFromComponents = "";
            LocalSQLInstanceNames = new List<string>();
            RestartRequired = RestartMode.None;
        }

        public InstallationModeEnum InstallationMode { get; set; }
        public bool InstallSqlExpress { get; set; }
        public FarmDbInstallationModeEnum FarmDbInstallationMode { get; set; }
        public SqlConnectionParameters Sql { get; set; }
        public string WebConsoleUserAccount { get; set; }
        public string WebConsoleUserPassword { get; set; }
        public bool WebConsoleUserIsSet { get; set; }
        public string GatewayUserAccount { get; set; }
        public string GatewayUserPassword { get; set; }
        public bool GatewayUserIsSet { get; set; }
        public string PIMUserAccount { get; set; }
        public string PIMUserPassword { get; set; }
        public bool PIMUserIsSet { get; set; }
        public List<string> GatewayLicenseKeys { get; set; }
        public bool isTrialLicenseSelected { get; set; }
        public bool licenseAgreementAccepted { get; set; }
        public string MachineFQDN { get; set; }
        public string PreferredFQDN { get; set; }
        public string CertificateThumbprint { get; set; }
        public ushort GatewaySSLProtocolPort { get; set; }
        public List<ushort> WebSitePorts { get; set; }
        public OnDemandApplicationAccessType OnDemandApplicationAccess { get; set; }
        public string SecretCertThumbprint { get; set; }
        public bool UCRTIsPresent { get; set; }
        public IBootstrapperWrapper Bootstrapper { get; private set; }
        public Dictionary<string, PackageInfo> PackagesInfo { get; set; }
        public Dictionary<string, LocallyInstalledProxyPackageInfo> LocallyInstalledProxyPackages { get; set; }
        public RelatedOperation RelatedBundleOperation { get; set; }
        public string RelatedBundleProductCode { get; set; }
        public Version RelatedBundleVersion { get; set; }
        public bool Quiet { get; set; }
        public int DetectedDatabaseSchemaVersion { get; set; }
        public UserRequestState UserRequestedLocalGWSInstall { get; set; }
        public UserRequestState UserRequestedLocalWCInstall { get; set; }
        public UserRequestState UserRequestedLocalPIMInstall { get; set; }
        public RestartMode RestartRequired { get; set; }
        public string SqlServerAndInstanceFromComponents { get; set; }
        public string SqlDatabaseNameFromComponents { get; set; }
        public List<string> LocalSQLInstanceNames { get; set; }

        /// <summary>
        /// Installed versions up to this one are too old to upgrade.
        /// </summary>
        public Version VersionMin
        {
            // A new object on each call. With only major and minor set, build and revision are
            // unset, so 10.0 compares lower than 10.0.0.
            get { return new Version(10, 0); }
        }

        /// <summary>
        /// The execute page saved the wizard's choices before the engine applied them.
        /// </summary>
        public bool HasResumeStatePersisted
        {
            get
            {
                // The variable must both exist and be non-empty; checking that it exists first
                // avoids reading a variable the engine doesn't have.
                return Bootstrapper.Engine.ContainsStringVariable("PROXYBUNDLERESUMESTATE") &&
                    !string.IsNullOrEmpty(Bootstrapper.Engine.GetStringVariable("PROXYBUNDLERESUMESTATE"));
            }
        }

        /// <summary>
        /// Resumed after a reboot that came before the wizard applied anything: the one the .NET
        /// prerequisite of the bootstrapper asked for.
        /// </summary>
        public bool RestartedAfterNetfxForBootstrapper
        {
            // Both parts must hold, so a resume for another reason, or a reboot after the state
            // was saved, gives false.
            get { return Bootstrapper.Command.Resume == ResumeType.Reboot && !HasResumeStatePersisted; }
        }

        public string GetBestPackageDescription(string PackageId)
        {
            PackageInfo info;
            // Falls back to the id when it is null, unknown or has an empty description, so the
            // result is null only for a null id.
            if (PackageId != null && PackagesInfo.TryGetValue(PackageId, out info) && !string.IsNullOrEmpty(info.Description))
            {
                return info.Description;
            }
            return PackageId;
        }

        /// <summary>
        /// Joining a farm: the gateway's port, name, certificate and on-demand access as the farm
        /// database holds them, for the pages that follow. A new database holds none.
        /// </summary>
        public void PreLoadDbData()
        {
            // Other modes have no existing farm to read, so the defaults stay.
            if (FarmDbInstallationMode != FarmDbInstallationModeEnum.Join)
            {
                return;
            }
            // The authentication type is passed as its enum's integer value written as text.
            FarmDbInfo farm = new FarmDbInfo(Sql.SqlServerAndInstance, Sql.SqlDatabaseName, ((int)Sql.authType).ToString(), Sql.authUsername, Sql.authPassword);
            bool enabled;
            ushort port;
            int mode, modeHost;
            string restrictions, restrictionsHost;
            // This call is outside the try below, so a failure here propagates to the caller.
            farm.GetGatewayProtocolSetting("SSL", out enabled, out port, out mode, out modeHost, out restrictions, out restrictionsHost);
            // Zero means no port is stored, so 8443 or the port set earlier is kept.
            if (port != 0)
            {
                GatewaySSLProtocolPort = port;
            }
            // The certificate and on-demand reads share one try. A failure logs the message at
            // info level and keeps whatever was already assigned, so a bad access setting after a
            // successful certificate read leaves the new thumbprint but the old access mode.
            try
            {
                string fqdn, thumbprint, password, type;
                DateTime created, expires;
                farm.GetGatewayCertificate(out fqdn, out thumbprint, out created, out expires, out password, out type);
                // A null name keeps the preferred name already set, while the thumbprint is taken
                // as returned, even if null.
                PreferredFQDN = fqdn ?? PreferredFQDN;
                CertificateThumbprint = thumbprint;
                // int.Parse throws on a missing or non-numeric setting, and the catch below
                // handles that.
                OnDemandApplicationAccess = (OnDemandApplicationAccessType)int.Parse(farm.GetGatewaySetting("OnDemandApplicationAccess"));
            }
            catch (Exception e)
            {
                LogManager.SymeVio.WriteInfo("PreLoadDbData: {0}", e.Message);
            }
        }

        /// <summary>
        /// Removal and layout keep the engine's plan. Otherwise the database and the bundle's
        /// settings are installed; the components follow the mode: all of them for a quick new
        /// install, none for a new database only, and what the user asked for each one when
        /// joining, modifying or upgrading. Other packages (prerequisites) keep the engine's plan.
        /// </summary>
        public void ProcessPackagePlan(string PackageId, ref RequestState PlannedState)
        {
            // Returning without assigning leaves PlannedState exactly as the engine proposed it.
            if (InstallationMode == InstallationModeEnum.Remove || InstallationMode == InstallationModeEnum.Layout)
            {
                return;
            }
            // For example, NewAdvanced plans every component as None while DBInstaller and
            // BundleSettings stay Present; NewQuick plans all three components Present.
            bool quick = InstallationMode == InstallationModeEnum.NewQuick;
            bool databaseOnly = InstallationMode == InstallationModeEnum.NewAdvanced;
            switch (PackageId)
            {
                case PackageIds.DBInstaller:
                case PackageIds.BundleSettings:
                    PlannedState = RequestState.Present;
                    break;
                case PackageIds.SQLExpress:
                    // When not requested, SQL Express is planned as None, not Absent.
                    PlannedState = InstallSqlExpress ? RequestState.Present : RequestState.None;
                    break;
                case PackageIds.GWS:
                    // Database-only takes precedence over quick. In the remaining modes the user's
                    // choice is mapped by Requested: Upgrade gives Present, and Remove gives
                    // Absent.
                    PlannedState = databaseOnly ? RequestState.None : quick ? RequestState.Present : Requested(UserRequestedLocalGWSInstall);
                    break;
                case PackageIds.WC:
                    PlannedState = databaseOnly ? RequestState.None : quick ? RequestState.Present : Requested(UserRequestedLocalWCInstall);
                    break;
                case PackageIds.PIM:
                    PlannedState = databaseOnly ? RequestState.None : quick ? RequestState.Present : Requested(UserRequestedLocalPIMInstall);
                    break;
                case PackageIds.WCOSFeatures:
                    // The OS features are planned Present when quick or when the Web Console or
                    // Identity Manager will be present; removing or leaving both alone plans None,
                    // not Absent.
                    PlannedState = !databaseOnly && (quick || Requested(UserRequestedLocalWCInstall) == RequestState.Present ||
                        Requested(UserRequestedLocalPIMInstall) == RequestState.Present) ? RequestState.Present : RequestState.None;
                    break;
            }
        }

        /// <summary>
        /// LeaveAlone and any other value map to None.
        /// </summary>
        private static RequestState Requested(UserRequestState State)
        {
            switch (State)
            {
                case UserRequestState.Install:
                case UserRequestState.Upgrade:
                    return RequestState.Present;
                case UserRequestState.Remove:
                    return RequestState.Absent;
                default:
                    return RequestState.None;
            }
        }
    }
}
