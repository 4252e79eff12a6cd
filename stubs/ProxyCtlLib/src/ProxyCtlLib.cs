// Stand-in for the ProxyCtlLib COM type library (the viewer control), which 004's AxProxyViewer
// wraps: the viewer interface with the members 050 calls through the wrapper, and the events
// interface 004's forwarder implements. COM can't run under Mono and no control implements these
// here; they let the wrapper compile.
using PRXCMNLib;

namespace ProxyCtlLib
{
    public interface IProxyViewer
    {
        IProxyStation currentStation { get; }
        double sessionPosition { get; }
        double sessionLength { get; }
        void fastForward(double dRate);
        void pause();
        void resume();
        void seek(double dPosition);
        void synchronize(double dPosition);
        void playRecordedSessionURL(string bstrRecordingURL, string bstrCredentials, IProxyCertError pCertError);
        void playRecordedSessionFile(string bstrFileName, string bstrCredentials);
        void connectToRecordedSession(string bstrProtocol, string bstrStationName, string bstrSessionKey, string bstrCredentials, IProxyCertError pCertError);
    }

    public interface _ProxyViewerEvents
    {
        void onConnectSucceeded();
        void onConnectFailed(int hr);
        void onDisconnect(int hrResult);
        void onHostModeSwitch();
        void onHostMessage(int nID, string strMessage);
        void onClearHostMessage();
        void onMarkComplete(int x1, int y1, int x2, int y2);
        void onCancelMarkMode();
        void onSeekComplete(double dPosition);
        void onPlaybackProgress(double dPosition);
        void onEndOfSession();
        void onInputControlChanged();
        void onNewPalette(int hPal);
        void onConnectProgress(int nProgress);
        void onConnectClipboard();
        void onDisconnectClipboard();
        void onClipboardResult(int hr);
        void onClipboardBusy(int bBusy);
    }
}
