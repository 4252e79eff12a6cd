/*
 * Handles the page for the gateway SSL port and the web site ports. Load decides which panel can
 * be edited from the installation mode, the user's install requests and the packages already
 * installed, then fills the view from the model. The two enabled flags it stores are what Validate
 * checks: it requires a gateway port, at least one web site port, or both, and rejects a web site
 * port equal to the gateway port when both panels are enabled. SaveState copies both values back
 * whatever the panels' state.
 */
using System;
using System.Threading.Tasks;

namespace ProxyInstallerWizardUI
{
    class PortSelectionEntryPresenter : WizardPagePresenter
    {
        private IPortSelectionEntryView view;
        private INotificationView notificationView;
        private IGWSystemInstallationModel model;
        /// <summary>
        /// Both flags start true, so Validate run before Load checks both ports.
        /// </summary>
        private bool gatewayPanelEnabled;
        private bool webSitePanelEnabled;

        public PortSelectionEntryPresenter(IPortSelectionEntryView View, INotificationView NotificationView, IGWSystemInstallationModel Model)
        {
            PageName = "Port Selection";
            this.view = View;
            this.model = Model;
            this.notificationView = NotificationView;
            gatewayPanelEnabled = true;
            webSitePanelEnabled = true;
        }

        public override async Task Load()
        {
            await Task.Factory.StartNew(
                           () =>
                           {
                               // test upgrade modes - we want to disable the respective panel if it is being upgraded
                               if (model.LocallyInstalledProxyPackages.ContainsKey("proxywcinstaller") ||
                                   model.LocallyInstalledProxyPackages.ContainsKey("proxypiminstaller"))
                               {
                                   // Upgrade of a web console or an Identity Manager service
                                   // hard-code as false so it cannot even be turned back on
                                   // web site cannot ever be set back on, so self-disabling
                                   webSitePanelEnabled = false;
                               }
                               else
                               {
                                   // Example: in ModifyAdvanced mode with neither package
                                   // installed the panel is enabled; otherwise it needs a
                                   // requested local Identity Manager or web console install.
                                   webSitePanelEnabled = (model.InstallationMode == InstallationModeEnum.ModifyAdvanced || model.InstallationMode == InstallationModeEnum.NewQuick) ||
                                                         (model.UserRequestedLocalPIMInstall == UserRequestState.Install) ||
                                                         (model.UserRequestedLocalWCInstall == UserRequestState.Install);
                               }
                               view.EnableWebSitePanel = webSitePanelEnabled;

                               // No installed-package check applies to the gateway panel; only the
                               // mode and the gateway install request decide.
                               gatewayPanelEnabled = (model.InstallationMode == InstallationModeEnum.ModifyAdvanced ||
                                                        model.InstallationMode == InstallationModeEnum.NewQuick) ||
                                                     model.UserRequestedLocalGWSInstall == UserRequestState.Install;
                               view.EnableGatewayPanel = gatewayPanelEnabled;

                               view.GatewaySSLPort = model.GatewaySSLProtocolPort;
                               view.WebSitePorts = model.WebSitePorts;
                           }
             );
        }

        public override async Task SaveState()
        {
            await Task.Factory.StartNew(
                           () =>
                           {
                               model.GatewaySSLProtocolPort = view.GatewaySSLPort;
                               model.WebSitePorts = view.WebSitePorts;
                           }
            );
        }

        public override async Task Validate()
        {
            await Task.Factory.StartNew(
                           () =>
                           {
                               notificationView.ShowBusyMessage("");

                               // Gateway only requires a port above zero, web site only requires
                               // at least one port; the final branch covers both enabled and both
                               // disabled, and demands both values.
                               if (gatewayPanelEnabled && !webSitePanelEnabled)
                               {
                                   // have to provide a gateway port if that panel is enabled
                                   if (view.GatewaySSLPort <= 0)
                                   {
                                       throw new Exception("A valid Gateway port must be specified.");
                                   }
                               } 
                               else
                               {
                                   if (!gatewayPanelEnabled && webSitePanelEnabled)
                                   {
                                       // have to provide at least one web site port if that panel is enabled
                                       if (view.WebSitePorts.Count <= 0)
                                       {
                                           throw new Exception("A valid Web Site port must be specified.");
                                       }
                                   } 
                                   else
                                   {
                                       if (view.GatewaySSLPort <= 0 || view.WebSitePorts.Count == 0)
                                       {
                                           throw new Exception("A valid Gateway port and at least one Web Site port must be specified.");
                                       }
                                   }
                               }

                               // if both enabled, validate neither port conflict
                               if (gatewayPanelEnabled && webSitePanelEnabled)
                               {
                                   // Example: web site ports 80 and 443 with gateway port 443 fail
                                   // here.
                                   foreach (ushort p in view.WebSitePorts)
                                   {
                                       if (p == view.GatewaySSLPort)
                                       {
                                           throw new Exception("The same port cannot be used by both the Gateway and the Web Site.");
                                       }
                                   }
                               }
                           }
            );
        }
    }
}
