/*
 * Keeps one process-wide platform info handler in a static field, which any caller can read or
 * replace through a property.
 */
using Proxy.Mono.Utility.PrxPlatformInfo;


namespace Proxy.Mono.Utility.PrxPlatformInfo
{
    public class Global
    {
        /// <summary>
        /// Starts as a new EmptyPlatformInfoHandler, so Handler returns an object until some caller
        /// assigns another value.
        /// </summary>
        private static IPrxPlatformInfoHandler platform = new EmptyPlatformInfoHandler();

        public static IPrxPlatformInfoHandler Handler
        {
            get { return platform; }
            // Stores the value as given with no check, so every later read of Handler returns it,
            // including null.
            set { platform = value; }
        }

    }
}
