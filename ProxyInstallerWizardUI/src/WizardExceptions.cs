using System;

namespace ProxyInstallerWizardUI
{
    /// <summary>
    /// Ends the wizard on its error page; the inner exception is the cause that is shown and
    /// logged.
    /// </summary>
    public class FailInstallException : Exception
    {
        public FailInstallException(Exception Inner) : base(Inner.Message, Inner)
        {
        }
    }

    /// <summary>
    /// A page refused to move on and has already told the user why.
    /// </summary>
    public class ValidationSilentFailException : Exception
    {
        public ValidationSilentFailException() : base("Validation failed")
        {
        }
    }

    /// <summary>
    /// The engine reports a reboot still pending from an earlier run.
    /// </summary>
    public class PendingRebootException : Exception
    {
        public PendingRebootException() : base(Properties.Resources.ErrorPendingReboot)
        {
        }
    }

    /// <summary>
    /// The wizard is done: whether the machine should restart, and the code the bundle ends with.
    /// </summary>
    public class RequestCloseEventArgs : EventArgs
    {
        public RequestCloseEventArgs(bool ShouldReboot, int ErrorCode)
        {
            this.ShouldReboot = ShouldReboot;
            this.ErrorCode = ErrorCode;
        }

        public bool ShouldReboot { get; private set; }
        public int ErrorCode { get; private set; }
    }

    /// <summary>
    /// One package of the bundle as the bootstrapper application data describes it.
    /// </summary>
    public class WixPackageProperties
    {
        public string Id { get; set; }
        public string DisplayName { get; set; }
        public string Version { get; set; }
    }
}
