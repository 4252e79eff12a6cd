/*
 * A titled group of statistic rows, with a flag for whether the header is shown.
 */
using System;

namespace Proxy.Entity.Web
{
    public class GatewayStats
    {
        public string Header { get; set; }

        public bool DisplayHeader { get; set; }

        public GatewayStatsItemCollection Items { get; set; }
    }
}
