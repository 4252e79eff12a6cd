namespace Proxy.Mono.Common.Host {
    /// <summary>
    /// The IDs start at 2, and 7 and 8 are unused.
    /// </summary>
    public enum ProtocolDescriptorSettingsID {
        DID_CMN_IRD_ISENABLED=2,            // Get/Set
        DID_CMN_IRD_USERSETTINGS=3,         // Get/Set
        DID_CMN_IRD_PRIMARYADDRESS=4,       // Get Only
        DID_CMN_IRD_FULLADDRESS=5,          // Get Only


        // V2 PROTOCOL DESCRIPTORS
        DID_CMN_IRD2_PORT=6,                // Get/Set
        /// <summary>
        /// IDs 9 and up need a v2 or later descriptor; older ones do not accept them.
        /// </summary>
        DID_CMN_IRD2_SERVERACCESSMODE=9,   // only supported for v2
        DID_CMN_IRD2_SERVERRESTRICTIONS=10, // only supported for v2

        // V3 PROTOCOL DESCRIPTORS
        DID_CMN_IRD3_SERVERACCESSMODEHOST=11,   // only supported for v3
        DID_CMN_IRD3_SERVERRESTRICTIONSHOST=12, // only supported for v3
        /// <summary>
        /// Startup port has no version note, unlike the other v3 IDs.
        /// </summary>
        DID_CMN_IRD3_STARTUPPORT=13,

        // V4 PROTOCOL DESCRIPTORS
        DID_CMN_IRD4_LISTENERADDRESSBINDINGS = 14, // only supported for v4
    }
}
