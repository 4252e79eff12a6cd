/*
 * Runs a custom Burn bootstrapper application: it wraps itself in a BootstrapperWrapper, shows the
 * wizard UI, and runs a WinForms message loop until the root form closes. The wizard controller
 * drives the install through the wrapper. When the controller asks to close, the requested reboot
 * flag and error code are stored and Engine.Quit is called. The engine's Shutdown event, forwarded
 * by the wrapper, later reads those stored values to set the final result.
 */
using System;
using System.Windows.Forms;

using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

using Proxy.Log;

using ProxyInstallerWizardUI;
using Proxy.Interface.Log;

namespace ProxyGWSBundleBootstrap
{
    public class ProxyBootstrapperApp : BootstrapperApplication 
    {
        private RootUIContainer containerForm;
        private WizardContainerView wizardContainer;

        private BootstrapperWrapper bootstrapperWrapper;

        /// <summary>
        /// Written by wizardController_RequestClose and read by the Shutdown handler; both start as
        /// no reboot and success.
        /// </summary>
        private bool shouldReboot;
        private int errorCode;

        public ProxyBootstrapperApp()
        {
            shouldReboot = false;
            errorCode = 0;
            
            bootstrapperWrapper = new BootstrapperWrapper(this);
            bootstrapperWrapper.Shutdown += new EventHandler<ShutdownEventArgs>(bootstrapperWrapper_Shutdown);
        }

        /// <summary>
        /// An error code wins over a reboot. With shouldReboot true and errorCode 1603, Result is
        /// first set to Restart and then overwritten with Error.
        /// </summary>
        void bootstrapperWrapper_Shutdown(object sender, ShutdownEventArgs e)
        {
            LogManager.SymeVio.WriteInfo("BootstrapperWrapper_Shutdown: {0}", e.Result);
            if (shouldReboot)
            {
                LogManager.SymeVio.WriteInfo("BootstrapperWrapper_Shutdown: forcing reboot");
                e.Result = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Result.Restart;

            }
            if (errorCode != 0)
                e.Result = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Result.Error;
        }

        protected override void Run()
        {
            // Logging must be set up before anything else writes to LogManager.SymeVio, including
            // the Shutdown handler.
            LogManager.InitializeFromISymeVio(new BurnEngineLogger(this.Engine));
            LogManager.SymeVio.WriteInfo("Run");

            // Declared before the FormClosing lambda so the lambda captures it. It stays null
            // until the controller is built below, which is why the lambda checks for null.
            BootstrapperWizardController wizardController = null as BootstrapperWizardController;
            

            LogManager.SymeVio.WriteInfo("Creating root container form");

            containerForm = new RootUIContainer();

            // A user's close is cancelled and turned into a wizard cancel request, so the window
            // does not close on the user's click. Other close reasons are not cancelled but still
            // notify the controller.
            containerForm.FormClosing += (o, e) =>
                { 
                    if (e.CloseReason == CloseReason.UserClosing)
                        e.Cancel = true;

                    if (wizardController != null)
                        wizardController.Cancel();
                };

            LogManager.SymeVio.WriteInfo("Creating wizard container");
            wizardContainer = new WizardContainerView(containerForm);
            containerForm.ShowPage(wizardContainer);
            containerForm.Show();


            LogManager.SymeVio.WriteInfo("Creating wizard controller");
            wizardController = new BootstrapperWizardController(wizardContainer, bootstrapperWrapper);
            wizardController.RequestClose += new EventHandler<ProxyInstallerWizardUI.RequestCloseEventArgs>(wizardController_RequestClose);
            wizardController.Start();

            LogManager.SymeVio.WriteInfo("Starting dispatch");
            // Blocks Run until containerForm closes.
            System.Windows.Forms.Application.Run(containerForm);
        }

        private void wizardController_RequestClose(object sender, ProxyInstallerWizardUI.RequestCloseEventArgs e)
        {
            shouldReboot = e.ShouldReboot;
            errorCode = e.ErrorCode;

            LogManager.SymeVio.WriteInfo("Close requested: shouldReboot={0} errorCode={1}", shouldReboot, errorCode);

            // The reboot flag and error code are stored before Quit because the Shutdown handler
            // reads them later to set the final result.
            this.Engine.Quit(errorCode);
        }
    }
}
