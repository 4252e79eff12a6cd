// Stand-in for the two service objects of the gateway's ProxySDKv10 COM type library that the
// gateway SDK (047) creates: ProxyGW (a signed-in gateway) and ProxyHA (a host reached through a
// gateway), declared as COM does, an interface that "new" turns into its class, with the events
// the SDK subscribes to. The classes, the gateway service's stand-ins, are in GatewayService.cs
// and HostService.cs.
using System;
using System.Runtime.InteropServices;

namespace ProxySDKv10
{
    public interface _ProxyGWEvents_Event
    {
        event _ProxyGWEvents_onConnectSucceededEventHandler onConnectSucceeded;
        event _ProxyGWEvents_onConnectFailedEventHandler onConnectFailed;
        event _ProxyGWEvents_onConnectProgressEventHandler onConnectProgress;
        event _ProxyGWEvents_onDisconnectEventHandler onDisconnect;
        event _ProxyGWEvents_onGroupDataChangedEventHandler onGroupDataChanged;
        event _ProxyGWEvents_onRecordingDataChangedEventHandler onRecordingDataChanged;
        event _ProxyGWEvents_onSettingsDataChangedEventHandler onSettingsDataChanged;
        event _ProxyGWEvents_onLicenseDataChangedEventHandler onLicenseDataChanged;
        event _ProxyGWEvents_onGatewayReportDataChangedEventHandler onGatewayReportDataChanged;
    }

    [ComImport, Guid("0C5E3A41-7D2B-4E8F-9A61-2B7F4D8C1E01"), CoClass(typeof(ProxyGWClass))]
    public interface ProxyGW : IProxyGW, _ProxyGWEvents_Event
    {
    }

    public partial class ProxyGWClass
    {
    }

    public interface IProxyHA
    {
        IProxyHostSettings settings { get; }
        IProxyHostSettings settingsForTerminalServices { get; }
        IProxyHostStatus status { get; }
        void connectToHostViaGateway(string bstrProtocol, string bstrGatewayStationSpecifier, string bstrHostKey, string bstrCredentials, IProxyCertError pCertError);
        void disconnect();
        void terminateConnection();
        void enableChangeNotifications(HostNotification eVal, int eFlags, string bstrKey, int bEnable);
        void beginSysInfoReport();
        IProxyHAHostReports getHostReports(HostReportType eType);
        void testGatewayConnection(string bstrProtocol, string bstrGatewayStationSpecifier);
        void resendHostStatusToGateways();
        IProxyDiagnostics getHostDiagnostics();
    }

    public interface _ProxyHAEvents_Event
    {
        event _ProxyHAEvents_onConnectSucceededEventHandler onConnectSucceeded;
        event _ProxyHAEvents_onConnectFailedEventHandler onConnectFailed;
        event _ProxyHAEvents_onConnectProgressEventHandler onConnectProgress;
        event _ProxyHAEvents_onDisconnectEventHandler onDisconnect;
        event _ProxyHAEvents_onTestGatewayConnectionReportEventHandler onTestGatewayConnectionReport;
        event _ProxyHAEvents_onHostStatusReportProgressEventHandler onHostStatusReportProgress;
        event _ProxyHAEvents_onSettingsChangedEventHandler onSettingsChanged;
        event _ProxyHAEvents_onHostReportChangedEventHandler onHostReportChanged;
    }

    [ComImport, Guid("0C5E3A41-7D2B-4E8F-9A61-2B7F4D8C1E02"), CoClass(typeof(ProxyHAClass))]
    public interface ProxyHA : IProxyHA, _ProxyHAEvents_Event
    {
    }

    public partial class ProxyHAClass
    {
    }
}
