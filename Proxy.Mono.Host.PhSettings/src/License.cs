/*
 * Supplies licensing answers from one lazily created License instance, all of them fixed in code.
 * The capability mask is built once in the constructor from the FEATURE_ bit flags, and
 * CheckCapability returns it only for the 'C' category. The dataset classes read these properties
 * when they build their records.
 */
namespace Proxy.Mono.Host.PhSettings
{
    class License
    {
        /// <summary>
        /// Created on first access to Instance and kept for the life of the process.
        /// </summary>
        static License instance = null;

        // Capabilities
        public const uint FEATURE_HOST = 0x00000001;
        public const uint FEATURE_MASTER = 0x00000002;
        public const uint FEATURE_HOSTADMIN = 0x00000002;
        public const uint FEATURE_SCREENCAPTURE = 0x00000004;
        public const uint FEATURE_INPUTCONTROL = 0x00000008;
        public const uint FEATURE_GATEWAY = 0x00000010;
        public const uint FEATURE_PEER2PEER = 0x00000020;
        public const uint FEATURE_FILEXF = 0x00000040;
        public const uint FEATURE_PRINTREDIR = 0x00000080;
        public const uint FEATURE_CLIPBOARD = 0x00000100;
        public const uint FEATURE_ALLOW_RECORDING = 0x00000200;
        public const uint FEATURE_FIPSMODE = 0x00000400;
        public const uint FEATURE_CHAT = 0x00000800;
        public const uint FEATURE_INVENTORY = 0x00001000;
        public const uint FEATURE_PLAYBACK = 0x00008000;
        public const uint FEATURE_CYCLINGMON = 0x00010000;
        public const uint FEATURE_VNCCLIENT = 0x00020000;

        /// <summary>
        /// Bitwise OR of FEATURE_ flags; set in the constructor and not changed after.
        /// </summary>
        uint m_Capabilities;              

        private License()
        {
            // 0x1 | 0x4 | 0x8 | 0x10 | 0x20 | 0x100 | 0x200 = 0x33D. FEATURE_FIPSMODE (0x400) is
            // not included, so a FIPS check against this mask gives 0.
            m_Capabilities = (FEATURE_HOST
                              | FEATURE_SCREENCAPTURE
                              | FEATURE_INPUTCONTROL
                              | FEATURE_GATEWAY
                              | FEATURE_PEER2PEER
                              | FEATURE_CLIPBOARD
                              | FEATURE_ALLOW_RECORDING);
        }

        public static License Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new License();
                }
                return instance;
            }
        }
        public bool IsLicenseValid { get { return true; } }
        public bool IsDemoLicense { get { return false; } }
        /// <summary>
        /// Only category 'C' has capabilities; every other character returns 0.
        /// </summary>
        public uint CheckCapability(char c)
        {
            if (c == 'C')
            {
                return m_Capabilities;
            }

            return 0;
        }

        public string Licenses
        {
            get
            {                
                // No license list is kept; callers always get an empty string.
                return "";
            }
        }

        /// <summary>
        /// Both expirations are reported as 0.
        /// </summary>
        public int TrialExpiration { get { return 0; } }       
        public int SoftwareExpirationDate { get { return 0; } }               
    }
}
