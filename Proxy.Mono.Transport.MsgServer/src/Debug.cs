using Proxy.Mono.Utility.SymeVio;

namespace Proxy
{
    static class Debug
    {
        /// <summary>
        /// Shared logger of the message server assembly; its classes wrap it in an InstanceLogger.
        /// </summary>
        public static Logger Log = new Logger("MsgServer");
    }
}
