/*
 * Port page for the gateway SSL port and the website ports, with one enable flag for each panel.
 */
using System.Collections.Generic;

namespace ProxyInstallerWizardUI
{
    interface IPortSelectionEntryView : IWizardPageView
    {
        ushort GatewaySSLPort { get; set; }
        List<ushort> WebSitePorts { get; set; }
        bool EnableGatewayPanel { set; }
        bool EnableWebSitePanel { set; }
    }
}
