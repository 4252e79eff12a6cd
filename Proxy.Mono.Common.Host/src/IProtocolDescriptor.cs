/*
 * Contract for a protocol: name, addresses, enable flag, the configured Port beside the reported
 * ActualPort, and status.
 */
using Proxy.Mono.Utility.PrxCom;

namespace Proxy.Mono.Common.Host {
    public interface IProtocolDescriptor {

        string Name { get; }
        string PrimaryAddress { get; }
        string FullAddress { get; }
        bool IsEnabled { get; set; }
        int Port { get; set; }
        int ActualPort { get; }
        int Status { get; }
    }
}
