using System;

namespace ProxyInstallerWizardUI
{
    /// <summary>
    /// Version text and the operating system check shared by the pages.
    /// </summary>
    public static class BundleUtils
    {
        /// <summary>
        /// The parts a version has, e.g. "10.2.1" for 10.2.1 and "10.2.1.300" for 10.2.1.300.
        /// </summary>
        public static string FormatVersionString(Version Version)
        {
            return Version.ToString();
        }

        /// <summary>
        /// The server products need a 64-bit system, and on Windows Server 2012 (6.2) or later.
        /// On false, Message says what was found.
        /// </summary>
        public static bool OSIsCompatibleWithBundleInstaller(IGWSystemInstallationModel Model, ref string Message)
        {
            OperatingSystem os = Environment.OSVersion;
            if (!Environment.Is64BitOperatingSystem || (os.Platform == PlatformID.Win32NT && os.Version < new Version(6, 2)))
            {
                Message = string.Format("This installation needs a 64-bit Windows Server 2012 or later; this machine runs {0} ({1}).",
                    os.VersionString, Environment.Is64BitOperatingSystem ? "64-bit" : "32-bit");
                return false;
            }
            return true;
        }
    }
}
