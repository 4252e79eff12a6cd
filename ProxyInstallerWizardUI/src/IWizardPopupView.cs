/*
 * Popup shown through IWizardView.ShowPopup; it exposes only its native UI object.
 */
namespace ProxyInstallerWizardUI
{
    public interface IWizardPopupView
    {
        object NativeUIObject { get; }
    }
}
