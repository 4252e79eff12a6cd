// Stand-in for the gateway's ProxySDKv10 COM type library: declarations the gateway SDK (047) and its
// security library (048) carried, moved here so one copy serves every part.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace ProxySDKv10
{
    /// <summary>
    /// The gateway's COM interface as its type library declares it; under Mono it is a plain
    /// interface that managed classes implement (no type equivalence).
    /// </summary>
    [ComImport]
    [Guid("F6323325-2910-11E2-A0AC-005056C00008")]
    public interface IProxyGWSettings
    {
        /// <summary>
        /// IndexerName sets the COM-visible name of the indexer; the DispId values are the dispatch
        /// numbers callers use, so none may be renumbered.
        /// </summary>
        [IndexerName("isSettingSupported")]
        [DispId(98)]
        int this[[In] SupportedGWSettings dispid] { [DispId(98)] get; }

        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(100)]
        IProxyGWPollSchedules getPollSchedules();

        /// <summary>
        /// The certificate crosses COM as an interface pointer in both directions.
        /// </summary>
        [DispId(29)]
        IProxyEncodedCert gatewayCertificate { [return: MarshalAs(UnmanagedType.Interface)] [DispId(29)] get; [param: In] [param: MarshalAs(UnmanagedType.Interface)] [DispId(29)] set; }

        [DispId(38)]
        int autoLogoutWarningSeconds { [DispId(38)] get; [param: In] [DispId(38)] set; }

        [DispId(39)]
        int autoLogoutAdditionalSeconds { [DispId(39)] get; [param: In] [DispId(39)] set; }

        [DispId(42)]
        int autoLogoutReconnectSeconds { [DispId(42)] get; [param: In] [DispId(42)] set; }

        [DispId(49)]
        IProxySecurity_v9 gatewaySecurity { [return: MarshalAs(UnmanagedType.Interface)] [DispId(49)] get; }

        [DispId(50)]
        IProxySecurity_v9 operationSecurity { [return: MarshalAs(UnmanagedType.Interface)] [DispId(50)] get; }

        [DispId(51)]
        IProxySecurity_v9 settingsSecurity { [return: MarshalAs(UnmanagedType.Interface)] [DispId(51)] get; }
    }
}
