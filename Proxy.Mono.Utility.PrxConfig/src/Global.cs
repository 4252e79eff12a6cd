/*
 * Holds process-wide state for the configuration package: the active configuration handler and a
 * version number. The handler starts as an EmptyConfigHandler until a caller assigns another one,
 * and the version is created lazily on first read.
 */
using System;

namespace Proxy.Mono.Utility.PrxConfig 
{
    public class Global
    {
        /// <summary>
        /// Guards both the lazy creation and the replacement of version, so concurrent readers get
        /// the same instance.
        /// </summary>
        private static object versionlock = new object();
        private static System.Version version = null;

        private static IPrxConfigHandler config = new EmptyConfigHandler();

        public static IPrxConfigHandler Handler
        {
            get
            {
                return Global.config;
            }
            // Unlike Version, this setter takes no lock and accepts any value, including null.
            set
            {
                Global.config = value;
            }
        }

        public static System.Version Version
        {
            get
            {
                lock(versionlock) 
                {
                    if (Global.version == null)
                    {
                        // Assigning null through the setter brings back this default on the next
                        // read.
                        Global.version = new System.Version(8, 10, 0);
                    }
                    return Global.version;
                }
            }

            set
            {
                lock(versionlock) 
                {
                    Global.version = value;
                }
            }
        }
    }
}
