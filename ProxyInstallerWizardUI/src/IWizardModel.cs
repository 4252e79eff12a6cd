/*
 * State common to every wizard; WizardController sets WizardWasCanceled when the user cancels.
 */
using System;
namespace ProxyInstallerWizardUI
{
    public interface IWizardModel
    {
        bool WizardWasCanceled { get; set; }
        Exception InstallationException { get; set; }
    }
}
