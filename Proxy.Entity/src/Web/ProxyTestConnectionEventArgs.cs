/*
 * Carries the outcome of a connection attempt for one protocol and gateway station specifier: an
 * int result code, a reason text and a ProxyCertError.
 */
using System;

namespace Proxy.Entity.Web
{
    public class ProxyTestConnectionEventArgs : EventArgs
    {
        /// <summary>
        /// Stores the arguments as given; the private setters keep them fixed afterwards.
        /// </summary>
        public ProxyTestConnectionEventArgs(string protocol, string gatewayStationSpecifier, int hr, string reason, ProxyCertError certError)
        {
            Protocol = protocol;
            GatewayStationSpecifier = gatewayStationSpecifier;
            HResult = hr;
            Reason = reason;
            CertError = certError;
        }

        public string Protocol { get; private set; }

        public string GatewayStationSpecifier { get; private set; }

        public int HResult { get; private set; }

        public string Reason { get; private set; }

        public ProxyCertError CertError { get; private set; }
    }
}
