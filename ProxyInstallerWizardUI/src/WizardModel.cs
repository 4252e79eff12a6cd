/*
 * Minimal IWizardModel: the cancel flag starts false and InstallationException starts null.
 */
using System;

namespace ProxyInstallerWizardUI
{
    public class WizardModel: IWizardModel
    {
        public WizardModel()
        {
            WizardWasCanceled = false;
        }
        public bool WizardWasCanceled { get; set; }
        public Exception InstallationException { get; set; }
    }
}
