/*
 * One statistic row: description and value as strings, plus an int sort order.
 */
using System;

namespace Proxy.Entity.Web
{
    public class GatewayStatsItem
    {
        public string SettingDescription { get; set; }

        public string SettingValue { get; set; }

        public int SettingSortOrder { get; set; }
    }
}
