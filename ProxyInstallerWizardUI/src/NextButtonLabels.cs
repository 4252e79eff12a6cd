/*
 * Caption variant for the Next button, set through IWizardView.NextButtonType.
 */
namespace ProxyInstallerWizardUI
{
    public enum NextButtonLabels
    {
        Next, Install, Remove
    }
}
