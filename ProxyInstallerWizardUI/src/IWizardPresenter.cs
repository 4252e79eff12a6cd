/*
 * Per-page logic: WizardController calls Validate, then SaveState, before moving forward, and only
 * SaveState when going back.
 */
using System.Threading.Tasks;

namespace ProxyInstallerWizardUI
{
    public interface IWizardPresenter
    {
        Task Load();
        Task Validate();
        Task SaveState();
        string PageName { get; }
        string PageDescription { get; }
        Task Cancel();
    }
}
