/*
 * Supplies the authentication layer with the shared secret and first-connection state of one
 * GatewayConfig; without a config it reports an empty secret and a first connection.
 */
using Proxy.Mono.Transport.PrxNetClient;

namespace Proxy.Mono.Host.PhSettings
{
    public class HostGatewayAuthenticationProxy : IAuthenticationProxy
    {
        GatewayConfig m_config = null;

        public HostGatewayAuthenticationProxy()
        {
        }

        public HostGatewayAuthenticationProxy(GatewayConfig config)
        {
            m_config = config;
        }

        public string
        GetSharedSecret()
        {
            if (m_config == null)
                return "";
            return m_config.SharedSecret;
        }
        
        public bool
        IsFirstConnectionToKnownGateway()
        {
            if (m_config == null)
                return true;
            // SecurityModel 0 is both the constructor default and the value ClearDerivedFields
            // sets.
            return (m_config.SecurityModel == 0);
        }

        public string
        GetSimplePassword()
        {
            return "";
        }
    }
}
