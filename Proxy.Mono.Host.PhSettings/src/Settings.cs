using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Proxy.Mono.Common.Host;
using Proxy.Mono.Transport.MsgServer;
using Proxy.Mono.Utility.PrxCom;
using Proxy.Mono.Utility.PrxConfig;
using Proxy.Mono.Utility.PrxPlatformInfo;
using PrxPlatformInfo = Proxy.Mono.Utility.PrxPlatformInfo;

using Newtonsoft.Json;
using System.Runtime.Serialization;

using Proxy.Mono.Utility.SymeVio;

namespace Proxy.Mono.Host.PhSettings
{
    /// <summary>
    /// A platform-independent data model for host-level settings
    /// </summary>
    /// <remarks>
    /// All settings that are scoped to the host instance, but apply generically to clients/workstations
    /// defined under the host instance reside here.
    ///  
    /// This Settings class and the GatewayConfig, ProtocolDescriptor, UserModeProfile and HostConfigForGateway
    /// classes form the consolidated definition of host and gateway settings. Settings are persisted in JSON format using the JSON.Net
    /// library and serialized to a string value. The string value can be passed to clients, gateways, and off platform containers.
    /// 
    /// Once loaded, the settings will raise events when settings are changed and will publish via DDP the DISPID and the setting for the DISPID.
    /// The setting may require processing to arrive at the proper prime value to be published. There are 8 categories for publishing based on the 
    /// data involved. The definition of each category is to define the array of DISPIDs involved in that chunk of data.
    /// </remarks>
    [JsonObject(MemberSerialization.OptIn)]
    public class Settings : IHostSettings
    {
        /// <summary>
        /// Signature of the settings change events
        /// </summary>
        /// <param name="ID"></param>
        public delegate void OnSettingsChanged(int ID);

        #region Singleton implementation    

        /// <summary>
        /// A single Settings instance is allowed per instance of a ProxyHost
        /// </summary>
        private static Settings instance;

        /// <summary>
        /// Returns an instance of the settings
        /// </summary>
        public static Settings Instance
        {
            get
            {
                // The first access creates the instance. Its constructor sets no setting values,
                // so Init and InitializePlatform must run before the lists are usable.
                if (instance == null)
                    instance = new Settings();
                return instance;
            }
        }

        /// <summary>
        /// Allow only one instance of Settings to exist
        /// </summary>
        private Settings()
        {
            m_crit = new PrxCriticalSection();
            m_EnableNotifications = false;
            m_RequiresSave = false;

            // The serialization process saves one profile, so create a list to hold that instance whenever serialization begins
            this.UserModeProfilesForSerialization = new UserModeProfileList(false);
        }
        #endregion Singleton implementation

        /// <summary>
        /// Initializes the directory which is used for default settings in property resets
        /// </summary>
        /// <param name="directory"></param>
        public void Init(DbDirectory directory)
        {
            // Load the settings datasets
            SettingsDataset.Init(directory);
            ProtocolDataset.Init(directory);
            HostInfoForGatewayDataset.Init(directory);
            GatewayConfigDataset.Init(directory);
            UserModeProfileDataset.Init(directory);
            LicenseSummaryDataset.Init(directory);
        }

        #region Serialization instrumentation

        /// <summary>
        /// The serialization process only saves the first profile in the list, the anonymous profile.
        /// The created profiles may of course not be the first in the list since new ones are inserted after
        /// the first. So, allow one list to act as a holder for just the anonymous profile.
        /// </summary>
        [OnSerializing]
        internal void OnSerializing(StreamingContext context)
        {
            // Json.NET calls this before writing any property. The "UserModeProfiles" JSON
            // property is the private holder list, not UserModeProfiles itself, so only the
            // profile keyed "0" is written.
            UserModeProfilesForSerialization.Clear();

            // The anonymous profile doesn't have a predictable key. Use the string conversion
            // of CalculatedLong 0, which is telling. 
            UserModeProfilesForSerialization.Add(this.UserModeProfiles.ByKey("0"));
        }

        /// <summary>
        /// anything that only applies during serialization should be cleared during deserialization
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing]
        internal void OnDeserializing(StreamingContext context)
        {
            // Clearing before reading means any entry found in the holder afterwards came from the
            // JSON being loaded.
            this.UserModeProfilesForSerialization.Clear();
        }

        /// <summary>
        /// Returns the settings object with all values deserialized, but ready to swap out the anonymous
        /// profile with the one within the UserModeProfilesForSerialization list. Should it not be present, this
        /// means the serialization was from an older version and a fresh instance of the anonymous profile
        /// was used instead.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserialized]
        internal void OnDeserialized(StreamingContext context)
        {
            // An empty holder means the JSON carried no profile, and the existing profile keyed
            // "0" is kept. Otherwise only the first loaded entry replaces it, at the same index,
            // so the profiles after it keep their order.
            if (this.UserModeProfilesForSerialization.Count() > 0)
            {
                int index = this.UserModeProfiles.IndexByKey("0");
                this.UserModeProfiles.RemoveAt(index);
                this.UserModeProfiles.Insert(index, this.UserModeProfilesForSerialization[0]);
            }
        }
        #endregion


        #region ---initializations which must be modified for different platforms---
        /// <summary>
        /// Initializes platform-specific default settings for the platform
        /// </summary>
        /// <param name="platform"></param>
        public void InitializePlatform(HostServerPlatform platform)
        {
            // The platform is stored so that ResetAll can replay it. Platforms other than OSX and
            // DOTNET get no defaults, which leaves the lists and arrays null.
            ServerPlatform_ = platform;

            // different initializations for different platforms
            if (platform == HostServerPlatform.OSX)
            {
                InitializeSettingsForOSX();
            }
            else if (platform == HostServerPlatform.DOTNET)
            {
                InitializeSettingsForDOTNET();
            }
        }

        /// <summary>
        /// Initializes platform-specific default settings for the mode
        /// </summary>
        /// <param name="mode"></param>
        public void InitializeMode(HostServerMode mode)
        {
            // This must follow InitializePlatform, because the Host-On-Demand overrides change the
            // protocol list and flag arrays created there. Other modes keep the platform defaults.
            ServerMode_ = mode;

            if (ServerMode == HostServerMode.HostOnDemand)
            {
                InitializeSettingsForHostOnDemand();
            }
        }

        private HostServerPlatform ServerPlatform_;
        public HostServerPlatform ServerPlatform
        {
            get { return ServerPlatform_; }
            // The setter is empty, so the value changes only through InitializePlatform.
            private set { }
        }

        private HostServerMode ServerMode_;
        public HostServerMode ServerMode
        {
            get { return ServerMode_; }
            // The setter is empty, so the value changes only through InitializeMode.
            private set { }
        }

        /// <summary>
        /// What's probably not practical here is (1) conflict with Settings v9 method of defining the capability of a setting
        /// in the Settings table, plus (2) assigning hardcoded defaults. The method of serving (2) is questionable, but it's the best
        /// solution that we have to date.
        /// </summary>
        /// <remarks>
        /// The following settings are locked:
        /// 
        /// 17  - Revert to primordial (Always main desktop)
        /// 34  - Root permissions
        /// </remarks>
        public void InitializeSettingsForDOTNET()
        {
            // DOTNET gets exactly the OSX defaults.
            InitializeSettingsForOSX();
        }

        /// <summary>
        /// Performs initialization for Kernel-mode versions for which specific code is to exist for OSX. For other platforms see the DOTNET version.
        /// </summary>
        public void InitializeSettingsForOSX()
        {
            // populate member variables with platform specific defaults
            m_StationName = PrxPlatformInfo.Global.Handler.MachineName;

            // Notifications
            m_HostNotifications = (int)PhSettings.HostNotifications.None;

            // Remote-by-gateway access control
            m_Permission = (int)PhSettings.Permission.UsePermissions;
            m_GrantTime = 30;
            m_RequestTime = 90;

            // Gateway configurations list
            this.m_GatewayConfigs = new GatewayConfigList();
            // Every call builds a new list and attaches the handler to it. A reset therefore drops
            // entries added since, and the old list's handler is left on the discarded list.
            this.m_GatewayConfigs.SettingsChanged += new GatewayConfigList.OnChanged(m_GatewayConfigs_SettingsChanged);

            // Protocol descriptive list and the default TCP descriptor
            this.m_Protocols = new ProtocolDescriptorList();
            // The same TCP descriptor object is held both in the list and in m_ProtocolTCP, and
            // the field is serialized on its own. -1 is the same ordinal that AddGatewayConfig
            // uses by default.
            this.m_ProtocolTCP = new ProtocolDescriptor("TCP");
            this.m_Protocols.Insert(-1, this.m_ProtocolTCP);
            this.m_Protocols.SettingsChanged += new ProtocolDescriptorList.OnChanged(m_Protocols_SettingsChanged);

            // User mode profiles list
            this.m_Profiles = new UserModeProfileList(true);
            this.m_Profiles.SettingsChanged += new UserModeProfileList.OnChanged(m_Profiles_SettingsChanged);
            // The default current profile is keyed "1", not the profile keyed "0" that
            // serialization keeps.
            this.m_CurrentProfileKey = "1";

            // extension tags
            this.m_ExtensionTags = new Record();

            // Remote-by-password access control
            this.m_Password = new byte[0];
            this.m_PasswordKey = 0;

            this.m_AdminPassword = new byte[0];
            this.m_AdminPasswordKey = 0;
            this.m_AdminPasswordRequired = 0;

            this.m_EmergencyPassword = new byte[0];
            this.m_EmergencyPasswordKey = 0;

            // Connection Feedback
            this.m_BeepOnConnect = true;
            this.m_BeepEvery = 0;
            this.m_IdleAppearance = (int)PhSettings.IdleAppearance.Gray;
            this.m_ConnectAppearance = (int)PhSettings.ConnectAppearance.Silver;

            // system behaviors
            this.m_Access = (int)PhSettings.Access.AlwaysAllow;

            // access times - initialized with 6 zero-length access timefunctions
            this.m_AccessTimes = new byte[42];

            // user host defaults
            this.m_KeySuppression = (int)PhSettings.KeySuppression.OnConnect;
            this.m_ScreenBlanking = (int)PhSettings.ScreenBlanking.OnDisconnect;
            this.m_Reboot = false;
            this.m_LogoutOnDisconnect = false;
            this.m_LockWorkstation = false;

            // normalization is not supported on OSX
            this.m_Normalize = false;

            // visual effects - no function in OSX, but set platform defaults
            this.m_VisualEffects = 0xFF;
            this.m_ManageVisualEffects = (int)(PhSettings.VisualEffectsManagement.EnabledLocally);
            this.m_VisualEffectsDirty = false;

            // server mode control (servicing/administration/etc.) defaults
            this.m_AllowRemoteAdmin = false;
            this.m_ConfigByGateway = false;
            this.m_ConnectByGateway = false;

            // Control panel configuration defautls
            this.m_AccessControlPanel = true;
            this.m_UseWindowsSecurity = false;
            this.m_SecurityProxy = "";
            this.m_Authority = PrxPlatformInfo.Global.Handler.MachineName;

            this.m_UseEncryption = true;

            this.m_ConnectSound = "";
            this.m_DisconnectSound = "";
            this.m_PeriodicSound = "";

            // effective cipher suite (when server), defaulted per operating system
            this.m_PreferredCiphers = "";

            // prefer user mode option default
            this.m_PreferUserMode = true;

            // lock workstation on default
            this.m_LockWorkstationOnDefault = true;

            // allow kernel mode uses version 9 initialization
            this.m_AllowKernelMode = false;
            this.m_AttachAtStartup = false;
            this.m_CitrixDesktopOnly = false;
            this.m_KernelModeWaitTimeoutMS = 0;
            this.m_KernelModeRingBufferSizeKB = 0;

            // services
            this.m_ServicesEnabled = (int)(PhSettings.Services.LogoffDesktop);
            this.m_ServicesAllowed = (int)(PhSettings.Services.LogoffDesktop);

            // other
            this.m_SensitiveToLockScreen = true;
            this.m_ShowBugPanel = false;

            // setup the IsSettingSupported array
            this.m_IsSettingSupported = new bool[(int)SettingsID.EndOfList + 1];
            for (int ix = 1; ix <= (int)SettingsID.EndOfList; ix++) { this.m_IsSettingSupported[ix] = true; }

            // setup the IsSettingLocked array
            this.m_IsSettingLocked = new bool[(int)SettingsID.EndOfList];

            // set the unsupported settings for OSX and lock changes on some
            this.m_IsSettingSupported[50] = false;
            this.m_IsSettingSupported[1] = false;
            this.m_IsSettingSupported[2] = false;
            this.m_IsSettingSupported[3] = false;
            this.m_IsSettingSupported[4] = false;
            this.m_IsSettingSupported[5] = false;
            this.m_IsSettingSupported[6] = false;
            this.m_IsSettingSupported[8] = false;
            this.m_IsSettingSupported[9] = false;
            this.m_IsSettingSupported[10] = false;
            this.m_IsSettingSupported[6] = false;
            this.m_IsSettingSupported[12] = false;
            this.m_IsSettingSupported[14] = false;
            this.m_IsSettingSupported[15] = false;
            this.m_IsSettingSupported[18] = false;
            this.m_IsSettingSupported[19] = false;
            this.m_IsSettingSupported[20] = false;
            this.m_IsSettingSupported[24] = false;
            this.m_IsSettingSupported[25] = false;
            this.m_IsSettingSupported[27] = false;
            this.m_IsSettingSupported[28] = false;
            this.m_IsSettingSupported[30] = false;
            this.m_IsSettingSupported[31] = false;
            this.m_IsSettingSupported[32] = false;
            this.m_IsSettingSupported[34] = false;
            this.m_IsSettingSupported[35] = false;
            this.m_IsSettingSupported[36] = false;
            this.m_IsSettingSupported[37] = false;
            this.m_IsSettingSupported[39] = false;
            this.m_IsSettingSupported[41] = false;
            this.m_IsSettingSupported[42] = false;
            this.m_IsSettingSupported[44] = false;

            // revert to primordial and root permissions are locked
            this.m_IsSettingLocked[17] = true;
            this.m_IsSettingLocked[34] = true;
        }

        /// <summary>
        /// Performs Host-On-Demand-specific settings overrides
        /// </summary>
        /// <remarks>
        /// Note: need to determine if the settings that are supposed to be locked have some effect on expectations
        /// in client software.
        /// </remarks>
        public void InitializeSettingsForHostOnDemand()
        {
            // show speed indicator in gateway connect console
            this.m_IsSettingSupported[44] = true;

            // protocols - disable all and set a hard port and inbound binding except for TCP
            foreach (ProtocolDescriptor descriptor in this.m_Protocols.CopyToArray())
            {
                // The match is an exact string comparison against the "TCP" name given when the
                // descriptor was created.
                if (descriptor.Name != "TCP")
                {
                    descriptor.IsEnabled = false;
                }
                else
                {
                    // hard setting for port
                    descriptor.Port = 65535;

                    // hard setting for inbound only on loopback
                    descriptor.ListenerAddressBindings = "127.0.0.1,::1";
                }
            }

            // only allow connect by gateway - not configure by gateway
            this.m_ConnectByGateway = true;

            // disallow 'server' access
            this.m_AllowRemoteAdmin = false;

            // force the console to show peformance indicators
            this.m_ShowBugPanel = true;

            // lock the settings that must not change for host-on-demand
            this.m_IsSettingLocked[19] = true;

            // ensure that the primordial setting is locked - always revert to primordial when no active clients
            this.m_IsSettingLocked[17] = true;

            this.m_IsSettingLocked[34] = true;

            // 56 must stay below EndOfList, the length of the locked array.
            this.m_IsSettingLocked[56] = true;
        }
        #endregion

        #region ---serialization / deserialization---
        /// <summary>
        /// Serializes a settings object for OSX
        /// </summary>
        /// <returns></returns>
        public string SaveSettings()
        {
            // if the settings are loaded the serialization should occur silently
            string json = JsonConvert.SerializeObject(this, Formatting.Indented);

            Log.WriteInfo((ulong)DebugFlag.Settings, "SaveSettings settings serialized as: {0}", json);

            return json;
        }

        /// <summary>
        /// The method to load settings
        /// </summary>
        /// <param name="json"></param>
        public Settings LoadSettings(string json)
        {
            // The result is whatever SettingsCreator builds. Callers must use the returned object,
            // since this method assigns nothing to this instance itself.
            var jsonSettings = new JsonSerializerSettings();
            jsonSettings.Converters.Add(new SettingsCreator(this));
            var i = JsonConvert.DeserializeObject<Settings>(json, jsonSettings);

            return i;
        }


        #endregion

        /// <summary>
        /// Reverts all settings to primordial defaults
        /// </summary>
        /// <returns></returns>
        public int ResetAll()
        {
            // Platform runs before mode so the mode overrides land on fresh defaults. Fields are
            // assigned directly, so a reset raises no change events. The method always returns 0.
            InitializePlatform(ServerPlatform);
            InitializeMode(ServerMode);
            return 0;
        }

        #region ---member variables to enable notifications on change, required save, update time, project settings changed---

        /// <summary>
        /// Critical section to control access to data being locked to the thread that is updating it
        /// </summary>
        private PrxCriticalSection m_crit;

        /// <summary>
        /// Enables generation of notification events
        /// </summary>
        private bool m_EnableNotifications;

        /// <summary>
        /// Records whether a commit is required
        /// </summary>
        private bool m_RequiresSave;

        /// <summary>
        /// A timer which when closed indicates a batch of setting changed have concluded
        /// </summary>
        private Timer m_Timer = null;
        #endregion

        #region ---notification dispid and event---

        /// <summary>
        /// Array size to cover settings list
        /// </summary>
        private bool[] m_IsSettingSupported;

        /// <summary>
        /// Array size to cover settings list
        /// </summary>
        private bool[] m_IsSettingLocked;

        /// <summary>
        /// Event firing for each individual dispid
        /// </summary>
        public event OnSettingsChanged SettingsChanged;

        /// <summary>
        /// Event firing for normal periodic settings checks.
        /// </summary>
        public event OnSettingsChanged SettingsChangedOccasionally;
        #endregion

        #region gateway configurations serialization
        /// <summary>
        /// Updates the configu with a new list changed else where when a change occurs.
        /// </summary>
        /// <param name="ID"></param>
        void m_GatewayConfigs_SettingsChanged(int ID)
        {
            // honor the myriad codes relating to 'data may be changed. See the documentation description of 'dirty'.
            SettingsID settingsID = (SettingsID)ID;
            // Dirty is not passed on. Every other ID is republished through NotifySettingsChanged.
            switch (settingsID)
            {
                case SettingsID.DID_CMN_IHS_NONE:
                    break;

                default:
                    NotifySettingsChanged(settingsID);
                    break;
            }
        }

        /// <summary>
        /// This object serializes
        /// </summary>
        [JsonProperty]
        public GatewayConfigList GatewayConfigs
        {
            get { return m_GatewayConfigs; }
            private set { m_GatewayConfigs = value; }
        }

        /// <summary>
        /// Public method that allows code to insert gateway descriptors having some simple settings
        /// </summary>
        /// <param name="controlMode"></param>
        /// <returns></returns>
        public GatewayConfig AddGatewayConfig(string protocol, int port, string stationspecifier, int controlmode, int ordinal = -1)
        {
            GatewayConfig gateway = new GatewayConfig();
            gateway.Protocol = protocol;
            gateway.Port = port;
            gateway.StationSpecifier = stationspecifier;
            gateway.ControlMode = controlmode;

            // With the default ordinal of -1, the list's Insert decides where the entry goes.
            this.m_GatewayConfigs.Insert(ordinal, gateway);

            return gateway;
        }

        /// <summary>
        /// Public method that allows code to add an explictly created descriptor to the list
        /// </summary>
        /// <param name="gateway"></param>
        /// <param name="ordinal"></param>
        /// <returns></returns>
        public int AddGatewayConfig(GatewayConfig gateway, int ordinal = -1)
        {
            this.m_GatewayConfigs.Insert(ordinal, gateway);

            return 0;
        }

        /// <summary>
        /// Public method to allow deletion of an explixitly defined descriptor from the list
        /// </summary>
        /// <param name="gateway"></param>
        /// <returns></returns>
        public int DeleteGatewayConfig(GatewayConfig gateway)
        {
            // The list's Delete result is returned unchanged.
            return this.m_GatewayConfigs.Delete(gateway);
        }
        #endregion

        #region user profiles serialization
        /// <summary>
        /// A public property that allows access to the user mode profiles
        /// </summary>
        public UserModeProfileList UserModeProfiles
        {
            get { return this.m_Profiles; }
        }

        /// <summary>
        /// A private property to enable JSON serialization - default property name is 'UserModeProfilesForSerialization'. During
        /// serialization the settings object maneuvers so that only the anonymous record is saved in this list.
        /// </summary>
        [JsonProperty("UserModeProfiles")]
        private UserModeProfileList UserModeProfilesForSerialization { get; set; }

        /// <summary>
        /// Passes notifications for changes in the profiles on to the settings object as a whole.
        /// </summary>
        /// <param name="ID"></param>
        void m_Profiles_SettingsChanged(int ID)
        {
            // honor the myriad codes relating to 'data may be changed. See the documentation description of 'dirty'.
            SettingsID settingsID = (SettingsID)ID;
            // This follows the same rule as the gateway list: Dirty is dropped and everything else
            // is forwarded.
            switch (settingsID)
            {
                case SettingsID.DID_CMN_IHS_NONE:
                    break;

                default:
                    NotifySettingsChanged(settingsID);
                    break;
            }
        }

        #endregion

        #region protocols serialization

        /// <summary>
        /// Passes notification for changes in the protocol list on to the settings object as a whole
        /// </summary>
        /// <param name="ID"></param>
        void m_Protocols_SettingsChanged(int ID)
        {
            // honor the myriad codes relating to 'data may be changed. See the documentation description of 'dirty'.
            SettingsID settingsID = (SettingsID)ID;
            // This follows the same rule as the gateway list: Dirty is dropped and everything else
            // is forwarded.
            switch (settingsID)
            {
                case SettingsID.DID_CMN_IHS_NONE:
                    break;

                default:
                    NotifySettingsChanged(settingsID);
                    break;
            }
        }

        /// <summary>
        /// This object also contains the list of protocols (and the descriptors for each one) present in the host
        /// </summary>
        public ProtocolDescriptorList Protocols
        {
            // Under OptIn this list is not written to JSON. Only the TCP descriptor in
            // m_ProtocolTCP is.
            get { return m_Protocols; } set { m_Protocols = value; }
        }
        #endregion

        #region extension tag serialization

        /// <summary>
        /// An opaque record which corresponds to the data register in usage today in version 7 and below.
        /// </summary>
        [JsonConverter(typeof(ConvertRecordToFieldArray)), JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Record ExtensionTags
        {
            set
            {
                using (SimpleLock s = new SimpleLock(ref m_crit))
                {
                    // The comparison is byte by byte, so equal data raises no event.
                    // ObjectCreationHandling.Replace makes Json.NET build a new Record and pass it
                    // through this setter, so a load goes through the same check and event.
                    if (!value.Data.SequenceEqual<byte>(m_ExtensionTags.Data))
                    {
                        m_ExtensionTags.SetRecordData(value.Data);

                        // The lock is released before notifying, so event handlers never run while
                        // m_crit is held. NotifySettingsChanged takes m_crit itself.
                        s.Unlock();

                        NotifySettingsChanged(SettingsID.DID_CMN_IHS7_EXTENSIONTAGS);
                    }                    
                }
            }
            get { return m_ExtensionTags; }
        }

        /// <summary>
        /// Allow settings to expose the data register as a dictionary for manageability, but not include it in the json properties
        /// </summary>
        public Dictionary<string, string> ExtensionTagsAsDictionary
        {
            set 
            {
                Record rec = new Record();

                // Keys go to even field IDs and values to the next odd ID. For example,
                // {"a":"1","b":"2"} becomes fields 0:"a", 1:"1", 2:"b", 3:"2".
                uint fieldIdentifier = 0;

                foreach (KeyValuePair<string, string> kvp in value)
                {
                    rec.AddField(fieldIdentifier++, kvp.Key);
                    rec.AddField(fieldIdentifier++, kvp.Value);
                }

                // Going through ExtensionTags means an event is raised only when the resulting
                // bytes differ.
                this.ExtensionTags = rec;
            }

            get
            {
                using (SimpleLock s = new SimpleLock(ref m_crit))
                {
                    Dictionary<string, string> d = new Dictionary<string, string>();

                    if (m_ExtensionTags != null)
                    {
                        uint fieldIdentifier = 0;

                        string key;
                        string value;
                        // Reading stops at the first missing key or value, so a trailing key with
                        // no value is dropped. A repeated key makes Dictionary.Add throw.
                        while (m_ExtensionTags.GetField(fieldIdentifier++, out key) && m_ExtensionTags.GetField(fieldIdentifier++, out value))
                        {
                            d.Add(key, value);
                        }
                    }

                    return d;
                }
            }
        }

        /// <summary>
        /// Allows a non-json property to be set when settings are loaded from v9 SettingsTable.xml
        /// </summary>
        [JsonProperty("ExtensionTagsAsDictionary")]
        private Dictionary<string, string> ExtensionTagsForv9Json
        {
            set 
            {
                // This has no getter, so it is never written. When it is read, the loaded
                // dictionary goes through the same key/value field numbering as
                // ExtensionTagsAsDictionary.
                this.ExtensionTagsAsDictionary = value;
            }
        }
        #endregion

        /// <summary>
        /// Used only to allow a settings export using the DDP protocol for backwards compat
        /// </summary>
        public uint Crc
        {
            // This always returns 0.
            get { return 0; }
        }

        public void NotifySettingsChanged(SettingsID ID)
        {
            // lock everything down for fast execution of the connection broadcast
            using (new SimpleLock(ref m_crit))
            {
                // if this is the first notification, or the value being published is outside the accumulation range,
                // save the information in a member variable and reset the timer.
                if (m_nDispidLast == -9999 || (int)ID < 91 || (int)ID > 93)
                {
                    Log.WriteDebug((ulong)DebugFlag.Settings, "NotifySettingsChanged(DISPID {0}) setting m_nDispidLast and setting timer", ID);

                    m_nDispidLast = (int)ID;

                    // The timer is kept in a field so it stays reachable until it fires. A period
                    // of Timeout.Infinite makes it fire once, 500 ms after creation.
                    if (m_Timer != null) m_Timer.Dispose();
                    m_Timer = new Timer(this.TimerCallback, null, 500, System.Threading.Timeout.Infinite);
                }
            }

            // publish the DISPID for this setting
            if (SettingsChanged != null)
            {
                SettingsChanged((int)ID);
            }
        }

        /// <summary>
        /// Called one time after the last setting change has concluded for a given sequence of settings having ID's between
        /// 91 and 93. If there are multiple such settings changes within half a second, these will
        /// accumulate and result in a single notification.
        /// </summary>
        /// <param name="ID"></param>
        public void NotifySettingsChangedOccasionally(SettingsID ID)
        {
            if (SettingsChangedOccasionally != null)
            {
                Log.WriteDebug((ulong)DebugFlag.Settings, "NotifySettingsChangedOccasionally(DISPID {0}) firing event", ID);

                SettingsChangedOccasionally((int)ID);
            }
        }

        /// <summary>
        /// Timer callback to stop timer and publish settings change to the users settings publication method
        /// </summary>
        /// <param name="state"></param>
        private void TimerCallback(object state)
        {
            // This reads the pending ID and resets it to -9999 in one atomic step, so a
            // notification that arrives now starts a new batch. It runs on a thread-pool thread,
            // so SettingsChangedOccasionally handlers run there too.
            SettingsID ID = (SettingsID)Interlocked.Exchange(ref m_nDispidLast, -9999);

            this.NotifySettingsChangedOccasionally(ID);
        }

        #region values which have only a setter or only a getter

        /// <summary>
        /// A GUID that defines the station. The value is primordial at startup.
        /// </summary>
        public string WorkstationID
        {
            // Guid.ToString() gives the hyphenated form, and braces are added around it.
            get { return "{" + WorkstationConfig.Instance.WorkstationId.ToString() + "}"; }
            set
            {
                using (SimpleLock s = new SimpleLock(ref m_crit))
                {
                    Guid guidValue = Guid.Empty;
                    // Strings that do not parse as a GUID are ignored without error or event.
                    if (Guid.TryParse(value, out guidValue))
                    {
                        if (guidValue != WorkstationConfig.Instance.WorkstationId)
                        {
                            WorkstationConfig.Instance.WorkstationId = guidValue;

                            s.Unlock();

                            NotifySettingsChanged(SettingsID.DID_CMN_IHS_WORKSTATIONID);
                        }
                    }
                }
            }
        }
        #endregion


        #region values which need specializations to SetValue, etc.
        /// <summary>
        /// A public setting which should be included in JSON to apps running the full Host Server.
        /// </summary>
        [JsonProperty]
        public string StationName
        {
            get { return m_StationName; }
            set
            {
                using (SimpleLock s = new SimpleLock(ref m_crit))
                {
                    // The pattern here is used by every notifying setter: an equal value changes
                    // nothing, and a new value is stored under the lock, the lock is released, and
                    // then the event is published.
                    if (value != m_StationName)
                    {
                        m_StationName = value;

                        s.Unlock();

                        NotifySettingsChanged(SettingsID.DID_CMN_IHS_STATIONNAME);
                    }
                }
            }
        }

        /// <summary>
        /// Password hash 'password'
        /// </summary>
        public byte[] Password { get { return m_Password; } set { m_Password = value; } }

        /// <summary>
        /// Password hash 'key' - note, JSON is not appropriate for storing 'password' and will be broken in many cases by many different apps from customers.
        /// </summary>
        public int PasswordKey { get { return m_PasswordKey; } set { m_PasswordKey = value; } }

        /// <summary>
        /// The class uses MemberSerialization.OptIn, so this property and the other plain ones
        /// nearby without [JsonProperty] are not written to JSON. This includes the password and
        /// key fields. They also raise no change events.
        /// </summary>
        public bool IsPasswordSet { get { return m_IsPasswordSet; } set { m_IsPasswordSet = value; } }

        public bool BeepOnConnect { get { return m_BeepOnConnect; } set { m_BeepOnConnect = value; } }

        public int BeepEvery { get { return m_BeepEvery; } set { m_BeepEvery = value; } }

        public int IdleAppearance { get { return m_IdleAppearance; } set { m_IdleAppearance = value; } }

        public int ConnectAppearance { get { return m_ConnectAppearance; } set { m_ConnectAppearance = value; } }

        public int Access { get { return m_Access; } set { m_Access = value; } }

        public byte[] AccessTimes { get { return m_AccessTimes; } set { m_AccessTimes = value; } }

        [JsonProperty]
        public int Permission
        {
            get { return m_Permission; }
            set
            {
                using (SimpleLock s = new SimpleLock(ref m_crit))
                {
                    if (value != m_Permission)
                    {
                        m_Permission = value;

                        s.Unlock();

                        NotifySettingsChanged(SettingsID.DID_CMN_IHS_PERMISSION);
                    }
                }
            }
        }

        [JsonProperty]
        public int GrantTime
        {
            get { return m_GrantTime; }
            set
            {
                using (SimpleLock s = new SimpleLock(ref m_crit))
                {
                    if (value != m_GrantTime)
                    {
                        m_GrantTime = value;

                        s.Unlock();

                        NotifySettingsChanged(SettingsID.DID_CMN_IHS_GRANTTIME);
                    }
                }
            }
        }

        [JsonProperty]
        public int RequestTime
        {
            get { return m_RequestTime; }
            set
            {
                using (SimpleLock s = new SimpleLock(ref m_crit))
                {
                    if (value != m_RequestTime)
                    {
                        m_RequestTime = value;

                        s.Unlock();

                        NotifySettingsChanged(SettingsID.DID_CMN_IHS_REQUESTTIME);
                    }
                }
            }
        }

        public int KeySuppression { get { return m_KeySuppression; } set { m_KeySuppression = value; } }

        public int ScreenBlanking { get { return m_ScreenBlanking; } set { m_ScreenBlanking = value; } }

        public bool Reboot { get { return m_Reboot; } set { m_Reboot = value; } }

        public bool Normalize { get { return m_Normalize; } set { m_Normalize = value; } }

        public bool LogoutOnDisconnect { get { return m_LogoutOnDisconnect; } set { m_LogoutOnDisconnect = value; } }

        public bool LockWorkstation { get { return m_LockWorkstation; } set { m_LockWorkstation = value; } }

        public ProxySecurity_v9 ServiceSecurity { get { return m_ServiceSecurity; } set { m_ServiceSecurity = value; } }

        public ProxySecurity_v9 AdminSecurity { get { return m_AdminSecurity; } set { m_AdminSecurity = value; } }

        public ProxySecurity_v9 SettingsSecurity { get { return m_SettingsSecurity; } set { m_SettingsSecurity = value; } }

        public bool AllowRemoteAdmin { get { return m_AllowRemoteAdmin; } set { m_AllowRemoteAdmin = value; } }

        public string Authority { get { return m_Authority; } set { m_Authority = value; } }

        public bool ConfigByGateway { get { return m_ConfigByGateway; } set { m_ConfigByGateway = value; } }

        public bool ConnectByGateway { get { return m_ConnectByGateway; } set { m_ConnectByGateway = value; } }

        public bool AccessControlPanel { get { return m_AccessControlPanel; } set { m_AccessControlPanel = value; } }

        /// <summary>
        /// Admin password 'password'
        /// </summary>
        public byte[] AdminPassword { get { return m_AdminPassword; } set { m_AdminPassword = value; } }

        /// <summary>
        /// Admin password 'key'
        /// </summary>
        public int AdminPasswordKey { get { return m_AdminPasswordKey; } set { m_AdminPasswordKey = value; } }

        /// <summary>
        /// "0" = requires a new password when switching from a lower to a higher
        /// security level, "1" = requires the old password to switch to a higher
        /// security level.
        /// </summary>
        public int AdminPasswordRequired { get { return m_AdminPasswordRequired; } set { m_AdminPasswordRequired = value; } }

        public bool IsAdminPasswordSet { get { return m_IsAdminPasswordSet; } set { m_IsAdminPasswordSet = value; } }

        public bool UseWindowsSecurity { get { return m_UseWindowsSecurity; } set { m_UseWindowsSecurity = value; } }

        public string SecurityProxy { get { return m_SecurityProxy; } set { m_SecurityProxy = value; } }

        /// <summary>
        /// Emergency password 'password'
        /// </summary>
        public byte[] EmergencyPassword { get { return m_EmergencyPassword; } set { m_EmergencyPassword = value; } }

        /// <summary>
        /// Emergency password 'key'
        /// </summary>
        public int EmergencyPasswordKey { get { return m_EmergencyPasswordKey; } set { m_EmergencyPasswordKey = value; } }

        public bool IsEmergencyPasswordSet { get { return m_IsEmergencyPasswordSet; } set { m_IsEmergencyPasswordSet = value; } }

        public bool UseEncryption { get { return m_UseEncryption; } set { m_UseEncryption = value; } }

        public string ConnectSound { get { return m_ConnectSound; } set { m_ConnectSound = value; } }

        public string DisconnectSound { get { return m_DisconnectSound; } set { m_DisconnectSound = value; } }

        public string PeriodicSound { get { return m_PeriodicSound; } set { m_PeriodicSound = value; } }

        public int VisualEffects { get { return m_VisualEffects; } set { m_VisualEffects = value; } }

        public int ManageVisualEffects { get { return m_ManageVisualEffects; } set { m_ManageVisualEffects = value; } }

        public string PreferredCiphers { get { return m_PreferredCiphers; } set { m_PreferredCiphers = value; } }

        public string SupportedCiphers { get { return m_SupportedCiphers; } set { m_SupportedCiphers = value; } }

        public bool PreferUserMode { get { return m_PreferUserMode; } set { m_PreferUserMode = value; } }

        [JsonProperty]
        public string CurrentProfileKey
        {
            get { return m_CurrentProfileKey; }
            set
            {
                using (SimpleLock s = new SimpleLock(ref m_crit))
                {
                    if (value != m_CurrentProfileKey)
                    {
                        m_CurrentProfileKey = value;

                        s.Unlock();

                        NotifySettingsChanged(SettingsID.DID_CMN_IHS4_CURRENTUSERMODEPROFILE);
                    }
                }
            }
        }

        [JsonProperty]
        public string CurrentUserModeProfile
        {
            // This only forwards to CurrentProfileKey. ShouldSerializeCurrentUserModeProfile
            // returning false keeps Json.NET from writing it, but a value present in loaded JSON
            // is still read and stored as the current key.
            get { return CurrentProfileKey; }
            set { CurrentProfileKey = value; }
        }

        /// <summary>
        /// this property is to ensure that an unexpected current user mode profile setting is not serialized to v10 commands
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeCurrentUserModeProfile()
        {
            return false;
        }

        [JsonProperty]
        public int HostNotifications
        {
            get { return m_HostNotifications; }
            set
            {
                using (SimpleLock s = new SimpleLock(ref m_crit))
                {
                    if (value != m_HostNotifications)
                    {
                        m_HostNotifications = value;

                        s.Unlock();

                        NotifySettingsChanged(SettingsID.DID_CMN_IHS4_HOSTNOTIFICATIONS);
                    }
                }
            }
        }

        public bool LockWorkstationOnDefault { get { return m_LockWorkstationOnDefault; } set { m_LockWorkstationOnDefault = value; } }

        public bool AllowKernelMode { get { return m_AllowKernelMode; } set { m_AllowKernelMode = value; } }

        public bool AttachAtStartup { get { return m_AttachAtStartup; } set { m_AttachAtStartup = value; } }

        public bool CitrixDesktopOnly { get { return m_CitrixDesktopOnly; } set { m_CitrixDesktopOnly = value; } }

        public int KernelModeWaitTimeoutMS { get { return m_KernelModeWaitTimeoutMS; } set { m_KernelModeWaitTimeoutMS = value; } }

        public int KernelModeRingBufferSizeKB { get { return m_KernelModeRingBufferSizeKB; } set { m_KernelModeRingBufferSizeKB = value; } }

        public int ServicesAllowed { get { return m_ServicesAllowed; } set { m_ServicesAllowed = value; } }

        public int ServicesEnabled { get { return m_ServicesEnabled; } set { m_ServicesEnabled = value; } }

        public bool SensitiveToLockScreen { get { return m_SensitiveToLockScreen; } set { m_SensitiveToLockScreen = value; } }

        public bool ShowBugPanel
        {
            get { return m_ShowBugPanel; }
            set
            {
                using (SimpleLock s = new SimpleLock(ref m_crit))
                {
                    if (value != m_ShowBugPanel)
                    {
                        m_ShowBugPanel = value;
                        s.Unlock();

                        // This change is published under SettingsID.DID_CMN_IHS_SHOWBUGPANEL.
                        NotifySettingsChanged(SettingsID.DID_CMN_IHS_SHOWBUGPANEL);
                    }
                }
            }
        }

        /// <summary>
        /// Returns whether the referenced setting is supported by the host implementation.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool IsSettingSupported(int id)
        {
            // There is no range check. id must be between 0 and EndOfList.
            return m_IsSettingSupported[id];
        }

        /// <summary>
        /// Returns the array of supported settings in the form of a record.
        /// </summary>
        /// <returns></returns>
        public Record IsSettingSupported()
        {
            Record settings = new Record();

            // Field IDs equal setting IDs, from 1 to EndOfList. Slot 0 is not included.
            for (uint setting = 1; setting <= (uint)SettingsID.EndOfList; setting++)
            {
                settings.AddField(setting, m_IsSettingSupported[setting]);
            }

            return settings;
        }

        /// <summary>
        /// Returns a flag indicating whether a controlled setting is locked against changes.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool IsSettingLocked(int id)
        {
            // There is no range check. id must be between 0 and EndOfList - 1, one fewer than
            // IsSettingSupported allows.
            return m_IsSettingLocked[id];
        }

        /// <summary>
        /// Returns the list of controlled settings in the form of a record
        /// </summary>
        /// <returns></returns>
        public Record IsSettingLocked()
        {
            Record settings = new Record();

            // The loop stops at EndOfList - 1 because the locked array is one slot shorter than
            // the supported array.
            for (uint setting = 1; setting <= (uint)SettingsID.EndOfList - 1; setting++)
            {
                settings.AddField(setting, m_IsSettingLocked[setting]);
            }

            return settings;
        }
        #endregion

        #region ---to be sorted---

        #region OSX - linked with changes to constructor of SettingsDataset (or far enough to go)
        /// <summary>
        /// Custom object to handle serializing another custom object. Don't count on this mechanism being a long term solution.
        /// </summary>
        private ProtocolDescriptorList m_Protocols;

        /// <summary>
        /// A client configs data store
        /// </summary>
        private GatewayConfigList m_GatewayConfigs;

        /// <summary>
        /// Singled out to cover default setting to TCP, this can be used as the residue of previously defined protocols.
        /// </summary>
        [JsonProperty]
        private ProtocolDescriptor m_ProtocolTCP;

        /// <summary>
        /// The opaque data registry. Will be replaced by a dictionary at least, and will probably expand to some point with features such as
        /// encryption and RBAC. Client present as v7-style record in command format DataUpdateExtended. Of course allows populating for backwards compatibility
        /// onto host (MainFrame).
        /// </summary>
        private Record m_ExtensionTags;

        /// <summary>
        /// This section defines the user mode policies
        /// </summary>
        private UserModeProfileList m_Profiles;
        #endregion OSX

        #region unimplemented OSX
        /// <summary>
        /// Provides a place to stash the last published notification number
        /// </summary>
        private int m_nDispidLast = -9999;
        #endregion

        #region v9 settings schema
        private string m_StationName;

        private byte[] m_Password;

        private int m_PasswordKey;

        private bool m_IsPasswordSet;

        private bool m_BeepOnConnect;

        private int m_BeepEvery;

        private int m_IdleAppearance;

        private int m_ConnectAppearance;

        private int m_Access;

        private byte[] m_AccessTimes;

        private int m_Permission;

        private int m_GrantTime;

        private int m_RequestTime;

        private int m_KeySuppression;

        private int m_ScreenBlanking;

        private bool m_Reboot;

        private bool m_Normalize;

        private bool m_LogoutOnDisconnect;

        private bool m_LockWorkstation;

        private ProxySecurity_v9 m_ServiceSecurity;

        private ProxySecurity_v9 m_AdminSecurity;

        private ProxySecurity_v9 m_SettingsSecurity;

        private bool m_AllowRemoteAdmin;

        private string m_Authority;

        private bool m_ConfigByGateway;

        private bool m_ConnectByGateway;

        private bool m_AccessControlPanel;

        private byte[] m_AdminPassword;

        private int m_AdminPasswordKey;

        private int m_AdminPasswordRequired;

        private bool m_IsAdminPasswordSet;

        private bool m_UseWindowsSecurity;

        private string m_SecurityProxy;

        private byte[] m_EmergencyPassword;

        private int m_EmergencyPasswordKey;

        private bool m_IsEmergencyPasswordSet;

        private bool m_UseEncryption;

        private string m_ConnectSound;

        private string m_DisconnectSound;

        private string m_PeriodicSound;

        private int m_VisualEffects;

        private int m_ManageVisualEffects;

        private bool m_VisualEffectsDirty;

        private string m_PreferredCiphers;

        private string m_SupportedCiphers;

        private bool m_PreferUserMode;

        private string m_CurrentProfileKey;

        private int m_HostNotifications;

        private bool m_LockWorkstationOnDefault;

        private bool m_AllowKernelMode;

        private bool m_AttachAtStartup;

        private bool m_CitrixDesktopOnly;

        private int m_KernelModeWaitTimeoutMS;

        private int m_KernelModeRingBufferSizeKB;

        private int m_ServicesAllowed;

        private int m_ServicesEnabled;

        private bool m_SensitiveToLockScreen;

        private bool m_ShowBugPanel;

        private Guid m_WorkstationID;

        private int m_HostCRC;
        #endregion

        #region logging
        /// <summary>
        /// Internal logger instance
        /// </summary>
        private InstanceLogger instanceLogger = null;

        /// <summary>
        /// Shared object for logging
        /// </summary>
        private InstanceLogger Log
        {
            get
            {
                if (instanceLogger == null)
                {
                    // The logger is created on first use and tied to this instance.
                    instanceLogger = new InstanceLogger(Debug.Log, this);
                }

                return instanceLogger;
            }
        }
        #endregion
        #endregion

    }
}
