using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Proxy.Mono.Utility.PrxCom;

namespace Proxy.Mono.Transport.PrxNetClient
{
    /// <summary>
    /// One connection over one transport protocol; created unconnected by its factory and
    /// connected by OpenAsync.
    /// </summary>
    public interface ITransport : IDisposable
    {
        /// <summary>
        /// Connects to the target. certError carries the caller's policy for a certificate error
        /// met earlier; transports without certificates ignore it.
        /// </summary>
        Task<TransportConnectionAttributes> OpenAsync(TransportProtocols protocol, string address, int port, ProxyCertError certError, IProgress<NetSessionMgrDef.ProgressState> onProgress = null, CancellationToken cancellationToken = default(CancellationToken));

        void Close(bool terminate = false);

        /// <summary>
        /// The stream to read from and write to the peer.
        /// </summary>
        Stream GetStream();

        TransportProtocols TransportProtocol { get; }

        bool AllowUntrustedCertificate { get; set; }

        bool Connected { get; }

        bool NeedFlush { get; }

        bool FlushAfterEveryWrite { get; set; }
    }

    /// <summary>
    /// Creates transports; returns null for a protocol it does not serve.
    /// </summary>
    public interface ITransportFactory
    {
        ITransport Create(TransportProtocols Protocol);
    }
}
