namespace Proxy.Mono.Utility.PrxDebug
{
    class Debug
    {
        /// <summary>
        /// Read once when each ConnectWebsocket first builds its logger, so a later change affects
        /// only instances whose logger does not exist yet.
        /// </summary>
        public static bool Log = true;
        public static bool Assert = true;
    }
}
