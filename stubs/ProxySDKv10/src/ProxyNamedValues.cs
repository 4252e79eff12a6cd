// Stand-in for the gateway's ProxySDKv10 named-values COM types (a list of name/value strings
// passed between the gateway and its parts): only the members the parts call.
using System.Collections;
using System.Collections.Generic;

namespace ProxySDKv10
{
    public interface IProxyNamedValue
    {
        string name { get; }
        string value { get; }
    }

    public interface IProxyNamedValues : IEnumerable
    {
        int Count { get; }
    }

    public interface IProxyNamedValuesEdit : IProxyNamedValues
    {
        void Add(string bstrName, string bstrValue);
        void Remove(string bstrName);
    }

    /// <summary>
    /// Values in the order they were added; Remove drops every value of that name.
    /// </summary>
    public class ProxyNamedValues : IProxyNamedValuesEdit
    {
        private readonly List<NamedValue> values_ = new List<NamedValue>();

        public int Count { get { return values_.Count; } }

        public void Add(string bstrName, string bstrValue)
        {
            values_.Add(new NamedValue { name = bstrName, value = bstrValue });
        }

        public void Remove(string bstrName)
        {
            values_.RemoveAll(v => v.name == bstrName);
        }

        public IEnumerator GetEnumerator()
        {
            return values_.GetEnumerator();
        }

        private class NamedValue : IProxyNamedValue
        {
            public string name { get; set; }
            public string value { get; set; }
        }
    }
}
