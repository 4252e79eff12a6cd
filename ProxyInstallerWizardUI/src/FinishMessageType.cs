/*
 * Selects which completion message IFinishView shows through its FinishMessage setter.
 */
namespace ProxyInstallerWizardUI
{
    public enum FinishMessageType
    {
        Complete, CompleteRebootRequired, ResumeRebootRequired
    }
}
