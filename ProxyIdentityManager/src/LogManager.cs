namespace ProxyIdentityManager
{
    /// <summary>
    /// The site's log: the server log of Proxy.Log (several files name LogManager without its
    /// namespace).
    /// </summary>
    internal static class LogManager
    {
        public static Proxy.Interface.Log.ISymeVio SymeVio { get { return Proxy.Log.LogManager.SymeVio; } }
    }
}

// Namespaces some files name in using directives without using anything in them.
namespace ProxyInterface { }
namespace Proxy.Identity.BrandInfo { }
