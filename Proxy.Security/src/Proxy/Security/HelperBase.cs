/*
 * Gives each subclass a protected SymeVio instance, read from LogManager.SymeVio when the subclass
 * object is constructed.
 */
using System.Security.Principal;
using Proxy.Entity.Security;
using Proxy.Interface.Log;
using Proxy.Log;
using ProxySDKv10;

namespace Proxy.Security
{
    public abstract class HelperBase
    {
        protected ISymeVio SymeVio { get; private set; }
        
        public HelperBase()
        {
            SymeVio = LogManager.SymeVio;
        }
    }
}
