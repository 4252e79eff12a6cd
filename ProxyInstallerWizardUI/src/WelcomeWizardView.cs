namespace ProxyInstallerWizardUI
{
    /// <summary>
    /// The welcome page of an installation: a message only.
    /// </summary>
    public class WelcomeWizardView : TextPageView
    {
        public WelcomeWizardView()
        {
            Message = "This wizard installs the " + BrandInfoManaged.Resource1.ProductName + " server components on this machine.\r\nClick Next to continue.";
        }
    }

    /// <summary>
    /// The welcome page of a removal: a message only.
    /// </summary>
    public class WelcomeUninstallWizardView : TextPageView
    {
        public WelcomeUninstallWizardView()
        {
            Message = "This wizard removes the " + BrandInfoManaged.Resource1.ProductName + " server components from this machine.\r\nClick Next to continue.";
        }
    }
}
