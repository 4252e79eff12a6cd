/*
 * One polling entry identified by Key: its protocol and address, a Running int with its running
 * address, the GatewaySchedule it follows, and a BrowserLocale.
 */
using System;

namespace Proxy.Entity.Web
{
    public class GatewayPollSchedule
    {
        public string Key { get; set; }

        public string Protocol { get; set; }

        public string Address { get; set; }

        public int Running { get; set; }

        public string RunningAddress { get; set; }

        public GatewaySchedule PollSchedule { get; set; }

        public string BrowserLocale { get; set; }
    }
}
