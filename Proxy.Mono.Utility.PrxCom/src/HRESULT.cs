using System;
using System.Linq;
using System.Text;

namespace Proxy.Mono.Utility.PrxCom
{
    /// <summary>
    /// This class is responsible for the translation of HRESULTS from their numeric codes
    /// into more human-readible versions that may be injected into the error messages that
    /// are passed from the Peer to the Host
    /// </summary>
    public class HRESULT
    {
        /// <summary>
        /// Generic success without additional qualifier
        /// </summary>
        public const int S_OK = 0x00000000;

        /// <summary>
        /// Generic success, with additional qualifier that the action being asked
        /// has no effect
        /// i.e. Terminate a network session, said network session does not exist
        /// </summary>
        public const int S_FALSE = 0x00000001;

        /// <summary>
        /// Generic error, not implemented
        /// </summary>
        public const int E_NOTIMPL = -2147467263;

        /// <summary>
        /// Generic error, unknown cause
        /// </summary>
        public const int E_FAIL = -2147467259;

        /// <summary>
        /// Generic error, access denied
        /// </summary>
        public const int E_ACCESSDENIED = -2147024891;

        /// <summary>
        /// Generic error, one or more parameters are invalid
        /// </summary>
        public const int E_INVALIDARG = -2147024809;

        //
        // Gateway Connection open/connect errors and disconnect codes
        //

        /// <summary>
        /// (Gateway) Action could not be performed because no control connection
        /// exists with the workstationId given
        /// </summary>
        public const int E_GATEWAY_NOCTRLCONNECTION_NOTMANAGED = -1978916862;

        /// <summary>
        /// (Gateway) Action could not be performed because maximum number of control
        /// connections is reached
        /// </summary>
        public const int E_GATEWAY_NOCTRLCONNECTION_MAXCTRLCONNECTIONS = -1978916861;

        /// <summary>
        /// (Gateway) Action could not be performed because the target WorkstationId
        /// is already connected
        /// </summary>
        public const int E_GATEWAY_DUPLICATE_WORKSTATIONID = -1978916860;

        /// <summary>
        /// (Gateway) A session has been asked to terminate after a failed revcon,
        /// by asking the peer to terminate from their end
        /// </summary>
        public const int E_GATEWAY_HOST_REQUEST_DISCONNECT = -1978924748;

        /// <summary>
        /// (Gateway) Timeout waiting for the peer to connect to the back end host
        /// </summary>
        public const int E_GATEWAY_HOST_REVCONNTIMEOUT = -1978920935;

        /// <summary>
        /// (Pt2Pt) Host is attempting to connect to itself
        /// </summary>
        public const int E_HOST_NOWAYTOCONNECTTOSELF = -1978858752;

        /// <summary>
        /// (Pt2Pt) This instance of reveree has delegated a connection back to the
        /// host, and should self-terminate
        /// </summary>
        public const int E_HOST_HELPERAPPSHOULDEXIT = -1978858751;

        /// <summary>
        /// Host terminated a connection at the request of the gateway
        /// </summary>
        public const int E_HOST_TERMINATECONNECTION_GATEWAYREQUEST = -1978858750;

        /// <summary>
        /// Session was terminated by host due to a request to elevation operation injecting
        /// itself into the current session
        /// </summary>
        public const int E_HOST_TERMINATECONNECTION_ELEVATION = -1978858749;

        /// <summary>
        /// i.e. PostMessage( WM_CLOSE ) or NET.exe SESS /d:*
        /// </summary>
        public const int E_HOST_TERMINATECONNECTION_USER_EXIT_HOD = -1978858748;

        /// <summary>
        /// i.e. Operating System Shutdown
        /// </summary>
        public const int E_HOST_TERMINATECONNECTION_SHUTTINGDOWN = -1978858747;

        /// <summary>
        /// Host terminating connection operation, requested by host.
        /// </summary>
        public const int E_HOST_TERMINATECONNECTION_USER_TERMINATE = -1978858746;

        //
        // Dataset Errors, Localtable-related errors
        //

        /// <summary>
        /// Dataset API: No Dataset schema exists in remote cache by the name given
        /// </summary>
        public const int E_DATASET_SCHEMA_NOTFOUND = -1978728192;

        /// <summary>
        /// Dataset API: No Dataset instance exists in remote cache by the name given
        /// </summary>
        public const int E_DATASET_DATASET_NOTFOUND = -1978728191;

        /// <summary>
        /// Dataset API; No Dataset instance exists in the local table given by 
        /// LOCALTABLE_GetDataset()
        /// </summary>
        public const int E_DATASET_RECORD_NOTFOUND = -1978728190;

        /// <summary>
        /// Dataset API; Directory returned a malformed GetTable() call to the 
        /// local table, most likely caused by blank or non-standard characters
        /// defined in ascii-z or szCandidate strings passed to the host
        /// </summary>
        public const int E_DIRECTORY_INVALID_TABLENAME = -1978728189;

        /// <summary>
        /// Dataset API; Calling a Dataset method that requires an active dataset
        /// instance, but dataset instance has not yet been created with a special
        /// open method, or the current query has exhausted resources and an enum
        /// overflow state has occurred.
        /// </summary>
        public const int E_DIRECTORY_NO_CURRENT_RECORD = -1978728188;

        /// <summary>
        /// LOCALTABLE; Calling LOCALTABLE_ReadSchema() methods while no LOCALTABLE
        /// factory has been specified via a prior SetFactory call to the local table
        /// </summary>
        public const int E_LOCALTABLE_READSCHEMA_NOFACTORY = -1978728187;

        /// <summary>
        /// LOCALTABLE; Calling LOCALTABLE_OpenDataset() methods while no LOCALTABLE
        /// factory has been specified via a prior SetFactory call to the local table
        /// </summary>
        public const int E_LOCALTABLE_OPENDATASET_NOFACTORY = -1978728186;

        /// <summary>
        /// REMOTETABLE error: No IRemoteTableMessageServer attached
        /// REMOTETABLE must have a message server callto do anything
        /// </summary>
        public const int E_REMOTETABLE_NO_MSGSERVER = -1978728185;

        /// <summary>
        /// These undocumented schema codes continue the dataset run in steps of one, from
        /// -1978728184 up to -1978728181. The first formats as the resource key "0x8a0f0108", and
        /// the rest follow as "0x8a0f0109" to "0x8a0f010b".
        /// </summary>
        public const int E_SCHEMACACHE_NO_SUCH_SCHEMA = -1978728184;
        public const int E_SCHEMACACHE_NO_CURRENT_RECORD = -1978728183;
        public const int E_SCHEMADATASET_NO_FACTORY = -1978728182;
        /// <summary>
        /// The next value, -1978728180, already belongs to E_REMOTETABLE_TIMEOUT. A new code in
        /// this run needs an unused value, or it will share that code's message.
        /// </summary>
        public const int E_DATASET_NO_SCHEMA = -1978728181;

        /// <summary>
        /// REMOTETABLE request timeout,
        /// likely on the peer end, since this is invoking dataset calls
        /// </summary>
        public const int E_REMOTETABLE_TIMEOUT = -1978728180;

        /// <summary>
        /// (RPCLIB) Returning from a pending reply call only to see connection has been deemed INVALID
        /// This occurs when there was some disconnect when trying to get a reply back,
        /// such as a socket read/write error
        /// </summary>
        public const int E_REPLYTARGET_GOT_ERR_DISCONNECT = -1978727928;

        /// <summary>
        /// (RPCLIB) Some call to send a request to the "target" rpc client, no longer ready to accept
        /// </summary>
        public const int E_RPCLIENT_NOT_READY_TO_ACCEPT_REQUESTS = -1978727926;

        /// <summary>
        /// (RPCLIB) Some call to send a reply to the "reply target" rpc client, not ready to accept
        /// </summary>
        public const int E_RPCCLIENT_REPLY_GOT_ERR_DISCONNECT = -1978727924;

        /// <summary>
        /// (RPCLIB) Replying to a REMOTETABLE request when no request has been opened for reply
        /// 
        /// Also likely the return code of some Peer call with the Host,
        /// i.e. OnPing() OnPong() etc will return this as the number matches up with "RPCCLIENT"
        /// classname...
        /// </summary>
        public const int E_REPLYTARGET_INVALID_DATA = -1978727920;

        /// <summary>
        /// (RPCLIB) Some call to send a request to the "target" rpc client reports client has invalid data
        /// Most likely this means connection reset by peer (which means socket application is no longer running)
        /// </summary>
        public const int E_RPCCLIENT_INVALID_DATA = -1978727919;

        /// <summary>
        /// RPC REMOTETABLE got an invalid connection, no more messages will be available
        /// </summary>
        public const int E_REMOTETABLE_GOT_ERR_DISCONNECT = -1978727918;

        //
        // Messages passed from host to peer,
        // Should only end up in the peer (won't otherwise reach peer from the host)
        //

        /// <summary>
        /// Request-type received by the peer does not make sense
        /// It's okay to crash the peer out here, we (the host) can reconnect
        /// </summary>
        public const int E_DBSERVER_REQUEST_UNKNOWN_TYPE = -1978727932;

        /// <summary>
        /// Notification message has some invalid arguments
        /// Would require code changes to the host notification method
        /// </summary>
        public const int E_DBSERVER_NOTIFICATION_INVALIDARGS = -1978727931;

        /// <summary>
        /// Responding to an opendataset request and the dataset given by the request
        /// does not exist
        /// </summary>
        public const int E_DBSERVER_QUERY_UNKNOWN_DATASET = -1978727915;


        //
        // Network session/protocol error codes
        //
        // Encountered through the propogation of host-to-peer messages,
        // Typically during connection
        //
        public const int E_NETSESSION_PROTOCOL_NOT_USABLE = -1073430528;
        /// <summary>
        /// As unsigned values, the network session codes sit above 0xC0000000
        /// (E_NETSESSION_PROTOCOL_NOT_USABLE, -1073430528, is 0xC004C000). So they are negative,
        /// and FAILED returns true for them just as for the 0x8... codes above.
        /// </summary>
        public const int E_NETSESSION_HOST_NOT_FOUND = -1073430527;
        public const int E_NETSESSION_ACCESS_DENIED = -1073430525;
        public const int E_NETSESSION_PEER_DISCONNECT = -1073430523;
        public const int E_NETSESSION_TRANSPORT_TIMEOUT = -1073430522;
        public const int E_NETSESSION_REQUIRES_OLD_PASSWORD = -1073430519;
        public const int E_NETSESSION_REQUIRES_USERNAME_PASSWORD = -1073430518;
        public const int E_NETSESSION_KNOWN_GATEWAY_ONLY = -1073430504;
        public const int E_NETSESSION_CONNECT_ACCESS_DENIED = -1073430500;
        public const int E_NETSESSION_SERVERSIDE_ABORT_SESSION = -1073430499;
        public const int E_NETSESSION_USER_PERMISSION_DENIED = -1073430496;
        public const int E_NETSESSION_ADH_SSL = -1073430483;
        public const int E_NETSESSION_WRONG_NAME_SSL = -1073430482;
        public const int E_NETSESSION_UNTRUSTED_ROOT_SSL = -1073430481;
        public const int E_NETSESSION_UNKNOWN_ERROR_SSL = -1073430480;
        public const int E_NETSESSION_RESTRICTED_ADMINISTRATOR = -1073430462;
        public const int E_NETSESSION_SERVER_SLEEPING = -1073430452;

        /// <summary>
        /// Occurs when the selected port is not corrent or the address/port:
        /// 'localhost:5396' does not route to a back-end host
        /// </summary>
        public const int E_NETSESSION_CONNECTION_REFUSED = -1073430451;

        /// <summary>
        /// Occurs when listener port is in-use
        /// 
        /// Proxy Config "bind addr" is the culprit, server misconfiguration
        /// </summary>
        public const int E_NETSESSION_WSAEADDRINUSE = -1073430450;
        /// <summary>
        /// This group is listed by meaning rather than by value. E_NETSESSION_SERVER_INUSE,
        /// WIRE_PROTOCOL_VIOLATION and INCOMPATIBLE_VERSION belong numerically among the entries
        /// above, so check the whole group for a repeated value before adding one.
        /// </summary>
        public const int E_NETSESSION_TOO_MANY_NEGOTIATORS = -1073430443;
        public const int E_NETSESSION_OUT_OF_ADDRSPACE = -1073430442;
        public const int E_NETSESSION_SERVER_INUSE = -1073430510;
        public const int E_NETSESSION_CANNOT_RESOLVE_SPECIFIER = -1073430448;
        public const int E_NETSESSION_WIRE_PROTOCOL_VIOLATION = -1073430502;
        public const int E_NETSESSION_FILE_ERROR = -1073430485;
        public const int E_NETSESSION_INCOMPATIBLE_VERSION = -1073430526;
        public const int E_NETSESSION_BAD_PASSWORD_THROTTLE = -1073430427;
        public const int E_NETSESSION_REQUIRES_TOKENAUTH = -1073430426;

        /// <summary>
        /// Returned when trying to connect to a WA-version host with CWS-Peer, or vice-versa
        /// </summary>
        public const int E_NETSESSION_AUTH_METHOD_NOT_SUPPORTED = -1073430434;

        /// <summary>
        /// Received from trying to explicitly connect to some String-method (WA port-pair 5396/5397 Peer)
        /// backend host using the CWS peer API
        /// </summary>
        public const int E_NETSESSION_NOT_INTEROPERABLE = -1073430492;
        /// <summary>
        /// These two values are consecutive, and their resource keys are "0xc004c047" and
        /// "0xc004c048". Message text is found only by value, never by constant name.
        /// </summary>
        public const int E_NETSESSION_ADDRESS_IS_RESTRICTED = -1073430457;
        public const int E_NETSESSION_OUTBOUND_RESTRICTION = -1073430456;

        /// <summary>
        /// This is returned when turning on WTS security on the host end
        /// </summary>
        public const int E_NETSESSION_INCOMPATIBLE_SCREEN_KMSC = -1073430424;

        /// <summary>
        /// Mirrors the FAILED() and SUCCEEDED() macros
        /// </summary>
        /// <param name="hr">HRESULT-type value</param>
        /// <returns>TRUE for Success return, FALSE for error-type output</returns>
        public static bool SUCCEEDED(int hr)
        {
            // 0x80000000 is a uint literal, so both operands widen to long, and a negative hr
            // keeps bit 31 through sign extension. Every negative value therefore fails: E_FAIL,
            // -2147467259 (0x80004005), is a failure, while zero and every positive value, S_FALSE
            // included, succeed.
            if ((hr & 0x80000000) == 0)
            {
                // S_FALSE also returns true here. Callers that must tell it apart from S_OK have
                // to compare against S_OK directly.
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Mirrors the FAILED() and SUCCEED() macros,
        /// where the only argument is error code
        /// </summary>
        /// <param name="hr">HRESULT-type value</param>
        /// <returns>TRUE for Failure return, FALSE for success-type output</returns>
        public static bool FAILED(int hr)
        {
            // This depends only on the sign bit; the facility and code bits play no part.
            return !SUCCEEDED(hr);
        }

        /// <summary>
        /// Looks up the human-readable message for an HRESULT code in the
        /// PrxMessages resources, keyed by the code in the form "0x%08x"
        /// </summary>
        /// <param name="hr">HRESULT code, should be up to 32-bits wide, and negative</param>
        /// <returns>String retrieved from the resources, or "Unknown error" on exception</returns>
        public static string GetProxyErrorString(int hr)
        {
            // The catch turns exceptions from the resource lookup, such as a missing resource set,
            // into fixed text. A key that is simply absent does not throw.
            try
            {
                // The key is lowercase with eight hex digits, and negatives print in
                // two's-complement form: S_OK gives "0x00000000", and E_FAIL (-2147467259) gives
                // "0x80004005". Resource names must match that exact spelling, because the lookup
                // is case-sensitive by default.
                string resultCode = string.Format("0x{0:x8}", hr);

                // ResourceManager.GetString returns null, not "Unknown error", when no entry
                // matches the key, so callers that format the result need to allow for null. The
                // lookup uses the current UI culture and falls back to the neutral resources.
                return Proxy.Mono.Utility.PrxCom.PrxMessages.ResourceManager.GetString(resultCode);
            }
            catch (Exception)
            {
                // act as a very final catch-all and return something that is human-readible

                // possible reasons include ArgumentNullException, etc.
                return "Unknown error";
            }
        }
    }
}
