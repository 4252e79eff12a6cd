using System;
using System.IO;
using System.Threading.Tasks;

namespace Proxy.Mono.Transport.PrxNetClient
{
    /// <summary>
    /// Parameters of a TLS upgrade.
    /// </summary>
    public class TLSUpgradeParams
    {
        /// <summary>
        /// Host name the server certificate must match.
        /// </summary>
        public string TargetHost { get; set; }
    }

    /// <summary>
    /// Upgrades an established stream to TLS.
    /// </summary>
    public interface ITlsUpgradeProvider : IDisposable
    {
        /// <summary>
        /// Authenticates as a client over internalStream and returns the TLS stream.
        /// </summary>
        Task<Stream> TlsUpgradeAsClient(Stream internalStream, TLSUpgradeParams upgradeParams);

        void Close();
    }

    public interface ITlsUpgradeProviderFactory
    {
        ITlsUpgradeProvider Create();
    }
}
