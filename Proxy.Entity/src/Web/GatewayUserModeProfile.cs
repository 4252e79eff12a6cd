/*
 * Holds one user-mode capture profile for the gateway and turns it into JSON with Newtonsoft's
 * default settings, so every public property becomes a key spelled as the property.
 */
using System;
using Newtonsoft.Json;

namespace Proxy.Entity.Web
{
    public class GatewayUserModeProfile
    {
        /// <summary>The profile as the gateway stores a custom profile (ProfileSettingItem.Parse reads it).</summary>
        public string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }

        public string ProfileId { get; set; }

        public string Description { get; set; }

        public ProxySDKv10.UserModeImageType ImageType { get; set; }

        public int ImageQuality { get; set; }

        public int BgPollingFrequency { get; set; }

        public int CaptureFrequency { get; set; }

        public int GatewayBandWidthLimit { get; set; }

        public int FgPollingFrequency { get; set; }
    }
}
