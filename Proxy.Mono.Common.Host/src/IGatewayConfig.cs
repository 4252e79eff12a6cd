/*
 * Contract for one gateway configuration entry. It covers name, address, protocol and port, the
 * gateway's GUID, identity and shared secret, the times of the last update and connection, the
 * last status, the ordinal and the certificate error. ControlMode, SecurityModel and
 * StatusReportingProtocol are typed as plain int rather than as enums.
 */
using System;
using Proxy.Mono.Utility.PrxCom;

namespace Proxy.Mono.Common.Host {
    public interface IGatewayConfig {
        string Key { get; set;  }
        string Name { get; set; }
        string StationSpecifier { get; set; }
        string Address { get; set; }
        string Protocol { get; set; }
        int Port { get; set; }
        int ControlMode { get; set; }
        string GatewayGUID { get; set; }
        string AuthenticatedIdentity { get; set; }
        string SharedSecret { get; set; }
        DateTime LastUpdate { get; set; }
        DateTime LastConnect { get; set; }
        int LastStatus { get; set; }
        int SecurityModel { get; set; }
        int Ordinal { get; set; }
        ProxyCertError CertError { get; set; }
        int StatusReportingProtocol  { get; set; }

    }
}
