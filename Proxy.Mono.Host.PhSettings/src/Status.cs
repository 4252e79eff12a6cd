/*
 * Keeps one process-wide Status, created on first access to Instance, whose fields hold the host's
 * run state and details of the current connection. All setters share Set and its single lock. Init
 * only hands the directory to StatusDataset, and SessionID is read from the platform each time
 * rather than stored.
 */
using System;

using Proxy.Mono.Common.Host;
using Proxy.Mono.Transport.MsgServer;
using PlatformInfo = Proxy.Mono.Utility.PrxPlatformInfo;

namespace Proxy.Mono.Host.PhSettings
{
    /// <summary>
    /// The host's live state, served to gateways and consoles by the "hoststatus" dataset. Each
    /// setter that changes a value raises StatusChanged with the StatusID of that value, after the
    /// lock is released.
    /// </summary>
    public class Status
    {
        public delegate void OnChanged(int ID);
        public event OnChanged StatusChanged;

        private static Status instance;

        /// <summary>
        /// Created lazily on first read; the private constructor leaves this the only way to get a
        /// Status.
        /// </summary>
        public static Status Instance
        {
            get
            {
                if (instance == null)
                    instance = new Status();
                return instance;
            }
        }

        /// <summary>
        /// Taken only inside Set, around the compare and store; the getters read the fields without
        /// it.
        /// </summary>
        private object m_lock = new object();

        /// <summary>
        /// Strings start as empty, not null, and State and Transience start at the values shown;
        /// the other fields start at their type's default.
        /// </summary>
        private HostState m_State = HostState.stateRunningNotConnected;
        private IconState m_IconState;
        private HostTransience m_Transience = HostTransience.hostNormal;
        private string m_TransientRecordingID = "";
        private string m_ConnectName = "";
        private string m_ConnectProtocol = "";
        private string m_ConnectAddress = "";
        private string m_DisplayName = "";
        private string m_AuthenticatedName = "";
        private string m_AuthPackageName = "";
        private bool m_IsGatewayBasedConnection;
        private string m_ClientWorkstationID = "";
        private Guid m_ClientProcessID;
        private string m_ApplicationID = "";
        private StatusReportingModuleState m_StatusReportingState;

        private Status()
        {
        }

        public void Init(DbDirectory directory)
        {
            StatusDataset.Init(directory);
        }

        /// <summary>
        /// Gives this transient host a new recording ID, in braces.
        /// </summary>
        public void InitTransientHostRecordingGUID()
        {
            // Guid.ToString() gives the 36-character hyphenated form, so the ID is 38 characters
            // with braces; a fresh GUID is a new value, so StatusChanged is raised.
            TransientRecordingID = "{" + Guid.NewGuid().ToString() + "}";
        }

        /// <summary>
        /// Each property pairs its field with its own StatusID, and subscribers receive that ID
        /// cast to int.
        /// </summary>
        public HostState State { get { return m_State; } set { Set(ref m_State, value, StatusID.DID_CMN_IHT_RUNSTATE); } }
        public IconState IconState { get { return m_IconState; } set { Set(ref m_IconState, value, StatusID.DID_CMN_IHT_TRAYICONSTATE); } }
        public HostTransience Transience { get { return m_Transience; } set { Set(ref m_Transience, value, StatusID.DID_CMN_IHT5_TRANSIENCE); } }
        public string TransientRecordingID { get { return m_TransientRecordingID; } set { Set(ref m_TransientRecordingID, value, StatusID.DID_CMN_IHT5_TRANSIENTHOSTRECORDINGID); } }
        public string ConnectName { get { return m_ConnectName; } set { Set(ref m_ConnectName, value, StatusID.DID_CMN_IHT_CONNECTNAME); } }
        public string ConnectProtocol { get { return m_ConnectProtocol; } set { Set(ref m_ConnectProtocol, value, StatusID.DID_CMN_IHT_CONNECTPROTOCOL); } }
        public string ConnectAddress { get { return m_ConnectAddress; } set { Set(ref m_ConnectAddress, value, StatusID.DID_CMN_IHT_CONNECTADDRESS); } }
        public string DisplayName { get { return m_DisplayName; } set { Set(ref m_DisplayName, value, StatusID.DID_CMN_IHT7_DISPLAYNAME); } }
        public string AuthenticatedName { get { return m_AuthenticatedName; } set { Set(ref m_AuthenticatedName, value, StatusID.DID_CMN_IHT7_AUTHENTICATED); } }
        public string AuthPackageName { get { return m_AuthPackageName; } set { Set(ref m_AuthPackageName, value, StatusID.DID_CMN_IHT7_AUTHPACKAGENAME); } }
        public bool IsGatewayBasedConnection { get { return m_IsGatewayBasedConnection; } set { Set(ref m_IsGatewayBasedConnection, value, StatusID.DID_CMN_IHT8_ISGATEWAYBASED); } }
        public string ClientWorkstationID { get { return m_ClientWorkstationID; } set { Set(ref m_ClientWorkstationID, value, StatusID.DID_CMN_IHT8_CLIENTWORKSTATIONID); } }
        public Guid ClientProcessID { get { return m_ClientProcessID; } set { Set(ref m_ClientProcessID, value, StatusID.DID_CMN_IHT8_CLIENTPROCESSID); } }
        public string ApplicationID { get { return m_ApplicationID; } set { Set(ref m_ApplicationID, value, StatusID.DID_CMN_IHT8_APPLICATIONID); } }
        public StatusReportingModuleState StatusReportingState { get { return m_StatusReportingState; } set { Set(ref m_StatusReportingState, value, StatusID.DID_CMN_IHT9_STATUSREPORTINGSTATE); } }

        /// <summary>
        /// The session of this host's process, as the platform reports it.
        /// </summary>
        public int SessionID { get { return PlatformInfo.Global.Handler.SessionId; } }

        /// <summary>
        /// Value types are boxed for the comparison, and T decides what Equals compares; for
        /// strings that is an ordinal text comparison.
        /// </summary>
        private void Set<T>(ref T field, T value, StatusID ID)
        {
            lock (m_lock)
            {
                // Static object.Equals: equal values, or both null, return early with no event.
                // For example, setting ConnectName from "" to "" raises nothing, while "" to
                // "host1" stores it and raises DID_CMN_IHT_CONNECTNAME.
                if (Equals(field, value))
                    return;
                field = value;
            }

            // Handlers run on the setting thread, and a handler may call other setters, each going
            // through Set on its own; with no subscribers nothing is raised.
            if (StatusChanged != null)
                StatusChanged((int)ID);
        }
    }
}
