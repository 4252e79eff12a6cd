/*
 * Reads the installer's property-list file into a dictionary, checks that three required keys are
 * present, then parses their values and two optional keys into read-only properties. The
 * constructor stores the path and calls Load at once, so a bad or incomplete file surfaces as an
 * exception from the constructor itself. The exception classes below carry the messages shown to
 * the user. All but InstallerUnsupportedOperatingSystemException derive from InstallerException,
 * whose constructors write the exception to the shared log as soon as it is created, before it is
 * thrown.
 */
using System;
using System.IO;
using Proxy.Mono.Utility.SymeVio;
using Foundation;
using System.Diagnostics;

namespace Proxy.Mono.Mac.InstallerLogic
{
	public class Configuration {

        const string Key_MinimumOperatingSystemVersion = "MinimumOSVersion";
        const string Key_InstallDirectory = "InstallDirectory";
        const string Key_ProductName = "ProductName";
        const string Key_AutoStart = "AutoStart";
        const string Key_CompletionMessage = "CompletionMessage";

        string configFilePath;
        NSDictionary config;
        InstanceLogger log;

        public Configuration (string ConfigFilePath)
		{
            log = new InstanceLogger(Debug.Log, this);
            log.WriteInfo("Configuration file path = {0}", ConfigFilePath);
            configFilePath = ConfigFilePath;
            Load();
        }

        //
        //  PROPERTIES
        //

        public Version MinimumOperatingSystemVersion { get; private set; }
        public DirectoryInfo InstallDirectory { get; private set; }
        public string ProductName { get; private set; }
        public bool AutoStart { get; private set; }
        public string CompletionMessage { get; private set; }

        /// <summary>
        /// The presence checks run before any value is read, so a missing key is reported by name
        /// instead of failing somewhere in the parsing further down.
        /// </summary>
        void Load()
        {
            // Load

            try
            {
                // Any failure while building the dictionary, such as an unreadable file, becomes
                // InstallerConfigBadFormatException, and the original exception is discarded.
                config = new NSDictionary(configFilePath);
            }
            catch (Exception)
            {
                throw new InstallerConfigBadFormatException();
            }

            // Check parameters, this will throw if missing one or more required parameters
            RequiredParameter(Key_MinimumOperatingSystemVersion);
            // These calls stop at the first missing key, so only one missing parameter is reported
            // per attempt.
            RequiredParameter(Key_ProductName);
            RequiredParameter(Key_InstallDirectory);

            // Run logic that can possibly throw from here on
            var version = (string)(NSString)config[Key_MinimumOperatingSystemVersion];
            // Version.Parse needs two to four numeric components: "10.9" parses, a bare "10"
            // throws, and that exception is not an InstallerException.
            MinimumOperatingSystemVersion = Version.Parse(version);

            NSString tmp = (NSString)config[Key_InstallDirectory];
            log.WriteInfo("InstallDirectoryUnexpanded={0}", tmp);
            // ExpandTildeInPath turns a leading "~" into the current user's home folder, so
            // "~/Applications" becomes a folder under the user's home.
            InstallDirectory = new DirectoryInfo((string)tmp.ExpandTildeInPath());

            ProductName = (string)(NSString)config[Key_ProductName];

            AutoStart = false;
            // AutoStart is optional and stays false when the key is absent.
            if (config.ContainsKey(new NSString(Key_AutoStart)))
            {
                var autoStart = (NSNumber)config[Key_AutoStart];
                // Any nonzero number counts as true: 1 or 2 gives true, 0 gives false.
                AutoStart = ((int)autoStart != 0) ? (true) : (false);
            }

            // Defaults to an empty string so callers get a string even when the optional key is
            // absent.
            CompletionMessage = "";
            if (config.ContainsKey(new NSString(Key_CompletionMessage)))
            {
                CompletionMessage = (string)(NSString)config[Key_CompletionMessage];
            }

            log.WriteInfo("InstallDirectory={0}", InstallDirectory);
            log.WriteInfo("Minimum OS version={0}", MinimumOperatingSystemVersion);
            log.WriteInfo("ProductName={0}", ProductName);

        }

        /// <summary>
        /// Checks only that the key exists, not the type of its value; a wrong type fails later
        /// when Load casts it.
        /// </summary>
        void RequiredParameter(string ParameterName)
        {
            if (! config.ContainsKey(new NSString(ParameterName)))
            {
                throw new InstallerConfigMissingParameterException(ParameterName);
            }
        }
	}

    //
    //  EXCEPTION CLASSES
    //

    public class InstallerException : Exception
    {
        /// <summary>
        /// Every subclass goes through one of these constructors, so each installer exception is
        /// logged in full on construction, even if it is never thrown.
        /// </summary>
        public InstallerException(string Message)
            : base(Message)
        {
            Debug.Log.WriteException(this);
        }
        public InstallerException(string Message, Exception InnerException)
            : base(Message, InnerException)
        {
            Debug.Log.WriteException(this);
        }
    }

    public class InstallerConfigBadFormatException : InstallerException
    {
        public InstallerConfigBadFormatException()
            : base("There is a problem with the installation package. The configuration file is corrupt or missing.")
        {
        }
    }

    public class InstallerImageCorruptionException : InstallerException
    {
        public InstallerImageCorruptionException()
            : base("There is a problem with the installation package. One or more files are missing.")
        {
        }
    }

    public class InstallerConfigMissingParameterException : InstallerException
    {
        public InstallerConfigMissingParameterException(string ParameterName)
            : base(string.Format("There is a problem with the installation package. The configuration is missing a parameter: {0}", ParameterName))
        {
            Parameter = ParameterName;
        }
        /// <summary>
        /// Holds the missing key name, so callers can read it without parsing the message.
        /// </summary>
        public string Parameter {get; private set; }
    }

    public class InstallerCanceledByUserException : InstallerException
    {
        public InstallerCanceledByUserException()
            : base("The installation was cancelled.")
        {
        }
    }

    /// <summary>
    /// Derives from Exception directly, so it is not logged on construction;
    /// InstallationDriver.DoInstall dumps it with WriteException because it is not an
    /// InstallerException.
    /// </summary>
    public class InstallerUnsupportedOperatingSystemException : Exception
    {
        public InstallerUnsupportedOperatingSystemException(Version RequiredVersion, Version CurrentVersion)
            : base(string.Format("This software requires operating system version {0} or greater. The current version is {1}", RequiredVersion, CurrentVersion))
        {
        }
    }

    public class InstallerNotEnoughDiskSpaceException : InstallerException
    {
        /// <summary>
        /// Both values are byte counts.
        /// </summary>
        public InstallerNotEnoughDiskSpaceException(UInt64 RequiredDiskSpaceBytes, UInt64 CurrentFreeBytes)
            : base(string.Format("This software requires at least {0} bytes of disk space to be available. Currently only {1} are available.", RequiredDiskSpaceBytes, CurrentFreeBytes))
        {
        }
    }

    public class InstallerCompletedWithRollbackException : InstallerException
    {
        /// <summary>
        /// The failure that triggered the rollback becomes the inner exception, so the cause is
        /// kept.
        /// </summary>
        public InstallerCompletedWithRollbackException(Exception RollbackReason)
            : base("The installation was rolled back due to an error", RollbackReason)
        {
        }
    }

    public class InstallerRollbackFailedException : InstallerException
    {
        /// <summary>
        /// The inner exception is the error raised while the rollback itself ran.
        /// </summary>
        public InstallerRollbackFailedException(Exception RollbackFailureReason)
            : base("The installation was rolled back, but the rollback failed", RollbackFailureReason)
        {
        }
    }

    public class InstallerRegisteredAppInDifferentLocationException : InstallerException
    {
        public InstallerRegisteredAppInDifferentLocationException(string ProductName, string RegisteredAppPath)
            : base(string.Format("The application '{0}' is already installed at '{1}'. Please remove the existing application before installing this one.", ProductName, RegisteredAppPath))
        {
        }
    }

    public class InstallerAppIsRunningException : InstallerException
    {
        public InstallerAppIsRunningException(string ProductName)
            : base(string.Format("The application '{0}' is currently running. Please exit the application before installing.", ProductName))
        {
        }
    }

    public class InstallerRegistrationException : InstallerException
    {
        /// <summary>
        /// The number is the nonzero status returned by the registration call.
        /// </summary>
        public InstallerRegistrationException(string ProductName, uint LaunchServicesErrorCode)
            : base(string.Format("The application '{0}' failed to register with Launch Services. Error code {1} was returned", ProductName, LaunchServicesErrorCode))
        {
        }
    }

    public class InstallerRunInstalledAppException : InstallerException
    {
        public InstallerRunInstalledAppException(string ProductName, Exception InnerException)
            : base("Failed to launch installed application.", InnerException)
        {
        }
    }

    public class InstallerDowngradeException : InstallerException
    {
        /// <summary>
        /// The message names the new version first and then the existing one, while the parameters
        /// come in the opposite order.
        /// </summary>
        public InstallerDowngradeException(System.Version ExistingAppVersion, System.Version NewAppVersion)
            : base(string.Format("The version you are trying to install ({0}) is older than the currently installed version ({1}). If a downgrade is desired, then please remove the existing version first.", NewAppVersion.ToString(), ExistingAppVersion.ToString()))
        {
        }
    }
}
