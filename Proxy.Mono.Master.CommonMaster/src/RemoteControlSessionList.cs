using System;
using System.Collections.Generic;
//
// PORT DEPENDICIES
//
using Proxy.Mono.Utility;

namespace Proxy.Mono.Master.CommonMaster
{
    // class RemoteControlSessionList    (port derived from the Delphi TSessionList class)
    //
    //      dictionary of RCSessionInfo items.
    //      supports balanced MRU lists
    //
    public class RemoteControlSessionList
    {
        // Notifications to those who are APPLICATION DATA BOUND to this UI..
        public delegate void ItemsAddedHandler(object sender, List<RemoteControlSessionInfo> ItemsAdded);
        /// <summary>
        /// Both events always carry a list, even for a single item; a refresh can send an empty
        /// list.
        /// </summary>
        public delegate void ItemsRemovedHandler(object sender, List<RemoteControlSessionInfo> ItemsRemoved);

        public event ItemsAddedHandler ItemsAdded;
        public event ItemsRemovedHandler ItemsRemoved;

        /// <summary>
        /// Keyed by SessionKey; every read and write under a lock uses this same dictionary as the
        /// lock object.
        /// </summary>
        private Dictionary<string, RemoteControlSessionInfo> sessionList;
        private string configurationKey;

        // custom comparer used for the key list enum.
        private class RemoteControlSessionSortByLastConnectComparer : IComparer<string>
        {
            /// <summary>
            /// Holds the live dictionary; a key missing from it makes Compare throw
            /// KeyNotFoundException.
            /// </summary>
            private Dictionary<string, RemoteControlSessionInfo> sourceDictionary;

            public RemoteControlSessionSortByLastConnectComparer(Dictionary<string, RemoteControlSessionInfo> SourceDictionary)
            {
                sourceDictionary = SourceDictionary;
            }

            public int Compare(string x, string y)
            {
                // y is compared against x to sort newest first; equal times keep an unspecified
                // order because List.Sort is not stable.
                return sourceDictionary[y].LastConnectTime.CompareTo(sourceDictionary[x].LastConnectTime);
            }
        }

        // RemoteControlSessionList constructor
        //      ConfigurationKey - this is used when wanting to store/persist the list items in config
        //      MaximumItems - this is a dimension used by the caller and not the object
        public RemoteControlSessionList(string ConfigurationKey = null, int MaximumItems = 0)
        {
            // Must exist before RefreshListFromConfig, which looks up keys in it.
            sessionList = new Dictionary<string, RemoteControlSessionInfo>();
            // A null key makes this an in-memory list: refresh and save both return at once and
            // nothing is hooked for saving.
            configurationKey = ConfigurationKey;
            //
            RefreshListFromConfig();
        }

        // CreateOrFind
        //      This is really all about finding, but if it doesn't find, then it creates
        public RemoteControlSessionInfo CreateOrFind(string Protocol, string GatewayAddress, int Port, RemoteControlSessionInfo.ItemTypeEnum ItemType, string ItemKey, string Username, string Password, string Hostname, string Token)
        {
            lock (sessionList)
            {
                // Picks up changes another instance wrote to the shared config before deciding to
                // create, so duplicates are not made.
                RefreshListFromConfig();
                //
                string sessionKey = this.GenerateKey(Protocol, GatewayAddress, Port, ItemKey, Username);
                RemoteControlSessionInfo result = Find(sessionKey);
                if (result == null)
                {
                    // did not find so create and persist...
                    result = new RemoteControlSessionInfo(Protocol, GatewayAddress, Port, ItemType, ItemKey, Username, Password, Hostname, Token);
                    // The key is built from protocol, gateway, port, item key and username.
                    // Example: "WSS-gw-443-h1-bob". Password, token and host name are not part of
                    // it.
                    result.SessionKey = sessionKey;
                    if (configurationKey != null)
                        result.PropertyChange += RemoteControlSessionInfoPropertyChange;
                    // The new entry is saved to config right away, so a later refresh keeps it.
                    sessionList[sessionKey] = result;
                    UpdateConfig();
                    //
                    NotifyItemsAdded(result);
                }
                else {
                    // non-null...  (a new token on the new RemoteControlSessionInfo instance must then be updated in the existing instance...!!!)
                    if (Token != "") result.Token = Token;
                }
                return result;
            }
        }

        /// <summary>
        /// Url.Query is "" when there is no query, so that case fails at the missing-gateway check.
        /// </summary>
        public RemoteControlSessionInfo CreateOrFind(Uri Url)
        {
            string queryString = Url.Query;
            // Uri.Query keeps its leading '?', which must go or the first key would be read as
            // "?gatewayspecifier".
            if (queryString.Length > 0 && queryString[0] == '?') queryString = queryString.Substring(1);
            Dictionary<string, string> QS = Utils.ConvertQueryToDictionary(queryString);
            //
            string Gateway = Utils.ExtractFromDictionary(QS, "gatewayspecifier", "");
            string GatewayProtocolAndOrPort = Utils.ExtractFromDictionary(QS, "gatewayprotocol", "");
            string Key=  Utils.ExtractFromDictionary(QS, "hostkey", "");
            string Name=  Utils.ExtractFromDictionary(QS, "hostname", "");
            string WindowsSession = Utils.ExtractFromDictionary(QS, "w", "");
            string SessionKey = Utils.ExtractFromDictionary(QS, "sessionkey", "");
            string Username = Utils.ExtractFromDictionary(QS, "username", "");
            string Password =  Utils.ExtractFromDictionary(QS, "password", "");
            string ViewOnly =  Utils.ExtractFromDictionary(QS, "viewonly", "");
            string Title =  Utils.ExtractFromDictionary(QS, "sessionname", "");
            string Token =  Utils.ExtractFromDictionary(QS, "t", "");
            //
            // if valid, the w parameter overrrides the hostkey (if it's provided)
            if (WindowsSession != "") Key =  "w=" + WindowsSession;

            if (Gateway =="") throw new WebConsoleURLException(strings.Message_InvalidURL_MissingGatewayAddress);
            // A link needs either a host (hostkey or w) or a recording (sessionkey); when both are
            // given, the host wins.
            if (SessionKey=="" && Key=="") throw new WebConsoleURLException(strings.Message_InvalidURL_MissingHostOrSession);
            if (GatewayProtocolAndOrPort == "") throw new WebConsoleURLException(strings.Message_InvalidURL_MissingGatewayProtocol);

            // At this point its sure we have a Gateway.
            string[] SchemeAndPort = GatewayProtocolAndOrPort.Split(new char[] {'|'});
            string Scheme = SchemeAndPort[0];

            int Port = 0;
            // Upper-cased so that "ssl" and "Tcp" match; TCP forms map to WS and SSL to WSS.
            Scheme = Scheme.Trim().ToUpper();
            if (Scheme=="WS" || Scheme=="TCP" || Scheme=="TCP/IP")
            {
                Scheme = "WS";
            } else if (Scheme=="WSS" || Scheme=="SSL") {
                Scheme = "WSS";
            } else if (Scheme == "UDP") {
                throw new WebConsoleURLException(strings.Message_InvalidURL_UDPProtocolNOTSupported);
            } else  {
                throw new WebConsoleURLException(string.Format(strings.Message_InvalidURL_UnsupportedProtocol_Formatted, Scheme));
            }
            if (SchemeAndPort.Length > 1) {
                try
                {
                    // Int32.Parse can also throw OverflowException, which this catch does not
                    // wrap; an empty part after '|' gives FormatException.
                    Port = Int32.Parse(SchemeAndPort[1]);
                } catch (FormatException) {
                    // The port is invalid...
                    throw new WebConsoleURLException(strings.Message_InvalidURL_InvalidPort);
                }
            }  else {
                // We don't have a port.
                if (Scheme == "WS") {
                    // Default port for plain WS when the protocol field has no "|port" part.
                    Port = 2303;
                } else if (Scheme == "WSS") {
                    Port = 443;
                };
            };
            // Check if we've got a correct Gateway (without the Port)
            string[] GatewayAndPort = Gateway.Split(new char[]{':'});
            //
            if (GatewayAndPort.Length > 1) Gateway = GatewayAndPort[0];
            //
            RemoteControlSessionInfo rcsi = CreateOrFind(Scheme, Gateway, Port, Key != "" ? RemoteControlSessionInfo.ItemTypeEnum.Host : RemoteControlSessionInfo.ItemTypeEnum.Recording, Key != "" ? Key : SessionKey, Username, Password, Key != "" ? Name : Title, Token);
            // should we open in view only mode?
            if (ViewOnly != "") rcsi.ViewOnly = true;
            //
            return rcsi;
        }

        /// <summary>
        /// Adding an item already present does nothing, including no event and no save.
        /// </summary>
        public void AddExisting(RemoteControlSessionInfo Session)
        {
            lock (sessionList)
            {
                RefreshListFromConfig();

                if (!(sessionList.ContainsKey(Session.SessionKey)))
                {
                    // Session.SessionKey must be set; a null key makes Add throw.
                    sessionList.Add(Session.SessionKey, Session);
                    //
                    NotifyItemsAdded(Session);
                    //
                    if (configurationKey != null)
                        Session.PropertyChange += RemoteControlSessionInfoPropertyChange;
                    // Saves config right after adding, as CreateOrFind does.
                    UpdateConfig();
                }
            }
        }

        /// <summary>
        /// Not locked; callers running alongside a locked writer can see the dictionary mid-change.
        /// </summary>
        public RemoteControlSessionInfo Find(string SessionKey)
        {
            if (sessionList.ContainsKey(SessionKey))
                return sessionList[SessionKey];
            else
                return null;
        }

        /// <summary>
        /// Reconciles with config: entries missing from config are dropped from the list, events
        /// and hooks, and new config entries are added.
        /// </summary>
        private void RefreshListFromConfig()
        {
            if (configurationKey == null) return;
            // make a list of items to be removed because they are in the list but not in the config (foreign update)
            List<RemoteControlSessionInfo> sessionsToBeRemoved = new List<RemoteControlSessionInfo>();
            if (sessionList != null)
            {
                foreach (RemoteControlSessionInfo _rcsi in sessionList.Values)
                {
                    sessionsToBeRemoved.Add(_rcsi);
                }
            }

            // make a list of items to be physically added to our session list.
            List<RemoteControlSessionInfo> sessionsToBeAdded = new List<RemoteControlSessionInfo>();

            // fetch the list from configuration
            List<Dictionary<string, string>> recentList;
            Proxy.Mono.Utility.PrxConfig.Global.Handler.GetValue(this.configurationKey, out recentList);
            // If there is no stored list, nothing is removed or announced, so the in-memory items
            // stay as they are.
            if (recentList != null)
            {
                foreach (Dictionary<string, string> rec in recentList)
                {
                    // if its already there-- just remove it from the removal pool and move on
                    if (sessionList.ContainsKey(rec["key"]))
                    {
                        sessionsToBeRemoved.Remove(sessionList[rec["key"]]);
                    }
                    else {
                        try
                        {
                            // Stored passwords and tokens are never read back; a reloaded session
                            // only has them if a later call supplies them.
                            RemoteControlSessionInfo rcsi = new RemoteControlSessionInfo(rec["gatewayProtocol"], rec["gatewayAddress"], Int32.Parse(rec["gatewayPort"]), (rec["itemType"] == "host" ? RemoteControlSessionInfo.ItemTypeEnum.Host : RemoteControlSessionInfo.ItemTypeEnum.Recording), rec["itemKey"], rec["username"], "", rec["hostname"], "");
                            if (rec.ContainsKey("hadToken")) rcsi.HadToken = (string.Compare(rec["hadToken"], "true", StringComparison.OrdinalIgnoreCase) == 0);
                            if (rec.ContainsKey("supportedAuthMethods")) {
                                rcsi.SupportedAuthMethods = rec["supportedAuthMethods"];
                                // Only read when supportedAuthMethods exists, because UpdateConfig
                                // always writes both keys together.
                                rcsi.PimSignonInfoAsString = rec["pimSignonInfo"];
                            }
                            // hm... this isn't normally picked up on a the constructor, so lets snag it here....
                            rcsi.SessionKey = rec["key"];
                            // get the last connect time if present
                            if (rec.ContainsKey("lastConnectTime"))
                            {
                                string _saveAsText = rec["lastConnectTime"];
                                // Reads the "r" (RFC1123, UTC) form written by UpdateConfig; the
                                // parsed value is in local time.
                                rcsi.LastConnectTime = DateTime.Parse(_saveAsText);
                            }

                            // hook up the property change handler if we have a configuration key
                            if (configurationKey != null)
                                rcsi.PropertyChange += RemoteControlSessionInfoPropertyChange;

                            // add the session...
                            sessionList[rcsi.SessionKey] = rcsi;
                            //
                            sessionsToBeAdded.Add(rcsi);
                        }
                        catch (Exception ex)
                        {
                            // A bad record is skipped with a warning; the rest of the list still
                            // loads.
                            Debug.Log.WriteWarning(0x200000, "Error while parsing session list from configuration: {0}", ex.Message);
                        }
                    }
                }

                // unhook all those sessions that need to be removed
                foreach (RemoteControlSessionInfo _rcsi in sessionsToBeRemoved)
                {
                    // Unhooked and taken out of sessionList, so Find no longer returns them
                    // after the refresh.
                    _rcsi.PropertyChange -= RemoteControlSessionInfoPropertyChange;
                    sessionList.Remove(_rcsi.SessionKey);
                }
                // Both events fire even when the lists are empty.
                this.NotifyItemsRemoved(sessionsToBeRemoved);

                // add all those sessions that need to be added
                this.NotifyItemsAdded(sessionsToBeAdded);
            }
        }

        public RemoteControlSessionInfo this[string SessionKey]
        {
            get { return Find(SessionKey); }
        }

        public void Remove(string SessionKey)
        {
            lock (sessionList)
            {
                RemoteControlSessionInfo rcSessionInfo = this.Find(SessionKey);
                if (rcSessionInfo != null)
                {
                    sessionList.Remove(SessionKey);
                    if (configurationKey != null)
                        rcSessionInfo.PropertyChange -= RemoteControlSessionInfoPropertyChange;
                    NotifyItemsRemoved(rcSessionInfo);
                }
                // Saves even when the key was not found.
                UpdateConfig();
            }
        }

        public IEnumerable<string> Keys {
            get
            {
                List<string> k = new List<string>(sessionList.Keys);
                // The result is a copy, sorted by LastConnectTime, newest first; changing it does
                // not touch the list.
                k.Sort(new RemoteControlSessionSortByLastConnectComparer(sessionList));
                return k;
            }
        }

        public void Save()
        {
            // wrapper
            this.UpdateConfig();
        }

        private void UpdateConfig()
        {
            if (configurationKey == null) return;
            List<Dictionary<string, string>> recentList = new List<Dictionary<string, string>>();
            foreach (RemoteControlSessionInfo rcsi in sessionList.Values)
            {
                Dictionary<string, string> rec = new Dictionary<string, string>();
                rec["gatewayProtocol"] = rcsi.GatewayProtocol;
                rec["gatewayAddress"] = rcsi.GatewayAddress;
                rec["gatewayPort"] = string.Format("{0}", rcsi.GatewayPort);
                rec["itemType"] = rcsi.ItemType == RemoteControlSessionInfo.ItemTypeEnum.Host ? "host" : "recording";
                rec["itemKey"] = rcsi.ItemKey;
                rec["username"] = rcsi.Username;
                rec["hostname"] = rcsi.Hostname;
                rec["key"] = rcsi.SessionKey;
                // Written as UTC in "r" format so it parses the same way in any culture or time
                // zone.
                rec["lastConnectTime"] = rcsi.LastConnectTime.ToUniversalTime().ToString("r");
                rec["supportedAuthMethods"] = rcsi.SupportedAuthMethods;
                rec["pimSignonInfo"] = rcsi.PimSignonInfoAsString;
                rec["hadToken"] = rcsi.HadToken ? "true" : "false";
                //
                recentList.Add(rec);
            }

            Proxy.Mono.Utility.PrxConfig.Global.Handler.SetValue(this.configurationKey, recentList);
        }

        private string GenerateKey(string GatewayProtocol, string GatewayAddress, int GatewayPort, string ItemKey, string Username)
        {
            // Parts joined with '-', which can also occur inside them, so two different inputs can
            // in principle give the same key.
            return String.Format("{0}-{1}-{2}-{3}-{4}", GatewayProtocol, GatewayAddress, GatewayPort, ItemKey, Username);
        }

        private int MaxRecentItems {
            get
            {
                return GeneralSettings.Instance.MaximumListSize;
            }
        }

        private void RemoteControlSessionInfoPropertyChange(RemoteControlSessionInfo sender)
        {
            // Any property change rewrites the whole list, not just the sender's record.
            this.UpdateConfig();
        }

        private void NotifyItemsAdded(RemoteControlSessionInfo Item)
        {
            this.NotifyItemsAdded(new List<RemoteControlSessionInfo>() { Item });
        }

        private void NotifyItemsRemoved(RemoteControlSessionInfo Item)
        {
            this.NotifyItemsRemoved(new List<RemoteControlSessionInfo>() { Item });
        }

        private void NotifyItemsAdded(List<RemoteControlSessionInfo> Items)
        {
            if (ItemsAdded != null)
                this.ItemsAdded(this, Items);
        }

        private void NotifyItemsRemoved(List<RemoteControlSessionInfo> Items)
        {
            if (ItemsRemoved != null)
                this.ItemsRemoved(this, Items);
        }

        // RawSessionList()
        protected Dictionary<string, RemoteControlSessionInfo> RawSessionList
        {
            get { return sessionList; }
        }
    }
}
