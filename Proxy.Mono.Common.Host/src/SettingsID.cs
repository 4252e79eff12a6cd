using System;

namespace Proxy.Mono.Common.Host {

    /// <summary>
    /// NONE is a large negative value, so it cannot clash with any range below.
    /// </summary>
    public enum SettingsID {
        DID_CMN_IHS_NONE = -9999,
        /// <summary>
        /// FIRST shares 1 with STATIONNAME; it only marks the start of the range.
        /// </summary>
        DID_CMN_IHS_FIRST = 1,

        DID_CMN_IHS_STATIONNAME=1,      // Get/Set/Undo
        DID_CMN_IHS_PASSWORD=2,         // Set value
        DID_CMN_IHS_BEEPONCONNECT=3,    // Get/Set/Undo
        DID_CMN_IHS_BEEPEVERY=4,        // Get/Set/Undo
        DID_CMN_IHS_IDLEAPPEARANCE=5,   // Get/Set/Undo
        DID_CMN_IHS_CONNECTEDAPPEARANCE=6,  // Get/Set/Undo
        DID_CMN_IHS_ACCESS=7,           // Get/Set/Undo
        DID_CMN_IHS_ACCESSTIMES=8,      // Get/Set/Undo
        DID_CMN_IHS_PERMISSION=9,       // Get/Set/Undo
        DID_CMN_IHS_GRANTTIME=10,       // Get/Set/Undo
        DID_CMN_IHS_REQUESTTIME=11,     // Get/Set/Undo
        DID_CMN_IHS_KEYSUPPRESSION=12,  // Get/Set/Undo
        DID_CMN_IHS_SCREENBLANKING=13,  // Get/Set/Undo
        DID_CMN_IHS_REBOOT=14,          // Get/Set/Undo
        DID_CMN_IHS_NORMALIZEPERFORMANCE=15,    // Get/Set/Undo
        DID_CMN_IHS_SETTINGSSECURITY=16,        // Get/Set/Undo
        DID_CMN_IHS_ALLOWREMOTEADMIN=17,    // Get/Set/Undo
        DID_CMN_IHS_CONFIGBYGATEWAY=18,     // Get/Set/Undo
        DID_CMN_IHS_CONNECTBYGATEWAY=19,    // Get/Set/Undo
        DID_CMN_IHS_ACCESSCONTROLPANEL=20,  // Get/Set/Undo
        /// <summary>
        /// "Get Only" entries are read-only; "Set value" ones, such as passwords, can be set but
        /// not read back.
        /// </summary>
        DID_CMN_IHS_LICENSESUMMARY=21,  // Get Only
        DID_CMN_IHS_LOGOUTONDISCONNECT=22,  // Get/Set/Undo
        DID_CMN_IHS_ADMINPASSWORD=23,   // Set value
        DID_CMN_IHS_ADMINPASSWORDREQUIRED=24, // Get/Set/Undo
        DID_CMN_IHS_USEWINDOWSSECURITY=25,  // Get/Set/Undo
        DID_CMN_IHS_SECURITYPROXY=26,   // Get/Set/Undo
        DID_CMN_IHS_EMERGENCYPASSWORD=27,   // Set value
        DID_CMN_IHS_WORKSTATIONID=28,   // Get Only
        DID_CMN_IHS_USEENCRYPTION=29,   // Get/Set/Undo
        DID_CMN_IHS_CONNECTSOUND=30,    // Get/Set/Undo
        DID_CMN_IHS_DISCONNECTSOUND=31, // Get/Set/Undo
        DID_CMN_IHS_PERIODICSOUND=32,   // Get/Set/Undo
        DID_CMN_IHS_LOCKWORKSTATIONONDISCONNECT=33,  // Get/Set/Undo
        DID_CMN_IHS_ISPASSWORDSET=34,   // Get only
        DID_CMN_IHS_ISADMINPASSWORDSET=35,   // Get only
        DID_CMN_IHS_ISEMERGENCYPASSWORDSET=36,   // Get only


        /// New Vision 8.00 values.
        DID_CMN_IHS2_VISUALEFFECTS = 38,    // Get/Set/Undo
        DID_CMN_IHS2_MANAGEVISUALEFFECTS=39,    // Get/Set/Undo

        /// New Vision 8.02 values.
        DID_CMN_IHS3_SUPPORTEDCIPHERS=41,   // Get Only
        DID_CMN_IHS3_PREFERREDCIPHERS=42,    // Get/Set/Undo

        /// New Vision 8.03 values
        DID_CMN_IHS4_PREFERUSERMODE = 43,    // Get/Set/Undo
        DID_CMN_IHS4_USERMODEPROFILES = 44,  // Get only
        DID_CMN_IHS4_HOSTNOTIFICATIONS = 45, // Get/Set/Undo
        DID_CMN_IHS4_LOCKWORKSTATIONONDEFAULT = 46,  // Get/Set/Undo
        DID_CMN_IHS4_CURRENTUSERMODEPROFILE = 47,    // Get/Set/Undo

        DID_CMN_IHS5_TSUSERS =48,           // Get Only

        /// New Vision 8.10 values.
        DID_CMN_IHS7_EXTENSIONTAGS = 49,    // Get/Set/Undo

        /// New Vision 8.11 values.
        DID_CMN_IHS8_ALLOWKERNELMODE = 50,  ///< Get/Set/Undo
        DID_CMN_IHS8_ATTACHATSTARTUP = 51,  ///< Get/Set/Undo
        DID_CMN_IHS8_CITRIXDESKTOPONLY = 52, ///< Get/Set/Undo

        DID_CMN_IHS9_KERNELWAITTIMEOUT = 53,    ///< Get/Set/Undo
        DID_CMN_IHS9_KERNELRINGBUFFERSIZE = 54,  ///< Get/Set/Undo

        /// <summary>
        /// LAST is a fixed 54, not an alias; a new ID above 54 needs this raised by hand.
        /// </summary>
        DID_CMN_IHS_LAST = 54,


        /// These SettingsIDs are do not fire settings changed
        /// events.  They will not be in the bitsets
        DID_CMN_IHS_DONOTFIRE_FIRST = 91,
        /// <summary>
        /// IDs 91 to 93 do not fire change events and are kept out of the bitsets.
        /// </summary>
        DID_CMN_IHS_TERMINALSERVICES = DID_CMN_IHS_DONOTFIRE_FIRST,  // Get Only

		DID_CMN_IHS_SYNCHRONIZESETTINGS = 92, // only call to force synchronize settings
        DID_CMN_IHS_GATEWAYCONFIGSEX = 93,  // Get/Set only (must be an array using keys)

        DID_CMN_IHS_DONOTFIRE_LAST = DID_CMN_IHS_GATEWAYCONFIGSEX,


        /// These SettingsIDs are reserved and for internal only use.
        DID_CMN_IHS_RESERVED_FIRST = 94,
        /// <summary>
        /// From 94 the IDs count up implicitly, so ISSETTINGLOCKED lands on 99, just below
        /// METHOD_FIRST = 100.
        /// </summary>
        DID_CMN_IHS_PROTOCOLS = DID_CMN_IHS_RESERVED_FIRST,  // Only settable via InternalSetting, not Get/Setable through External settings, Only an Array

        /// <summary>
        /// A new ID here would take 100 and collide with DID_CMN_IHS_METHOD_FIRST.
        /// </summary>
        DID_CMN_IHS_GATEWAYCONFIGS,  // Only settable via Internal, not Get/Setable through External settings, only an Array
        DID_CMN_IHS_SERVICESECURITY, // Only settable via Internal, not Get/Setable through External setings.
        DID_CMN_IHS_ADMINSECURITY,   // Only settable via Internal, not Get/Setable through External settings.

        DID_CMN_IHS_ISSETTINGSUPPORTED,  // Special function that will check to see if a setting is available.
        DID_CMN_IHS_ISSETTINGLOCKED,     // Special function that will check to see if a setting is locked.


        // Ranges for new types of settings.
        DID_CMN_IHS_METHOD_FIRST = 100,
        DID_CMN_IHS_METHOD_LAST = 199,

        /// <summary>
        /// The V9 security IDs sit inside the reserved range that ends at 299.
        /// </summary>
        DID_CMN_IHS_SETTINGSSECURITYV9 = 200,   // Only settable via Internal, not Get/Setable through External settings.
        DID_CMN_IHS_SERVICESECURITYV9 = 201,    // Only settable via Internal, not Get/Setable through External settings.
        DID_CMN_IHS_ADMINSECURITYV9 = 202,      // Only settable via Internal, not Get/Setable through External settings.
        DID_CMN_IHS_TSUSERSV9 = 203,            // Only settable via Internal, not Get/Setable through External settings.
        DID_CMN_IHS_SERVICESALLOWED = 204,  // Special function that will check user/pass for services

        DID_CMN_IHS_RESERVED_LAST = 299,


        /// Ranges for 8.10 settings.
        DID_CMN_IHS_V810_FIRST = 300,
        /// <summary>
        /// IDs from 300 count up implicitly: SENSITIVETOLOCKSCREEN is 301 and SHOWBUGPANEL is 302.
        /// </summary>
        DID_CMN_IHS_SERVICESENABLED = DID_CMN_IHS_V810_FIRST,       // GetSet HostServicesEnabled settings
		DID_CMN_IHS_SENSITIVETOLOCKSCREEN,			// GetSet, Should our app respond to SessionChange events. Lock screensaver for instances
        DID_CMN_IHS_SHOWBUGPANEL,                   // GetSet, Enable/disable bug mode panel

        /// <summary>
        /// IDs from EDS_BIND_HTTPS_PROTOCOL through EDS_BIND_HTTPS_CACERT are the HTTPS binding
        /// settings; the host leaves them out of its configuration report.
        /// </summary>
        EDS_BIND_HTTPS_PROTOCOL = 400,
        EDS_BIND_HTTPS_CACERT = 401,
        EDS_STREAMING_VARIABLES = 402,

        /// <summary>
        /// The highest ID the host's supported and locked setting arrays cover.
        /// </summary>
        EndOfList = EDS_STREAMING_VARIABLES,
    }
}
