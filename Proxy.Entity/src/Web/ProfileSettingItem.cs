using System;
using Newtonsoft.Json;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class ProfileSettingItem : SettingItem<SettingGroup, GatewayUserModeProfile>
    {
        /// <summary>
        /// Reads a custom profile as GatewayUserModeProfile.ToJson writes it; an empty text gives
        /// an empty profile. The custom profile always has the key "0".
        /// </summary>
        public static GatewayUserModeProfile Parse(string json)
        {
            GatewayUserModeProfile profile = string.IsNullOrEmpty(json) ? new GatewayUserModeProfile() : JsonConvert.DeserializeObject<GatewayUserModeProfile>(json);
            profile.ProfileId = "0";
            return profile;
        }
    }
}
