using Proxy.Mono.Utility.EvvorioPlatformInfo;


namespace Proxy.Mono.Utility.EvvorioPlatformInfo
{
    /// <summary>
    /// Process-wide holder for the platform information provider; assignment is unsynchronized, so
    /// set it before other threads read it.
    /// </summary>
    public class Global
    {
        /// <summary>
        /// Starts as the fallback handler, so reading Handler never yields null until someone
        /// assigns null; every member except WebProxyConfiguration then throws.
        /// </summary>
        private static IEvvorioPlatformInfoHandler platform = new EmptyPlatformInfoHandler();

        public static IEvvorioPlatformInfoHandler Handler
        {
            get { return platform; }
            set { platform = value; }
        }

    }
}
