// Stand-in for the PRXENCLib COM type library (the recording-to-video encoder), which 007's
// AxProxyEncoder wraps: the interfaces, events interface and enums the wrapper uses, with its members
// only. COM can't run under Mono and no control implements these here; they let the wrapper compile.
// Enum values aren't known: only the names callers use are declared.
using PRXCMNLib;

namespace PRXENCLib
{
    public enum ProxyEncoderMode
    {
    }

    public interface IProxyEncoder
    {
        IProxyVersion Version { get; }
        string appname { get; set; }
        void GetSupportedVideoCodecList(out object pvarVideoCodecList);
        void GetSupportedAudioCodecList(out object pvarAudioCodecList);
        void GetSupportedAudioFormatList(string bstrAudioCodec, out object pvarAudioFormatList);
        void SetInputLocalRecordingFile(string bstrProxyFileName);
        void SetInputGatewayRecordedSession(string bstrProtocol, string bstrStationName, string bstrSessionKey, string bstrCredentials, IProxyCertError pCertError);
        void SetInputGatewayRecordedSessionFile(string bstrProtocol, string bstrStationName, string bstrFilename, string bstrCredentials, IProxyCertError pCertError);
        void SetInputRecordingFileURL(string bstrRecordingURL, string bstrCredentials, IProxyCertError pCertError);
        void SetInputAudioFile(string bstrAudioFileName);
        void SetInputProfileFile(string bstrProfileFileName);
        void SetOutputVideoFile(string bstrVideoFileName);
        void SetVideoParams(ProxyEncoderMode eMode, int ulFrameWidth, int ulFrameHeight, int ulQuality, int ulPeakBitRate, int ulTimePerFrame, int ulKeyFrameDistance);
        void SetInputVideoRange(int lVideoStartTime, int lVideoEndTime);
        void SetInputAudioRange(int lAudioStartTime, int lAudioEndTime);
        void SetInputAudioOffset(int lAudioStartOffset);
        void SetOutputDescription(string bstrAuthor, string bstrCopyRight, string bstrTitle, string bstrDescription);
        void SetVideoCodecInfo(string bstrVideoCodecName);
        void SetAudioCodecInfo(string bstrAudioCodecName, string bstrAudioFormatName);
        void StartEncoding();
        void CancelEncoding();
        string GetErrorDescription(int lErrorID);
    }

    public interface _ProxyEncoderEvents
    {
        void onConnectProgress(int ulProgress);
        void onConnectVideoSuccess(int ulLength);
        void onConnectAudioSuccess(int ulLength);
        void onEncodeStart(int ulLength);
        void onEncodeProgress(int ulTime);
        void onEncodeComplete(int ulLength);
        void onEncodeError(int lErrorID);
    }
}
