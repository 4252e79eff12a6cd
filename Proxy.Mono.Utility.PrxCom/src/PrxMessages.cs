/*
 * Creates one ResourceManager over this assembly's PrxMessages resources on first request and
 * returns that same instance on every later request.
 */
namespace Proxy.Mono.Utility.PrxCom
{
    /// <summary>
    /// Strongly typed access to PrxMessages.resx: HRESULT texts keyed by "0x%08x".
    /// </summary>
    internal class PrxMessages
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    // The base name must match the embedded resource's full name, namespace
                    // included.
                    resourceMan = new System.Resources.ResourceManager("Proxy.Mono.Utility.PrxCom.PrxMessages", typeof(PrxMessages).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
