// Stand-in for the named-value list of the gateway's ProxySDKv10 COM type library: the members
// the account lookup library (031) calls.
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

    public class ProxyNamedValues : IProxyNamedValuesEdit
    {
        class NamedValue : IProxyNamedValue
        {
            public string name { get; set; }
            public string value { get; set; }
        }

        readonly List<NamedValue> values = new List<NamedValue>();

        public int Count { get { return values.Count; } }

        public void Add(string bstrName, string bstrValue)
        {
            values.Add(new NamedValue { name = bstrName, value = bstrValue });
        }

        public void Remove(string bstrName)
        {
            values.RemoveAll(v => v.name == bstrName);
        }

        public IEnumerator GetEnumerator()
        {
            return values.GetEnumerator();
        }
    }
}
