/*
 * One named, typed parameter value with the RuleId it belongs to and a DataState.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class TriggerParam
    {
        public Guid RuleId { get; set; }

        public string ParamName { get; set; }

        public TriggerParamType ParamType { get; set; }

        public string ParamValue { get; set; }

        public DataState DataState { get; set; }
    }
}
