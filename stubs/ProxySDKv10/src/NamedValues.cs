// Stand-in for the named-value lists of the gateway's ProxySDKv10 COM type library (a host's
// extension tags), as the gateway SDK (047) reads and edits them: only the members it calls.
using System.Collections;

namespace ProxySDKv10
{
    public interface IProxyNamedValue
    {
        string name { get; }
        string value { get; }
    }

    public interface IProxyNamedValues : IEnumerable
    {
    }

    public interface IProxyNamedValuesEdit : IProxyNamedValues
    {
        void Add(string bstrName, string bstrValue);
        void Remove(string bstrName);
    }
}
