using System.Web;

namespace ProxyOnDemandMgrLib
{
    /// <summary>
    /// The on-demand manager (the gateway's COM server that recycles IIS application pools);
    /// IProxyOnDemandMgr2 adds its calls.
    /// </summary>
    public interface IProxyOnDemandMgr
    {
    }
}

namespace ProxyIdentityManager
{
    public static class ProxyOnDemandManagerHelper
    {
        /// <summary>
        /// Restarts the site so that settings written to the database take effect. The on-demand
        /// manager that recycles IIS pools is COM, which doesn't run here: the site's application
        /// domain is unloaded instead, and its host starts a new one. True when that was asked.
        /// </summary>
        public static bool RecycleThisApplicationPool()
        {
            LogManager.SymeVio.WriteInfo("RecycleThisApplicationPool: unloading {0}", HttpRuntime.AppDomainAppId);
            HttpRuntime.UnloadAppDomain();
            return true;
        }
    }
}
