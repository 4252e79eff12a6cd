// Stand-in for the PRXCHATLib COM type library (chat), which 024's AxProxyChat wraps: the interfaces,
// events interface and enums the wrapper uses, with its members only. COM can't run under Mono and no
// control implements these here; they let the wrapper compile. Enum values aren't known: only the
// names callers use are declared.
using PRXCMNLib;

namespace PRXCHATLib
{
    public enum ChatClientProperty
    {
    }

    public interface IProxyChat
    {
        string controlID { get; }
        string workstationID { get; }
        IProxyVersion Version { get; }
        IProxyStation currentStation { get; }
        IProxyCustomization customization { get; set; }
        int deadConnectionTimeout { get; set; }
        int isEncrypted { get; }
        IProxyEncryptionState encryptionState { get; }
        IProxyCertError certError { get; }
        int displayMessages { get; set; }
        string appname { get; set; }
        string clientname { get; set; }
        IProxyServerAuthInfo serverAuthInfo { get; }
        void connectToHost(IProxyStation pHost, IProxyCertError pCertError);
        void connectToHostByName(string bstrProtocol, string bstrStationSpecifier, string bstrCredentials);
        void connectToHostViaGateway(string bstrProtocol, string bstrGatewayStationSpecifier, string bstrHostKey, string bstrCredentials, IProxyCertError pCertError);
        void disconnect();
        void openChatWindow();
        void chatTextToHost(string bstrChatFromName, string bstrChatToID, string bstrChatText);
        void getClients(out object pvarClientNames, out object pvarClientIDs);
    }

    public interface _ProxyChatEvents
    {
        void onConnectSucceeded();
        void onConnectFailed(int hr);
        void onDisconnect(int hrResult);
        void onExchangeIDs(string bstrControlID);
        void onConnectProgress(int nProgress);
        void onChatTextToClient(string bstrChatFromName, string bstrChatFromID, string bstrChatText);
        void onChatClientChanged(ChatClientProperty eFlags, string bstrClientName, string bstrClientID);
        void onHelpInfo(int nHelpID);
    }
}
