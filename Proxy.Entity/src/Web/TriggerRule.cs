/*
 * A rule id with its enabled flag, int rule type, int event flags and action name.
 */
using System;

namespace Proxy.Entity.Web
{
    public class TriggerRule
    {
        public bool IsEnabled { get; set; }

        public int RuleType { get; set; }

        public int EventFlags { get; set; }

        public string ActionName { get; set; }

        public Guid RuleId { get; set; }
    }
}
