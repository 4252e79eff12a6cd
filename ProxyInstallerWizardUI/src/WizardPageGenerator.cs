using System;

namespace ProxyInstallerWizardUI
{
    public class PackageInfo
    {
        public PackageInfo(string PackageIdParam, string DescriptionParam, string BundledVersionParam)
        {
            PackageId = PackageIdParam;
            DetectedState = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.PackageState.Unknown;
            // An empty version string becomes a 0.0 version instead of reaching the Version
            // parser; any other text must parse as a version or the constructor throws.
            if (BundledVersionParam != "")
            {
                BundledVersion = new Version(BundledVersionParam);
            }
            else
            {
                BundledVersion = new Version();
            }
            // Null until detection reports an installed copy, so null means nothing was found on
            // the machine.
            InstalledVersion = null;
            RelatedPackageOperation = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.RelatedOperation.None;
            Description = DescriptionParam;
        }

        /// Unique, static identifier for the package
        public string PackageId { get; protected set; }

        /// Description of this package
        public string Description { get; protected set; }

        /// Version of the package within this bundle
        public Version BundledVersion { get; protected set; }

        /// State of the package, such as "Absent", "Cached", "Present", etc...
        public Microsoft.Tools.WindowsInstallerXml.Bootstrapper.PackageState DetectedState { get; set; }

        /// Operation to be performed on behalf of this package, as indicated by another package in the bundle
        public Microsoft.Tools.WindowsInstallerXml.Bootstrapper.RelatedOperation RelatedPackageOperation { get; set; }

        /// A related version to the package, used to help determine RelatedPackageOperation
        public Version RelatedPackageVersion { get; set; }

        /// Version of the package already installed on the machine (if any)
        public Version InstalledVersion { get; set; }
    }

    public class LocallyInstalledProxyPackageInfo
    {
        public string sqlInstance;
        public string sqlDatabase;
        public string programDir;
    }

    /// <summary>
    /// Plan entry for one package: what to do with it, the request state to hand the engine, and
    /// whether it is listed in the UI.
    /// </summary>
    public class PackagePlanInfo
    {
        public PackagePlanInfo(string PackageId, Version PackageInstalledVersion, PackagePlanInfo.PlannedAction PackageAction)
        {
            Id = PackageId;
            InstalledVersion = PackageInstalledVersion;
            Action = PackageAction;

            PlannedRequestState = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.RequestState.None;
            ForcePlannedState = false;

            HideFromUI = false; // default

        }

        /// <summary>
        /// This constructor leaves ForcePlannedState and HideFromUI at their false defaults and
        /// records no installed version.
        /// </summary>
        public PackagePlanInfo(string PackageId)
        {
            Id = PackageId;

            InstalledVersion = null;
            Action = PackagePlanInfo.PlannedAction.None;
            PlannedRequestState = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.RequestState.None;
        }

        public string Id { get; set; }

        public Version InstalledVersion { get; set; }

        public PackagePlanInfo.PlannedAction Action { get; set; }

        public enum PlannedAction
        {
            Install,
            Upgrade,
            Remove,
            None
        }

        public Microsoft.Tools.WindowsInstallerXml.Bootstrapper.RequestState PlannedRequestState { get; set; }

        public bool ForcePlannedState { get; set; }

        public bool HideFromUI { get; set; }

    }

    //
    // Class that generates wizard pages 
    //
    public abstract class WizardPageGenerator
    {
        /// <summary>
        /// Shared instance that presenters go through to open pages and popups; it must be assigned
        /// before any browse button is used.
        /// </summary>
        public static WizardPageGenerator Instance { get; set; }

        public abstract WizardPagePresenter DisplayWizardPage(WizardPages Page);
        public abstract void DisplayPopupPage(PopupPages Page);
    }
}
