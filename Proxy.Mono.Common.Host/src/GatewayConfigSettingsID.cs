/*
 * Numeric IDs for gateway configuration properties. The numbering has gaps, so each value is
 * written explicitly and must not be assumed to follow the one before.
 */
namespace Proxy.Mono.Common.Host {
    public enum GatewayConfigSettingsID {
        DID_CMN_IGC_GATEWAYDISPLAYNAME = 0,
        DID_CMN_IGC_GATEWAYSTATIONSPECIFIER = 1,
        DID_CMN_IGC_GATEWAYNETWORKADDRESS = 2,
        DID_CMN_IGC_GATEWAYPROTOCOL = 3,
        DID_CMN_IGC_GATEWAYFLAGS = 4,
        DID_CMN_IGC_GATEWAYEVENTS = 5,
        DID_CMN_IGC_GATEWAYCONTROLMODE = 6,
        DID_CMN_IGC_GATEWAYORDINAL = 16,

        /// <summary>
        /// The certificate-error ID 17 keeps its value under an OBSOLETE name, the current one is
        /// 19, and 18 is unassigned.
        /// </summary>
        OBSOLETE_DID_CMN_IGC_GATEWAYCERTERROR = 17,
        DID_CMN_IGC_GATEWAYCERTERROR = 19,

        /// <summary>
        /// IDs from 200 up lie past this marker, which names them non-user-editable properties; 210
        /// is unassigned.
        /// </summary>
        DID_CMN_IGC_BEGIN_NON_USER_EDITABLE_PROPERTIES = 200,
        DID_CMN_IGC_GATEWAYGUID = 201,
        DID_CMN_IGC_GATEWAYAUTHENTICATEDIDENTITY = 202,
        DID_CMN_IGC_GATEWAYSHAREDSECRET = 203,
        DID_CMN_IGC_GATEWAYLASTUPDATE = 204,
        DID_CMN_IGC_GATEWAYLASTCONNECT = 205,
        DID_CMN_IGC_GATEWAYLASTSTATUS = 206,
        DID_CMN_IGC_GATEWAYSECURITYMODEL = 207,

        DID_CMN_IGC_GATEWAYISCONNECTIONACTIVE = 208,
        DID_CMN_IGC_GATEWAYISDUPLICATE = 209,
        DID_CMN_IGC_GATEWAYISCONTROLCONNECTION = 211,


        /// <summary>
        /// The EX IDs 212 to 214 sit alongside CERTERROR, CONTROLMODE and SECURITYMODEL rather than
        /// taking their values.
        /// </summary>
        DID_CMN_IGC_GATEWAYCERTERROREX = 212,
        DID_CMN_IGC_GATEWAYCONTROLMODEEX = 213,
        DID_CMN_IGC_GATEWAYSECURITYMODELEX = 214,

        DID_CMN_IGC_GATEWAYSTATUSREPORTINGPROTOCOL = 215,



    }
}
