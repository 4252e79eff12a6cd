/*
 * A name and a value, both strings, with a DataState; the two-argument constructor sets name and
 * value and leaves DataState at its default.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class ProxyNamedValue
    {
        public ProxyNamedValue()
        {
        }

        public ProxyNamedValue(string name, string value)
        {
            ItemName = name;
            ItemValue = value;
        }

        public string ItemName { get; set; }

        public string ItemValue { get; set; }

        public DataState DataState { get; set; }
    }
}
