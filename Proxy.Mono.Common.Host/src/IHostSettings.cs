/*
 * Contract for host settings: station name, notification, permission and timing values, the
 * current profile key and extension tags, a per-ID support check and a Crc.
 */
using Proxy.Mono.Utility.PrxCom;

namespace Proxy.Mono.Common.Host {
    public interface IHostSettings {
        string StationName { get; set; }
        int HostNotifications { get; set; }
        int Permission { get; set; }
        int GrantTime { get; set; }
        int RequestTime { get; set; }
        string CurrentProfileKey { get; set; }
        Record ExtensionTags { get; set; }

        bool IsSettingSupported(int id);
        uint Crc { get; }
    }
}
