/*
 * Keyed profile whose Key and Description are read-only, while image type, quality, polling and
 * capture frequencies and bandwidth limit are settable.
 */
namespace Proxy.Mono.Common.Host {
    public interface IUserModeProfile {

        string Key { get; }
        string Description { get; }
        int ImageType { get; set; }
        int ImageQuality { get; set; }
        int ForegroundPollingFrequency { get; set; }
        int BackgroundPollingFrequency { get; set; }
        int CaptureFrequency { get; set; }
        int BandwidthLimit { get; set; }
    }
}
