/*
 * Schedule held as strings for months, days of month, days of week, hours and minutes, plus a
 * BrowserLocale and an Editable flag. Nothing here parses or checks the fields.
 */
using System;

namespace Proxy.Entity.Web
{
    public class GatewaySchedule
    {
        public string Months { get; set; }

        public string DaysOfMonth { get; set; }

        public string DaysOfWeek { get; set; }

        public string Hours { get; set; }

        public string Minutes { get; set; }

        public string BrowserLocale { get; set; }

        public bool Editable { get; set; }
    }
}
