/*
 * One gateway entry used for login: server, protocol name and port, an enabled flag and an int
 * ProtocolOrder.
 */
using System;

namespace Proxy.Entity
{
    public class LoginGateway
    {
        public Guid GatewayId { get; set; }

        public bool IsEnabled { get; set; }

        public int Port { get; set; }

        public string ProtocolName { get; set; }

        public int ProtocolOrder { get; set; }

        public string ServerName { get; set; }
    }
}
