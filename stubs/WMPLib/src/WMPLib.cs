// Stand-in for the Windows Media Player COM type library (WMPLib, not served and Windows only): the
// interfaces, events interface and enums 050's AudioVideoPlayer uses through the player control's
// wrapper (AxWMPLib.cs), with those members only. COM can't run under Mono and no player implements
// these here. The enum values are the documented ones.
namespace WMPLib
{
    public enum WMPPlayState
    {
        wmppsStopped = 1,
        wmppsPaused = 2,
        wmppsPlaying = 3,
        wmppsScanForward = 4,
        wmppsReady = 10,
    }

    public enum WMPOpenState
    {
        wmposPlaylistOpenNoMedia = 6,
        wmposMediaOpen = 13,
    }

    public interface IWMPMedia
    {
        double duration { get; }
    }

    public interface IWMPMediaCollection
    {
        IWMPMedia add(string bstrURL);
    }

    public interface IWMPPlaylist
    {
        void clear();
        void appendItem(IWMPMedia pIWMPMedia);
    }

    public interface IWMPControls
    {
        double currentPosition { get; set; }
        void play();
        void pause();
        void stop();
    }

    public interface IWMPSettings
    {
        bool autoStart { get; set; }
        int volume { get; set; }
        double rate { get; set; }
        bool get_isAvailable(string bstrItem);
    }

    public interface IWMPErrorItem
    {
        int errorCode { get; }
        string errorDescription { get; }
    }

    public interface IWMPError
    {
        int errorCount { get; }
        IWMPErrorItem this[int dwIndex] { get; }
        void clearErrorQueue();
    }

    public interface IWMPPlayer4
    {
        WMPOpenState openState { get; }
        WMPPlayState playState { get; }
        string status { get; }
        IWMPSettings settings { get; }
        IWMPControls controls { get; }
        IWMPMedia currentMedia { get; }
        IWMPMediaCollection mediaCollection { get; }
        IWMPPlaylist currentPlaylist { get; }
        IWMPError Error { get; }
    }

    public interface _WMPOCXEvents
    {
        void OpenStateChange(int NewState);
        void PlayStateChange(int NewState);
        void PositionChange(double oldPosition, double newPosition);
        void Error();
    }
}
