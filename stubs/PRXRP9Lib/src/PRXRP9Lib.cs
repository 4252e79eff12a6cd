// Stand-in for the PRXRP9Lib COM type library (remote printing), which 005's AxProxyRemotePrinting
// wraps: the interface and events interface the wrapper uses, with its members only. COM can't run
// under Mono and no control implements these here; they let the wrapper compile.
using PRXCMNLib;

namespace PRXRP9Lib
{
    public interface IProxyRemotePrinting
    {
        string workstationID { get; }
        IProxyVersion Version { get; }
        IProxyStation currentStation { get; }
        IProxyCustomization customization { get; set; }
        int displayMessages { get; set; }
        int deadConnectionTimeout { get; set; }
        int isEncrypted { get; }
        IProxyEncryptionState encryptionState { get; }
        IProxyCertError certError { get; }
        string appname { get; set; }
        string printer { get; set; }
        int isBusy { get; }
        int jobControl { get; set; }
        IProxyServerAuthInfo serverAuthInfo { get; }
        void connectToHost(IProxyStation pHost);
        void connectToHostByName(string bstrProtocol, string bstrStationSpecifier, string bstrCredentials);
        void disconnect();
        void connectToHostViaGateway(string bstrProtocol, string bstrGatewayStationSpecifier, string bstrHostKey, string bstrCredentials);
        void connectToHostViaGatewayEx(string bstrProtocol, string bstrGatewayStationSpecifier, string bstrHostKey, string bstrCredentials, IProxyCertError pCertError);
        void connectToHostEx(IProxyStation pHost, IProxyCertError pCertError);
    }

    public interface _ProxyRemotePrintingEvents
    {
        void onConnectSucceeded();
        void onConnectFailed(int hr);
        void onDisconnect(int hrResult);
        void onConnectProgress(int nProgress);
        void onCancel();
    }
}
