/*
 * The host-side form of a user-mode profile: the same fields as the gateway profile, with
 * FpPollingFrequency in place of FgPollingFrequency, and no JSON helper.
 */
using System;

namespace Proxy.Entity.Web
{
    public class HostUserModeProfile
    {
        public string ProfileId { get; set; }

        public string Description { get; set; }

        public ProxySDKv10.UserModeImageType ImageType { get; set; }

        public int ImageQuality { get; set; }

        public int BgPollingFrequency { get; set; }

        public int CaptureFrequency { get; set; }

        public int GatewayBandWidthLimit { get; set; }

        public int FpPollingFrequency { get; set; }
    }
}
