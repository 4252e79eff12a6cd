using System.Windows.Forms;

namespace ServerConfigCheck
{
    /// <summary>
    /// The window that holds the wizard's pages (MainForm): a page loads the next one, ends the
    /// program, or sets the Enabled state and caption of the three buttons (a null caption keeps
    /// the current one).
    /// </summary>
    public interface IWizardPageParentInterface
    {
        void LoadWizardPage(UserControl page);
        void ExitApplication();
        void ConfigureBackButton(bool enabled, string text);
        void ConfigureNextButton(bool enabled, string text);
        void ConfigureCancelButton(bool enabled, string text);
    }
}
