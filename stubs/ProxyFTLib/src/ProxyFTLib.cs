// Stand-in for the ProxyFTLib COM type library (two-pane file transfer), which 014's AxProxyFT wraps:
// the interfaces, events interface and enums the wrapper uses, with its members only. COM can't run
// under Mono and no control implements these here; they let the wrapper compile. Enum values aren't
// known: only the names callers use are declared.
using PRXCMNLib;

namespace ProxyFTLib
{
    public interface ProxyFTPane
    {
    }

    public interface IProxyFT
    {
        int deadConnectionTimeout { get; set; }
        bool isBusy { get; }
        IProxyStation currentStation { get; }
        ProxyFTPane leftPane { get; }
        ProxyFTPane rightPane { get; }
        bool enableGet { get; set; }
        bool enablePut { get; set; }
        bool enableDelete { get; set; }
        bool enableRename { get; set; }
        bool enableMove { get; set; }
        bool enableListDir { get; set; }
        bool enableCreateDir { get; set; }
        int splitterWidth { get; set; }
        int splitterHeight { get; set; }
        bool viewAttributes { get; set; }
        bool viewHiddenSystemFiles { get; set; }
        bool isEnabledGet { get; }
        bool isEnabledPut { get; }
        bool isEnabledDelete { get; }
        bool isEnabledRename { get; }
        bool isEnabledMove { get; }
        bool isEnabledListDir { get; }
        bool isEnabledCreateDir { get; }
        bool isEnabledSelectAll { get; }
        IProxyVersion Version { get; }
        IProxyCustomization customization { get; set; }
        bool isEncrypted { get; }
        string workstationID { get; }
        IProxyEncryptionState encryptionState { get; }
        IProxyCertError certError { get; }
        int displayMessages { get; set; }
        string appname { get; set; }
        IProxyServerAuthInfo serverAuthInfo { get; }
        void connectToHost(IProxyStation pHost, IProxyCertError pCertError);
        void connectToHostByName(string bstrProtocol, string bstrStationSpecifier, string bstrCredentials);
        void connectToHostViaGateway(string bstrProtocol, string bstrGatewayStationSpecifier, string bstrHostKey, string bstrCredentials, IProxyCertError pCertError);
        void disconnect();
        void refresh();
        void selectAll();
        void get();
        void put();
        void del();
        void rename();
        void move();
        void listDir();
        void createDir();
        void cancel();
    }

    public interface _ProxyFTEvents
    {
        void onConnectSucceeded();
        void onConnectFailed(int hr);
        void onDisconnect(int hrResult);
        void onUpdateUI(int dispid);
        void onComplete();
        void onCancel();
        void onJobError(int hr);
        void onConnectProgress(int nProgress);
    }
}
