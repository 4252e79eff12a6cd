// Stand-in for the PRXHALib COM type library (host control), which 018's AxProxyHA wraps: the
// interfaces, events interface and enums the wrapper uses, with its members only. COM can't run under
// Mono and no control implements these here; they let the wrapper compile. Enum values aren't known:
// only the names callers use are declared.
using PRXCMNLib;

namespace PRXHALib
{
    public enum ConnectState
    {
    }

    public enum HostNotification
    {
    }

    public enum HostReportType
    {
    }

    public enum ActiveHostConnectionProperty
    {
    }

    public enum HostReportProperty
    {
    }

    public enum ActiveGatewayCtrlConnectionProperty
    {
    }

    public interface IProxyHAHostReport
    {
    }

    public interface IProxyHAHostReports
    {
    }

    public interface IProxyHAGatewayCtrlConnection
    {
    }

    public interface IProxyHAGatewayCtrlConnections
    {
    }

    public interface IProxyHA
    {
        IProxyHostSettings settings { get; }
        string controlID { get; }
        string workstationID { get; }
        IProxyVersion Version { get; }
        IProxyStation currentStation { get; }
        IProxyCustomization customization { get; set; }
        IProxyHostStatus status { get; }
        ConnectState connectStatus { get; }
        int deadConnectionTimeout { get; set; }
        int isEncrypted { get; }
        IProxyEncryptionState encryptionState { get; }
        IProxyCertError certError { get; }
        int displayMessages { get; set; }
        string appname { get; set; }
        IProxyHostSettings settingsForTerminalServices { get; }
        IProxyServerAuthInfo serverAuthInfo { get; }
        void enableChangeNotifications(HostNotification eVal, int eFlags, string bstrKey, int bEnable);
        object getWMIServices(string bstrQuery);
        IProxyDiagnostics getHostDiagnostics();
        IProxyActiveHostConnections getActiveHostConnections();
        IProxyHAGatewayCtrlConnections getActiveGatewayCtrlConnections();
        void SetImpersonationToken(int tokenHandle);
        void ResetImpersonation();
        IProxyManagementClass GetProxyManagementClass(string bstrPath);
        IProxyManagementObjectSearcher GetProxyManagementObjectSearcher(string bstrQuery);
        void beginSysInfoReport();
        IProxyHAHostReports getHostReports(HostReportType eType);
        void installHostUpgrade(string bstrFileName);
        void connectToHost(IProxyStation pHost, IProxyCertError pCertError);
        void connectToHostByName(string bstrProtocol, string bstrStationSpecifier, string bstrCredentials);
        void connectToHostViaGateway(string bstrProtocol, string bstrGatewayStationSpecifier, string bstrHostKey, string bstrCredentials, IProxyCertError pCertError);
        void connectToSelf(string bstrCredentials);
        void connectToSelfInstance(string bstrCredentials);
        void connectToSelfInProc(string bstrCredentials);
        void disconnect();
        void terminateConnection();
        void beginLocalRecording(string bstrFileName, double dSeconds, string bstrExtensionTag);
        void endLocalRecording();
        void pauseScreenCapture(int lFlags, string bstrMessage, int lTextAttributes, int lWhitespaceAttributes, string bstrReserved);
        void resumeScreenCapture();
        void resendHostStatusToGateways();
        void testGatewayConnection(string bstrProtocol, string bstrGatewayStationSpecifier);
    }

    public interface _ProxyHAEvents
    {
        void onConnectSucceeded();
        void onConnectFailed(int hr);
        void onDisconnect(int hrResult);
        void onSettingsChanged(int dispid);
        void onExchangeIDs(string bstrControlID);
        void onStatusChanged();
        void onConnectProgress(int nProgress);
        void onCtrlConnectionChanged(ActiveGatewayCtrlConnectionProperty eFlags, IProxyHAGatewayCtrlConnection pGatewayCtrlConnection);
        void onTestGatewayConnectionReport(string bstrProtocol, string bstrGatewayStationSpecifier, int hr, IProxyCertError pCertError);
        void onHostStatusReportProgress(int nActivity, string bstrInformation);
        void onChatTextToClient(string bstrChatFromName, string bstrChatFromID, string bstrChatText);
        void onActiveHostConnectionChanged(ActiveHostConnectionProperty eFlags, IProxyActiveHostConnection pActiveHostConnection);
        void onHostReportChanged(HostReportProperty eFlags, IProxyHAHostReport pHostReport);
    }
}
