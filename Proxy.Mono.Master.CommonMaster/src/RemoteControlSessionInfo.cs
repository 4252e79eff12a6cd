using System;
using System.Collections.Generic;
using System.Text;
//
// DEPENDICIES
//
using Proxy.Mono.Utility;

namespace Proxy.Mono.Master.CommonMaster
{

    //
    // RemoteControlSessionInfo
    //
    public class RemoteControlSessionInfo
    {
        //
        // EVENTS
        //
        public event RemoteControlSessionStatusChangeHandler StatusChange;
        /// <summary>
        /// Raised only when LastConnectTime is set; the session list uses it to rewrite the stored
        /// recent list.
        /// </summary>
        public event RemoteControlSessionPropertyChangeHandler PropertyChange;

        //
        // MEMBERS
        //
        private string gatewayProtocol;
        private string gatewayAddress;
        private int gatewayPort;
        private string itemKey;
        private ItemTypeEnum itemType;
        private string username;
        private string password;
        private string token;
        private bool hadToken;
        private string hostName;
        private DateTime lastConnectTime;
        private bool viewOnly;

        private string supportedAuthMethods;
        private Dictionary<string, string> pimSignonInfo;

        // user-interface related members...
        private IRemoteControlScreenContainer rcScreen;

        //
        // CONSTRUCTORS
        //
        public RemoteControlSessionInfo(string Protocol, string GatewayAddress, int Port, ItemTypeEnum ItemType, string ItemKey, string Username, string Password, string Hostname, string Token)
        {
            // The screen container starts absent; it is present only while a session's UI exists.
            rcScreen = null;
            viewOnly = false;

            currentSessionStatus = RemoteControlSessionStatus.Idle;
            hadToken = false;
            // Empty rather than null so RequiresTokenauth and SupportedAuthMethods never see a
            // null value.
            supportedAuthMethods = "";

            // Also sets hadToken from the token, so a session built with a non-empty token starts
            // with HadToken true.
            SetConnectionParameters(Protocol, GatewayAddress, Port, ItemType, ItemKey, Username, Password, Hostname, Token);
        }

        // SessionKey
        //      key of this object in a context where the collection is a dictionary
        public string SessionKey { get; set; }

        // Username
        //      This is the cleartext username (not a horrible base64 encoded string)
        public string Username
        {
            get
            {
                return username;
            }
            set
            {
                username = value;
            }
        }

        // Password
        //      This is the cleartext password (not a horrible base64 encoded string)
        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                password = value;
            }
        }

        // Token
        //      This is the cleartext token string (not a horrible base64 encoded string)
        public string Token
        {
            get
            {
                return token;
            }
            set
            {
                // Setting an empty or null token also clears hadToken; the list only assigns a
                // non-empty token, so a stored true survives.
                token = value;
                hadToken = !(string.IsNullOrEmpty(token));
            }
        }

        // HadToken
        //      this is a persistant flag to indicate whether or not the session was once established with token credentials
        public bool HadToken
        {
            get
            {
                return hadToken;
            }
            set
            {
                hadToken = value;
            }
        }

        // GatewayAddress
        //      This is a hostname or IP address
        public string GatewayAddress
        {
            get { return gatewayAddress; }
        }

        // GatewayProtocol
        //      Left open-ended so we can support as many protocol options as we desire without changing this API...
        public string GatewayProtocol
        {
            get { return gatewayProtocol; }
        }

        // ItemKey
        //      for items of type host, this is the key (or ID) to the host
        //      for items of type recording, this is the session key
        public string ItemKey
        {
            get { return itemKey; }
        }

        // RCScreen
        //      this is non-null when we are currently hosting a remote control session and the UI is present or hidden...
        public IRemoteControlScreenContainer RCScreen
        {
            get
            {
                return rcScreen;
            }
        }

        // Hostname
        //      the name of the host we are connecting to
        public string Hostname
        {
            get
            {
                return hostName;
            }
        }

        // GatewayPort
        public int GatewayPort
        {
            get { return gatewayPort; }
        }

        // ItemType
        //      indicates whether the ItemKey refers to a Host or a Recording
        public ItemTypeEnum ItemType
        {
            get { return itemType; }
        }

        // GatewayDisplayString
        //      friendly string showing the gateway address
        public string GatewayDisplayString
        {
            get
            {
                // Only the address goes into the text; the port and protocol arguments are passed
                // but not used by the format.
                string format = string.Format("{0}", GatewayAddress, GatewayPort, GatewayProtocol);
                //
                return format;
            }
        }

        // LastConnectTime
        public DateTime LastConnectTime
        {
            get { return lastConnectTime; }
            set
            {
                lastConnectTime = value;
                // Triggers a full config rewrite in any list that hooked PropertyChange, so each
                // connect persists the new time.
                NotifyPropertyChange();
            }
        }

        // viewOnly - not persisted!
        public bool ViewOnly
        {
            get { return viewOnly; }
            set
            {
                // Not saved to config; the manager resets it to false whenever the session goes
                // Idle.
                viewOnly = value;
            }
        }

        // RCSession - lower level session container info instance...
        public RemoteControlSessionController RCSession { get; internal set; }

        // currentSessionStatus
        private RemoteControlSessionStatus currentSessionStatus;

        public RemoteControlSessionStatus Status
        {
            get { return currentSessionStatus; }
            internal set
            {
                currentSessionStatus = value;
                // Every set raises StatusChange, even when the value is unchanged, so listeners
                // must tolerate repeats.
                NotifyStatusChange();
            }
        }

        // RequiresTokenauth
        public bool RequiresTokenauth
        {
            // Exact, case-sensitive match: a list such as "PASSWORD,ACCESSTOKEN" does not count as
            // requiring token auth.
            get { return !(string.IsNullOrEmpty(supportedAuthMethods)) && (supportedAuthMethods == "ACCESSTOKEN"); }
        }

        // SupportedAuthMethods
        public string SupportedAuthMethods
        {
            get
            {
                // Normalises null to "", so the stored config record never holds a null here.
                if (!(string.IsNullOrEmpty(supportedAuthMethods))) return supportedAuthMethods;
                return "";
            }
            set { supportedAuthMethods = value; }
        }

        // PimSignonInfo
        public Dictionary<string, string> PimSignonInfo {
            get { return pimSignonInfo; }
            set { pimSignonInfo = value; }
        }

        // PimSignonInfoAsString
        public string PimSignonInfoAsString {
            get
            {
                // Null and empty dictionaries both give "", which the setter turns back into null.
                if ((pimSignonInfo == null) || (pimSignonInfo.Count == 0)) return "";

                StringBuilder return_value = new StringBuilder();
                foreach (KeyValuePair<string,string> _streamer in pimSignonInfo) {
                    // Values are base64 encoded so that ',' and '%' inside them cannot break the
                    // separators. Example: key A, value "x" gives "A%eA==".
                    return_value.AppendFormat("{0}%{1},", _streamer.Key, Convert.ToBase64String(Encoding.UTF8.GetBytes(_streamer.Value)));
                }
                //
                return return_value.ToString().TrimEnd(new char[] { ',' });
            }
            set {
                // Cleared first, so a bad or partial string leaves no stale entries from an
                // earlier value.
                pimSignonInfo = null;
                // check for invalid / trivial conditions
                if (string.IsNullOrEmpty(value)) return;
                // we are going to break down/parse the string...
                foreach (string _info in value.Split(new char[] {','}))
                {
                    if (_info.Contains("%"))
                    {
                        string[] pair = _info.Split(new char[] { '%' });
                        // Entries with more than one '%' are skipped; base64 never contains '%',
                        // so a valid entry always splits into two parts.
                        if (pair.Length == 2)
                        {
                            if (pimSignonInfo == null) pimSignonInfo = new Dictionary<string, string>();
                            // Invalid base64 throws FormatException; a duplicate key makes Add
                            // throw. Either leaves a partly filled dictionary behind.
                            byte[] inbound_bytes = Convert.FromBase64String(pair[1].Trim());
                            pimSignonInfo.Add(pair[0].Trim(), Encoding.UTF8.GetString(inbound_bytes, 0, inbound_bytes.Length));
                        }
                    }
                }
                // now, if we got something valid,  make sure it has all the essential values and if it does NOT then destroy the dictionary!
                if (pimSignonInfo != null)
                {
                    // All three keys must be present or the whole set is dropped, so PimSignonInfo
                    // is either complete or null.
                    if (!(pimSignonInfo.ContainsKey("PIMSignonURL") && pimSignonInfo.ContainsKey("PIMSignonCompleteURL") && pimSignonInfo.ContainsKey("PIMSignonCookie")))
                    {
                        pimSignonInfo = null;
                    }
                }
            }
        }

        // SetConnectionParameters
        //      normal use case is simply to set the Username member using one of the constructors
        //      This method allows for custom re-setting of a small group of members. Used to support fields in the UI for username and password...
        public void SetConnectionParameters(string Protocol, string GatewayAddress, int Port, ItemTypeEnum ItemType, string ItemKey, string Username, string Password, string Hostname, string Token)
        {
            // Overwrites everything, including the token and hadToken; the key properties change
            // but SessionKey does not.
            gatewayProtocol = Protocol;
            gatewayAddress = GatewayAddress;
            gatewayPort = Port;
            itemKey = ItemKey;
            itemType = ItemType;
            username = Username;
            password = Password;
            token = Token;
            hostName = Hostname;
            hadToken = !(string.IsNullOrEmpty(token)) ;
        }


        //
        // utils...
        //

        // Formatted MRU Name:  Show in MRU list as ...
        public override string ToString()
        {
            // Text shown in the recent list; it does not include the password or token.
            return string.Format("{0} [{1}] @ {2}|{3}|{4} as {5}", itemKey, itemType.ToString(), gatewayAddress, gatewayProtocol, gatewayPort, Username);
        }
        private void NotifyStatusChange()
        {
            // Copying the handler into a local is not done, so an unsubscribe on another thread
            // could race with this call.
            if (StatusChange != null)
                StatusChange(this, currentSessionStatus);
        }

        private void NotifyPropertyChange()
        {
            if (PropertyChange != null)
                PropertyChange(this);
        }

        //
        // ENUMS
        //
        public enum ItemTypeEnum
        {
            Host,
            Recording
        }
        public enum RemoteControlSessionStatus
        {
            Idle,
            Active
        }

        /// <summary>
        /// Status handlers receive the new value, after the field has already been updated.
        /// </summary>
        public delegate void RemoteControlSessionStatusChangeHandler(RemoteControlSessionInfo sender, RemoteControlSessionStatus status);
        public delegate void RemoteControlSessionPropertyChangeHandler(RemoteControlSessionInfo sender);
    }
}
