/*
 * Tracks remote control sessions in two lists: an active list that is never persisted and a recent
 * list stored under the "RecentRemoteControlSessions" configuration key. Both CreateOrFind
 * overloads find or create an entry in the recent list, start a controller for it if none is
 * attached, add it to the active list, trim the recent list and save it. Status changes on recent
 * entries move them into or out of the active list. Add and remove events from both lists become
 * ActiveListChanged and RecentListChanged events, and a settings change trims the recent list
 * again.
 */
using System;
using System.Collections.Generic;
//
// DEPENDENCIES
//
using Proxy.Mono.Utility;

namespace Proxy.Mono.Master.CommonMaster
{
    public class RemoteControlSessionManager
    {
        public static RemoteControlSessionManager Instance;
        //
        public event EventHandler ActiveListChanged;
        public event EventHandler RecentListChanged;

        private RemoteControlSessionList activeSessions;
        private RemoteControlSessionList recentSessions;

        // RemoteControlSessionManager  (constructor/initializer)
        public RemoteControlSessionManager()
        {
            // create the container list for active (connecting, waiting on host, connected)
            activeSessions = new RemoteControlSessionList();
            // The active list has no configuration key, so it never reads or writes config and
            // never hooks PropertyChange on its entries.
            activeSessions.ItemsAdded += ActiveRemoteControlSessionListItemsAdded;
            activeSessions.ItemsRemoved += ActiveRemoteControlSessionListItemsRemoved;

            // create the master list for all...
            recentSessions = new RemoteControlSessionList("RecentRemoteControlSessions");
            // The recent list loads its entries from config inside its constructor, before these
            // handlers exist, so those entries raise no ItemsAdded here.
            recentSessions.ItemsAdded += RemoteControlSessionListItemsAdded;
            recentSessions.ItemsRemoved += RemoteControlSessionListItemsRemoved;

            // register for status change events
            foreach (var i in recentSessions.Keys)
            {
                // Subscribes StatusChange for the entries loaded at construction, which
                // RemoteControlSessionListItemsAdded never saw.
                recentSessions[i].StatusChange += RemoteControlSessionStatusChanged;
            }

            // hook the general settings changed event...
            GeneralSettings.Instance.SettingsChanged += GeneralSettingsChangedHandler;
        }

        // CreateOrFind(Uri)
        //      This method takes a Uri object and then passes all of that to the main rcsi creation method(s)..
        //      This is done so that the same thing happens irrelevant of the starting point
        public RemoteControlSessionInfo CreateOrFind(Uri Url)
        {
            // Parsing can throw WebConsoleURLException for a missing gateway, host or session, or
            // protocol, a bad port or an unsupported scheme; in that case no session is started.
            RemoteControlSessionInfo result = recentSessions.CreateOrFind(Url);
            //
            StartSession(result);
            // AddExisting ignores a key that is already present, so calling CreateOrFind again for
            // an open session adds no duplicate.
            activeSessions.AddExisting(result);

            // trim so long as we've exceeded our limit!
            TrimRecentItems();
            //
            recentSessions.Save();
            //
            return result;
        }

        // CreateOrFind
        public RemoteControlSessionInfo CreateOrFind(string Protocol, string GatewayAddress, int Port, RemoteControlSessionInfo.ItemTypeEnum ItemType, string ItemKey, string Hostname)
        {
            // Username, password and token are empty, so the key ends in "-", e.g.
            // "WS-gw-2303-abc-". An existing entry's token is left as it is, because it is only
            // replaced when a non-empty token is given.
            RemoteControlSessionInfo result = recentSessions.CreateOrFind(Protocol, GatewayAddress, Port, ItemType, ItemKey, "", "", Hostname, "");
            //
            StartSession(result);
            activeSessions.AddExisting(result);

            // trim so long as we've exceeded our limit!
            TrimRecentItems();
            //
            recentSessions.Save();
            //
            return result;
        }

        // StartSession
        //      - this is called by the CreateOrFind methods
        public void StartSession(RemoteControlSessionInfo SessionInfo)
        {
            // A controller is created only when none is attached;
            // OnRemoteControlSessionConnectionClosed clears RCSession, so a later call after a
            // close connects again.
            if (SessionInfo.RCSession == null)
            {
                RemoteControlSessionController rcSession = new RemoteControlSessionController(SessionInfo);
                // The handler and RCSession are set before Connect, so a ConnectionClosed raised
                // during Connect can still reach RCSession in the handler.
                rcSession.ConnectionClosed += OnRemoteControlSessionConnectionClosed;
                SessionInfo.RCSession = rcSession;
                rcSession.Connect();
                //
                SessionInfo.LastConnectTime = DateTime.Now;
                // The LastConnectTime setter raises PropertyChange, which makes the recent list
                // write its config. The new time also moves the entry to the front of the
                // newest-first Keys order.
                NotifyRecentListChanged();
            }
        }

        // index operation
        public RemoteControlSessionInfo this[string SessionKey]
        {
            // The fallback finds sessions that are still active after being trimmed or removed
            // from the recent list.
            get
            {
                // look in the recent sessions first, then in the active sessions
                RemoteControlSessionInfo rcsi = recentSessions.Find(SessionKey);
                //
                if (rcsi == null) {
                    rcsi = activeSessions.Find(SessionKey);
                }
                //
                return rcsi;
            }
        }

        public IEnumerable<string> GetActiveSessions()
        {
            // Keys returns a new list sorted by LastConnectTime, newest first.
            return activeSessions.Keys;
        }

        public IEnumerable<string> GetRecentRemoteControlSessions()
        {
            // Returns only Host-type keys from the recent list.
            return GetRecentSessionsOfType(RemoteControlSessionInfo.ItemTypeEnum.Host);
        }

        public IEnumerable<string> GetRecordingSessions()
        {
            return GetRecentSessionsOfType(RemoteControlSessionInfo.ItemTypeEnum.Recording);
        }

        public void RemoveRecentSession(string SessionKey) {
            recentSessions.Remove(SessionKey);
        }

        /// <summary>
        /// Keeps the recent list's newest-first order.
        /// </summary>
        private IEnumerable<string> GetRecentSessionsOfType(RemoteControlSessionInfo.ItemTypeEnum ItemType)
        {
            List<string> returnVal = new List<string>();
            foreach (string k in recentSessions.Keys)
            {
                if (recentSessions[k].ItemType == ItemType)
                    returnVal.Add(k);
            }
            return returnVal;
        }

        private int MaxRecentItems
        {
            get
            {
                return GeneralSettings.Instance.MaximumListSize;
            }
        }

        #region Session List Logic
        //
        // Session List Logic
        //
        private void RemoteControlSessionStatusChanged(RemoteControlSessionInfo sender, RemoteControlSessionInfo.RemoteControlSessionStatus e)
        {
            // Resetting ViewOnly matters because CreateOrFind(Uri) only ever sets it to true;
            // without this, a later open without "viewonly" would stay view-only.
            if (e == RemoteControlSessionInfo.RemoteControlSessionStatus.Idle)
            {
                activeSessions.Remove(sender.SessionKey);

                sender.ViewOnly = false;
            }
            else if (e == RemoteControlSessionInfo.RemoteControlSessionStatus.Active)
            {
                // AddExisting skips keys that are already present, so repeated Active
                // notifications are harmless.
                activeSessions.AddExisting(sender);
            }
        }

        /// <summary>
        /// Keys are newest first and each type is counted separately, so with a limit of 10 and 12
        /// hosts plus 3 recordings, the two oldest hosts go and every recording stays. A limit of 0
        /// removes everything.
        /// </summary>
        private void TrimRecentItems()
        {
            List<string> sessionsToBeRemoved = new List<string>();
            int pinnedHostList = 0;
            int pinnedRecordingList = 0;
            //
            int recentListItemCount = this.MaxRecentItems;
            //
            foreach (string k in recentSessions.Keys)
            {
                RemoteControlSessionInfo sessionInfo = recentSessions[k];
                if (sessionInfo.ItemType == RemoteControlSessionInfo.ItemTypeEnum.Host)
                {
                    pinnedHostList++;
                    if (pinnedHostList > recentListItemCount)
                        sessionsToBeRemoved.Add(sessionInfo.SessionKey);
                }
                else if (sessionInfo.ItemType == RemoteControlSessionInfo.ItemTypeEnum.Recording)
                {
                    pinnedRecordingList++;
                    if (pinnedRecordingList > recentListItemCount)
                        sessionsToBeRemoved.Add(sessionInfo.SessionKey);
                }
            }
            foreach (string k in sessionsToBeRemoved)
            {
                // Each Remove writes config and raises ItemsRemoved, which unhooks StatusChange
                // and raises RecentListChanged.
                recentSessions.Remove(k);
            }
        }

        private void RemoteControlSessionListItemsAdded(object sender, List<RemoteControlSessionInfo> ItemsAdded)
        {
            foreach (var item in ItemsAdded)
            {
                // RecentListChanged fires once per item, not once per batch; an empty batch raises
                // nothing.
                item.StatusChange += RemoteControlSessionStatusChanged;
                NotifyRecentListChanged();
            }
        }

        private void RemoteControlSessionListItemsRemoved(object sender, List<RemoteControlSessionInfo> ItemsRemoved)
        {
            foreach (var item in ItemsRemoved)
            {
                // Unhooking keeps a removed entry's later status changes from putting it back into
                // the active list.
                item.StatusChange -= RemoteControlSessionStatusChanged;
                NotifyRecentListChanged();
            }
        }

        private void OnRemoteControlSessionConnectionClosed(RemoteControlSessionInfo SessionInfo)
        {
            // Clearing RCSession lets the next StartSession build a fresh controller for this
            // entry.
            SessionInfo.RCSession.ConnectionClosed -= OnRemoteControlSessionConnectionClosed;
            SessionInfo.RCSession = null;
        }
        #endregion Session List Logic

        #region Active List Logic

        // ==========================================================
        // private sub-functions handling ActiveRemoteControlSessionList Changes
        // ==========================================================
        private void ActiveRemoteControlSessionListItemsAdded(object sender, List<RemoteControlSessionInfo> ItemsAdded)
        {
            // Fires once per batch, whatever the number of items.
            NotifyActiveListChanged();
        }

        private void ActiveRemoteControlSessionListItemsRemoved(object sender, List<RemoteControlSessionInfo> ItemsRemoved)
        {
            NotifyActiveListChanged();
        }

        #endregion Active List Logic

        #region UI Notification Windows
        private void NotifyActiveListChanged()
        {
            if (ActiveListChanged != null)
                ActiveListChanged(this, new EventArgs());
        }

        private void NotifyRecentListChanged()
        {
            if (RecentListChanged != null)
                RecentListChanged(this, new EventArgs());
        }
        #endregion UI Notification Windows

        #region Event Handlers
        //
        // Event Handlers
        //
        private void GeneralSettingsChangedHandler(object sender, EventArgs e)
        {
            // A lowered MaximumListSize takes effect at once; no Save is needed, since each Remove
            // already writes config.
            this.TrimRecentItems();
        }
        #endregion Event Handlers
    }
}
