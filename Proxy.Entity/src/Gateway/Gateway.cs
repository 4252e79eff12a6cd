/*
 * Describes one gateway by its id, display and server names, RunAs value and version string.
 */
using System;

namespace Proxy.Entity.Gateway
{
    public class Gateway
    {
        public Guid GatewayId { get; set; }

        public string DisplayName { get; set; }

        public string ServerName { get; set; }

        public string RunAs { get; set; }

        public string GatewayVersion { get; set; }
    }
}
