/*
 * Keeps a list of configured gateways and runs one long-running background task that reports this
 * host's status to each of them. It reports either by opening a reverse control connection to the
 * gateway or by sending an RPC over a control connection that already exists. Connection callbacks
 * update the per-gateway records under CritSec_, and event handles wake the task. Bit flags passed
 * to UpdateStatusReportInternal or UpdateStatusReportAtInterrupt mark gateways as due; bit 16
 * starts a shutdown handshake in which the caller waits up to 30 s for three shared counters to
 * show that every gateway was handled. After status changes the module state (ok, initializing,
 * error) is recomputed and published to Status and ConsoleManager. StatusReportStartup starts the
 * task and StatusReportShutdown stops it.
 */
using Proxy.Mono.Common.Host;
using Proxy.Mono.Host.PhSettings;
using Proxy.Mono.Transport.MsgServer;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Transport.PrxNetClient.Asf;
using Proxy.Mono.Utility;
using Proxy.Mono.Utility.PrxCom;
using Proxy.Mono.Utility.PrxConfig;
using Proxy.Mono.Utility.SymeVio;
using Proxy.Mono.Utility.PrxPlatformInfo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Proxy.Mono.Host.PhServer
{
    /// <summary>
    /// Process-wide singleton reached through Instance. Every method that touches KnownGateways_ or
    /// an item's fields takes CritSec_ first. The worker task scans the list in Step 1 while
    /// holding the lock, and does its network work in Step 2 with the lock released.
    /// </summary>
    public class StatRpt
    {
        /// <summary>
        /// Created on first access of Instance and kept for the life of the process.
        /// </summary>
        private static StatRpt instance = null;

        /// <summary>
        /// Guards KnownGateways_ and each item's state, lastReport and connection fields. Most
        /// methods lock it with SimpleLock(ref CritSec_, true) for the span of a using block. The
        /// worker task builds its SimpleLock with false and calls Lock and Unlock itself on each
        /// pass.
        /// </summary>
        private PrxCriticalSection CritSec_ = new PrxCriticalSection();
        /// <summary>
        /// Set by StartThread only while null, so at most one worker task exists at a time;
        /// StopThread clears it after waiting for the task.
        /// </summary>
        private Task Task_;
        /// <summary>
        /// Rebuilt from settings.GatewayConfigs by UpdateGatewayDatabase. The worker task walks it
        /// round-robin through its index nn, so removing or reordering items changes which item nn
        /// refers to.
        /// </summary>
        private ActiveGatewayConfigList KnownGateways_ = new ActiveGatewayConfigList();
        /// <summary>
        /// Event bits collected by UpdateStatusReportAtInterrupt. UpdateStatusReportInternal takes
        /// and clears them in one Interlocked.Exchange, so each pending bit is consumed once.
        /// </summary>
        private int g_dwInterruptEvents;
        /// <summary>
        /// Counts gateways handled since StatusReportInternal_InitializeShutdownState reset it.
        /// Shutdown is not complete until it reaches KnownGateways_.Count.
        /// </summary>
        private int g_nGatewaysProcessed;
        /// <summary>
        /// Incremented after each reverse connection is issued.
        /// StatusReportInternal_IsShutdownReportingComplete waits until the finished counter
        /// catches up with it.
        /// </summary>
        private int g_nCreateClientAppStarted;
        /// <summary>
        /// Incremented by the success and failure callbacks of a reverse connection. It is compared
        /// against the started counter but never reset here.
        /// </summary>
        private int g_nCreateClientAppFinished;
        /// <summary>
        /// Snapshot taken from platform info on each reinitialization and exposed through
        /// IsDCReachable.
        /// </summary>
        private bool g_isDCreachable;
        /// <summary>
        /// Set when a shutdown report starts and cleared by UpdateStatusReportConfiguration. While
        /// set, handled items go to completed instead of idle, timing checks are bypassed, and
        /// closed control connections are not reopened.
        /// </summary>
        private bool g_bInShutdownMode;
        /// <summary>
        /// The item whose reverse connection is in flight. The first open-admin-connection callback
        /// or the connection-error callback takes it and clears it.
        /// </summary>
        private ActiveGatewayConfig g_pPendingACTIVEGATEWAY;
        /// <summary>
        /// Last event code passed to Fire_OnStatusReportingProgressEvent, used to suppress repeated
        /// idle notifications.
        /// </summary>
        private int gLastEventCode;
        /// <summary>
        /// Manual reset: once StopThread sets it, IsTimeToStop stays true and every later WaitAny
        /// on it returns at once.
        /// </summary>
        private EventWaitHandle g_hEvent_StopThread;
        /// <summary>
        /// Auto reset, created signaled. Each WaitOne(0) at the top of the worker loop consumes one
        /// signal and triggers a full rebuild of the gateway list.
        /// </summary>
        private EventWaitHandle g_hEvent_Reinitialize;
        /// <summary>
        /// Auto reset; wakes the worker from its idle wait so it rescans the gateways at once.
        /// </summary>
        private EventWaitHandle g_hEvent_ReportToGateways;
        /// <summary>
        /// Manual reset, so after shutdown starts it stays signaled for both the idle wait and the
        /// reverse-connect wait.
        /// </summary>
        private EventWaitHandle g_hEvent_Shutdown;
        /// <summary>
        /// Auto reset. Each StatusReportSignalAdvancement sets it, which lets the shutdown waiter
        /// in UpdateStatusReportInternal recheck completion.
        /// </summary>
        private EventWaitHandle g_hEvent_ShutdownProcessed;
        /// <summary>
        /// Set by the success and failure callbacks of a reverse connection. It is index 2 in
        /// StartReverseConnect's WaitAny, the only result treated as success there.
        /// </summary>
        private EventWaitHandle g_hEvent_ConnectionComplete;
        /// <summary>
        /// Last module state computed by ReEvaluateStatusReportingModuleState. It is compared with
        /// the new state to decide whether to notify ConsoleManager.
        /// </summary>
        private StatusReportingModuleState statusReportingModuleState_;
        private Settings settings;
        private Status status;
        private InstanceLogger instanceLogger;

        /// <summary>
        /// Signature for progress notifications. The event code is a ReportingModuleEventCode and
        /// the string describes the gateway and protocol involved.
        /// </summary>
        public delegate void OnStatusReportingProgress(ReportingModuleEventCode eventCode, string wszInfo);
        public event OnStatusReportingProgress StatusReportingProgress;

        /// <summary>
        /// Created on first use, bound to this instance.
        /// </summary>
        private InstanceLogger Log
        {
            get
            {
                if (instanceLogger == null)
                {
                    instanceLogger = new InstanceLogger(Debug.Log, this);
                }
                return instanceLogger;
            }
        }

        /// <summary>
        /// Reflects the value read on the most recent reinitialization, not a live check.
        /// </summary>
        public bool IsDCReachable
        {
            get { return g_isDCreachable; }
        }

        /// <summary>
        /// Holds the most recent progress event that was not suppressed, for callers that poll
        /// instead of subscribing.
        /// </summary>
        public Tuple<ReportingModuleEventCode, string> LastStatusReportingProgress { get; private set; }

        /// <summary>
        /// Must run before the worker exists; StartThread only creates a task while Task_ is null.
        /// The worker sleeps 2 s before its first pass.
        /// </summary>
        public void StatusReportStartup()
        {
            Log.WriteInfo(0x40000UL, "StatusReportStartup entered");
            using (new SimpleLock(ref CritSec_, true))
            {
                this.UpdateSessionManagerParameters();
                // Value 2 has neither the shutdown bit 16 nor any bit of 40.
                // FlagGatewaysThatNeedUpdate therefore only moves idle items to need_report, 60 s
                // later than their last report.
                this.UpdateStatusReportInternal(2);
                StartThread(null);
            }

            Log.WriteInfo(0x40000UL, "StatusReporting: StatusReportStartup exited");
        }

        /// <summary>
        /// Order matters. The shutdown report is sent first while the worker is still running to
        /// process it, then the worker is stopped. The worker's final UpdateGatewayDatabase(false)
        /// empties the list before the count is logged.
        /// </summary>
        public void StatusReportShutdown()
        {
            Log.WriteInfo(0x40000UL, "StatusReporting: StatusReportShutdown entered");
            // Set before the report so that the status sent to gateways reflects that the host is
            // stopping.
            status.State = HostState.stateNotRunning;
            // Blocks for up to 30 s until all gateways are reported. In a Terminal Services
            // session it returns at once without reporting.
            this.UpdateStatusReportInternal(16);
            // Waits for the worker task to finish its current step and its final cleanup.
            StopThread();
            using (new SimpleLock(ref CritSec_, true))
            {
                Log.WriteError(0x40000UL, "StatusReporting: StatusReportShutdown exited but the Known Gateways count is: {0}", this.KnownGateways_.Count());
            }
            Log.WriteInfo(0x40000UL, "StatusReporting: StatusReportShutdown exited");
        }

        /// <summary>
        /// Called when an admin connection opens. It marks the matching gateway records as
        /// connected and stores whether the connection is a control connection.
        /// </summary>
        public void StatusReportProcessOpenAdminConnection(
            HostMessageServer pServer,
            bool bIsControlConnection,
            int hrCtrlConnReason,
            bool bFirstCall)
        {
            using (new SimpleLock(ref CritSec_, true))
            {
                Log.WriteInfo(0x40000UL, "StatusReporting: StatusReportProcessOpenAdminConnection() ref={0}  bIsCtrlConn={1} hrCtrlConnReason=0x{2:X}",
                    pServer.CurrentConnection.Reference ?? "<none>",
                    bIsControlConnection,
                    hrCtrlConnReason);
                // Connections without a reference cannot be matched to a record. They still update
                // shared memory and module state below.
                if (pServer.CurrentConnection.Reference != null  &&
                    pServer.CurrentConnection.Reference.Length > 0)
                {
                    // Normalized with the w={...} prefix so it compares equal to GatewayGUID,
                    // which ProcessNewMessageServerConnection stores in the same form.
                    string bstrWksID = EnsureWorkstationIDPrefix(pServer.CurrentConnection.Peer.WorkstationID);
                    string bstrKey = pServer.CurrentConnection.Reference;

                    // Links the in-flight reverse connection target to this server's ID.
                    // UpdateGatewayDatabase uses that msgServerKey to tear the connection down,
                    // and the closed-connection handler uses it to unlink the record.
                    if (bFirstCall)
                    {
                        ActiveGatewayConfig pFoundItem = this.g_pPendingACTIVEGATEWAY;
                        if (pFoundItem != null)
                        {
                            pFoundItem.msgServerKey = pServer.ID;
                            this.g_pPendingACTIVEGATEWAY = null;
                        }
                    }
                    // No break: every record matching both the prefixed workstation ID and the
                    // reference key is updated.
                    foreach (ActiveGatewayConfig pItem in KnownGateways_)
                    {
                        string wszGWSpecifier = pItem.config.GatewayGUID;

                        if (bstrWksID == wszGWSpecifier && bstrKey == pItem.key )
                        {
                            Log.WriteInfo(0x40000UL, "StatusReporting: StatusReportProcessOpenAdminConnection FOUND ref={0} for Station={1} Wks={2}, setting bIsCtrlConn={3}",
                                bstrKey, pItem.stationSpecifier, bstrWksID, bIsControlConnection);
							pItem.isConnectionActive = true;
                            pItem.isCtrlConnection = bIsControlConnection;
                            pItem.config.IsConnectionActive = true;
                            pItem.config.IsControlConnection = bIsControlConnection;
                            // Only a failure code is stored; a success reason leaves the previous
                            // LastStatus in place.
                            if (HRESULT.FAILED(hrCtrlConnReason))
                            {
                                pItem.config.LastStatus = hrCtrlConnReason;
                            }
                        }
                    }
                }
                this.UpdateSharedMemoryWithBestInfo();
                this.ReEvaluateStatusReportingModuleState();
            }
        }

        /// <summary>
        /// Called when an admin connection closes. It marks matching records as disconnected, may
        /// schedule them and related records for a new report, and counts the gateway as handled
        /// for shutdown. Returns whether any record matched.
        /// </summary>
        public bool StatusReportProcessClosedAdminConnection(
            HostMessageServer pServer,
            bool bNeedToReconnectToGateway,
            int dwReportAgainTime)
        {
            bool bFound = false;
            using (new SimpleLock( ref CritSec_, true))
            {
                Log.WriteInfo(0x40000UL, "StatusReporting: StatusReportProcessClosedAdminConnection() ref={0}",
                    pServer.CurrentConnection.Reference ?? "<none>");
                if (pServer.CurrentConnection.Reference != null &&
                    pServer.CurrentConnection.Reference.Length > 0)
                {
                    bool bFoundOneToReport = false;
                    string bstrWksID = EnsureWorkstationIDPrefix(pServer.CurrentConnection.Peer.WorkstationID);
                    string bstrKey = pServer.CurrentConnection.Reference;

                    for (int nndx = 0; nndx < this.KnownGateways_.Count; nndx++)
                    {
                        ActiveGatewayConfig pItem = this.KnownGateways_[nndx];
                        string wszGwid = pItem.config.GatewayGUID;
                        if (bstrWksID == wszGwid && bstrKey == pItem.key)
                        {
                            Log.WriteInfo(0x40000UL, "StatusReporting: StatusReportProcessClosedAdminConnection() found matching Station={0} (bCtrlConnection={1})", pItem.stationSpecifier, pItem.isCtrlConnection);
                            pItem.isConnectionActive = false;
                            pItem.isCtrlConnection = false;

                            pItem.config.IsConnectionActive = false;
                            pItem.config.IsControlConnection = false;
                            pItem.statusReportingProtocol = pItem.config.StatusReportingProtocol;
                            // A record whose last status equals this specific code is forced to
                            // reconnect, with a delay of at least 900000 ms (15 minutes).
                            if (pItem.config.LastStatus == -1978916862)
                            {
                                bNeedToReconnectToGateway = true;
                                dwReportAgainTime = Math.Max(dwReportAgainTime, 900000);
                            }

                            // The record is scheduled no sooner than 10 s out. For example,
                            // dwReportAgainTime 0 gives lastReport = now + 10000, and 900000 gives
                            // now + 900000. Its msgServerKey is cleared so the worker takes the
                            // reverse-connect path.
                            if (bNeedToReconnectToGateway  && !g_bInShutdownMode)               // do not reopen control connections during shutdown!
                            {
                                Log.WriteInfo(0x40000UL, "StatusReporting: StatusReportProcessClosedAdminConnection[{0}] marking matching [{1}] GWConfig[{2}] as needing report Station={3} (bCtrlConnection={4})",
                                    pServer, nndx, pItem.config.GatewayGUID, pItem.stationSpecifier, pServer.IsGatewayControlConnection);
                                pItem.state = ActiveGatewayConfigState.need_report;
                                pItem.lastReport = GetStatReportTickCount() + (uint)Math.Max(dwReportAgainTime, 10000);
                                pItem.msgServerKey = Guid.Empty;
                                // Other records that have the same GatewayGUID or an empty one,
                                // and that are idle and not connected, are also promoted to
                                // need_report. Finding any of them raises Reinitialize so the list
                                // is rebuilt.
                                for (int nnItem = 0; nnItem < this.KnownGateways_.Count; nnItem++)
                                {
                                    ActiveGatewayConfig pRelatedItem = this.KnownGateways_[nnItem];
                                    string wszRelatedGuid = pRelatedItem.config.GatewayGUID;
                                    if (nndx != nnItem)
                                    {
                                        if (wszGwid == wszRelatedGuid || "" == wszRelatedGuid)
                                        {
                                            if (pRelatedItem.state == ActiveGatewayConfigState.idle && !pRelatedItem.isConnectionActive)
                                            {
                                                pRelatedItem.state = ActiveGatewayConfigState.need_report;
                                                Log.WriteInfo(0x40000UL, "StatusReporting: StatusReportProcessClosedAdminConnection[{0}] marking RELATED [{1}] GWConfig[{2}] as needing report Station={3}", 
                                                    pServer, nnItem, this.KnownGateways_[nnItem].config.GatewayGUID , pRelatedItem.stationSpecifier);
                                                bFoundOneToReport = true;
                                            }
                                        }
                                    }
                                }
                            }

							// Each matched close counts as one gateway handled, which may complete
							// a pending shutdown wait.
							System.Threading.Interlocked.Increment(ref this.g_nGatewaysProcessed);
                            Log.WriteInfo(0x40000UL, "StatusReporting: StatusReportSignalAdvancement in StatusReportProcessClosedAdminConnection with nGatewaysProcessed = {0}, nCreateClientAppStarted = {1}, nCreateClientAppFinished = {2}",
                                 this.g_nGatewaysProcessed, this.g_nCreateClientAppStarted, this.g_nCreateClientAppFinished);
                            if (bFoundOneToReport) g_hEvent_Reinitialize.Set();
                            this.StatusReportSignalAdvancement();

                            bFound = true;                // Make sure everything runs, even if for some reason more than one item matches
						}
                        // Runs for every record, matched or not, so no record keeps a link to a
                        // server that has closed.
                        if (pItem.msgServerKey == pServer.ID)
                        {
                            pItem.msgServerKey = Guid.Empty;
                        }
					}
				}
                this.UpdateSharedMemoryWithBestInfo();
            }
            return bFound;
		}

        /// <summary>
        /// Retry delay in milliseconds: the larger of a delay chosen from the failure code and a
        /// floor that grows with consecutive failures. For example, an unlisted code with 3
        /// failures gives 60000, with 10 failures 300000, and with 20 failures 900000. A code
        /// mapped to one hour gives 3600000 at any failure count.
        /// </summary>
        private static uint ComputeRetryDelay(int hr, uint nConsecutiveFailures)
        {
            const uint err_15_minutes = 15 * 60000,
                       err_1_hour     = 60 * 60000,
                       default_wait   = 1 * 60000;

            // Codes not listed below keep this one-minute value.
            uint dwResult = default_wait;               // live to try again in one minute

            if (hr == -1073430450)
            {
                // A fixed delay of 240250 ms for this one code.
                dwResult = 240250;
            }
            else if (hr == -1073430443 || hr == -1073430442)
            {
                dwResult = err_15_minutes;
            }
            else if (hr == -1073430518 || hr == -1073430427 || hr == -1073430500)
            {
                dwResult = err_15_minutes;
            }
            else if (hr == -1073430519 || hr == -1073430492)
            {
                dwResult = err_1_hour;
            }
            else if (hr == -1073430457 || hr == -1073430456)
            {
                dwResult = err_1_hour;
            }

            // Despite its name, this floor is in milliseconds, starting at one minute.
            uint dwMinutesDelay = default_wait;

            // From 10 failures the floor becomes five minutes; from 20 it is multiplied again to
            // 15 minutes.
            if (nConsecutiveFailures >= 10)
            {
                dwMinutesDelay *= 5;
            }

            if (nConsecutiveFailures >= 20)
            {
                dwMinutesDelay *= 3;
            }

            dwMinutesDelay = Math.Max(dwMinutesDelay, dwResult);

            Debug.Log.WriteInfo(0x40000UL, "ComputeRetryDelay(hr=0x{0:x8}, {1}) => {2}", hr, nConsecutiveFailures, dwMinutesDelay);
            return dwMinutesDelay;
        }

        static uint dwOffset = 0;
        /// <summary>
        /// Starts at uint.MaxValue so the first call logs the configured idle time; after that it
        /// logs only when the value changes.
        /// </summary>
        static uint s_dwLastKnownTime = 0xFFFFFFFF;
        /// <summary>
        /// Compares tick counts across wraparound. For example, a = 5 and b = 0xFFFFFFF0 give a - b
        /// = 21 as a uint, so the result is positive and a counts as later. Results are meaningful
        /// only for gaps under 2^31 ms, about 24.8 days.
        /// </summary>
        private static int TICK_COMPARE(uint a, uint b)
        {
            return (int)(a - b);
        }

        /// <summary>
        /// Environment.TickCount reinterpreted as unsigned milliseconds. It wraps about every 49.7
        /// days, which is why comparisons go through TICK_COMPARE.
        /// </summary>
        private static uint GetStatReportTickCount()
        {
            return (uint)Environment.TickCount;
        }

        /// <summary>
        /// Reads the idle reporting interval in ms from the ReportAfterIdle config value on every
        /// call, defaulting to 43200000. A non-numeric value makes uint.Parse throw. A value of 0
        /// disables the idle wake-up in the worker loop.
        /// </summary>
        private uint GetTimeToReportAfterIdle()
         {
            uint result = 43200000; /* 12 h = 12 * 60 * 60 * 1000 msec */

            string resultString = "";
            // default is 12h
            Proxy.Mono.Utility.PrxConfig.Global.Handler.GetValue("ReportAfterIdle", out resultString);
            // A null or empty value keeps the default.
            if (resultString != null && resultString.Length > 0)
            {
                result = uint.Parse(resultString);
            }

            if (result != s_dwLastKnownTime)
            {
                Log.WriteInfo(0x40000UL, "StatusReporting: Host will report after {0} ms of idle time (== {1} seconds == {2} minutes)", 
                                    result, result/1000, result/60000);
                s_dwLastKnownTime = result;
            }

            return result;
        }

        static public StatRpt Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new StatRpt();
                }
                return instance;
            }            
        }

        /// <summary>
        /// Private: the only instance comes from Instance. Settings and Status are captured once
        /// here.
        /// </summary>
        private StatRpt()
        {
            // Manual-reset and auto-reset modes are chosen per event; see the comments on the
            // fields.
            g_hEvent_StopThread = new EventWaitHandle(false, EventResetMode.ManualReset);
            g_hEvent_Reinitialize = new EventWaitHandle(true, EventResetMode.AutoReset);            // per definition, i need to start off Reinitializing the module mem state!
            g_hEvent_ReportToGateways = new EventWaitHandle(false, EventResetMode.AutoReset);
            g_hEvent_Shutdown = new EventWaitHandle(false, EventResetMode.ManualReset);
            g_hEvent_ShutdownProcessed = new EventWaitHandle(false, EventResetMode.AutoReset);
            g_hEvent_ConnectionComplete = new EventWaitHandle(false, EventResetMode.AutoReset);

            this.settings = Settings.Instance;
            this.status = Status.Instance;
        }

        /// <summary>
        /// Releases the wait handles when the singleton is collected.
        /// </summary>
        ~StatRpt()
        {
            g_hEvent_StopThread.Dispose();
            g_hEvent_Reinitialize.Dispose();
            g_hEvent_ReportToGateways.Dispose();
            g_hEvent_Shutdown.Dispose();
            g_hEvent_ShutdownProcessed.Dispose();

            g_hEvent_StopThread = g_hEvent_Reinitialize = g_hEvent_ReportToGateways = 
                                  g_hEvent_Shutdown = g_hEvent_ShutdownProcessed = g_hEvent_ConnectionComplete  = null;
        }

		/// <summary>
		/// Normalizes a workstation ID to the w={...} form. "abc" becomes "w={abc}", "{abc}"
		/// becomes "w={abc}", and "W=xyz" is returned unchanged because the prefix test ignores
		/// case. A null argument throws.
		/// </summary>
		public static string EnsureWorkstationIDPrefix(string wksID)
		{
			return wksID.StartsWith("w=", StringComparison.OrdinalIgnoreCase) ?
							wksID :
							wksID.StartsWith("{", StringComparison.OrdinalIgnoreCase) ?
										 "w=" + wksID :
										 "w={" + wksID + "}";
		}

        /// <summary>
        /// Maps an outbound protocol name to its one-way listener name: TCP to TCP_1WAY and HTTP to
        /// HTTP_1WAY, compared case-insensitively. Any other name is returned as given.
        /// </summary>
        private string ComputeListenerProtocolNameFromOutboundProtocolName(string strProtocol)
        {
            string strListenerProtocol = strProtocol;

            if (strProtocol.Equals(ProtocolUtilities.ProtocolToString(TransportProtocols.TCP), StringComparison.OrdinalIgnoreCase))
            {
                strListenerProtocol = ProtocolUtilities.ProtocolToString(TransportProtocols.TCP_1WAY);
                strListenerProtocol.ToUpper();
            }
            else if (strProtocol.Equals(ProtocolUtilities.ProtocolToString(TransportProtocols.HTTP), StringComparison.OrdinalIgnoreCase))
            {
                strListenerProtocol = ProtocolUtilities.ProtocolToString(TransportProtocols.HTTP_1WAY);
                strListenerProtocol.ToUpper();
            }

            return strListenerProtocol;
        }

        /// <summary>
        /// Recomputes the module state from the gateway list, publishes it to Status, and notifies
        /// ConsoleManager only when the state changed.
        /// </summary>
        private void ReEvaluateStatusReportingModuleState()
        {
            // Read before taking the lock so the comparison at the end detects any change made by
            // this call.
            StatusReportingModuleState prev = this.statusReportingModuleState_;
            using (new SimpleLock(ref CritSec_, true))
            {
                // Figure out the state of the module (StatusReportingModuleState) and set it.
                if (KnownGateways_.Count() == 0)
                {
                    // With no gateways, TS and transient VDI hosts report error, as do hosts
                    // configured to connect through a gateway. Any other host is ok.
                    if (Server.Instance.ServerMode == HostServerMode.TerminalServicesSession ||
                        Server.Instance.ServerMode == HostServerMode.TransientVDI)
                    {
                        this.statusReportingModuleState_ = StatusReportingModuleState.error;
                    }
                    else if (settings.ConnectByGateway)
                    {
                        this.statusReportingModuleState_ = StatusReportingModuleState.error;
                    }
                    else
                    {
                        this.statusReportingModuleState_ = StatusReportingModuleState.ok;
                    }
                }
                else
                {
                    int nInitializing = 0;
                    int nErrorResults = 0;

                    // Loop through the gateways.
                    for (int nndx = 0; nndx < this.KnownGateways_.Count; nndx++)
                    {
                        ActiveGatewayConfig pCfg = this.KnownGateways_[nndx];

                        if (pCfg.config != null)
                        {
                            // LastStatus 1 is the in-progress value UpdateGatewayDatabase gives
                            // new records.
                            if (pCfg.config.LastStatus == 1)
                            {
                                nInitializing++;
                            }
                            else if (HRESULT.FAILED(pCfg.config.LastStatus))
                            {
                                // Find out if an equivalent gateway entry has succeeded
                                string bstrStationSpecifier = pCfg.config.GatewayGUID;

                                int nnOtherItem;
                                for (nnOtherItem = 0; nnOtherItem < this.KnownGateways_.Count; nnOtherItem++)
                                {
                                    ActiveGatewayConfig pOtherCfg = this.KnownGateways_[nnOtherItem];
                                    string wszOtherGuid = pOtherCfg.config.GatewayGUID;
                                    if (nndx != nnOtherItem)
                                    {
                                        if (String.Compare(bstrStationSpecifier, wszOtherGuid, true) == 0)
                                        {
                                            if (HRESULT.SUCCEEDED(pOtherCfg.config.LastStatus))
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                                // if loop terminated w/o break, do usual thing
                                if (nnOtherItem >= this.KnownGateways_.Count)
                                {
                                    nErrorResults++;
                                }
                            }
                        }
                    }

                    Log.WriteInfo(0x40000UL, "StatusReporting: ReEvaluateStatusReportingModuleState found {0} initializing, {1} errors", nInitializing, nErrorResults);
                    // Priority is initializing, then error, then ok. One record still in progress
                    // hides errors on all the others.
                    if (nInitializing > 0)
                    {
                        this.statusReportingModuleState_ = StatusReportingModuleState.initializing;
                    }
                    else if (nErrorResults > 0)
                    {
                        this.statusReportingModuleState_ = StatusReportingModuleState.error;
                    }
                    else
                    {
                        this.statusReportingModuleState_ = StatusReportingModuleState.ok;
                    }
                }
                Log.WriteInfo(0x40000UL, "StatusReporting: ReEvaluateStatusReportingModuleState new state = {0}, previous state = {1}", this.statusReportingModuleState_, prev);
            }
			// Written after the lock is released; the notification fires only on a real change.
			status.StatusReportingState = this.statusReportingModuleState_;
			if (prev != this.statusReportingModuleState_)
			{
			    ConsoleManager.Instance.onStatusChanged();
			}
		}

        /// <summary>
        /// Determine the current best connect-to-session parameters and,
        /// if there are any, update the shared memory values too!
        /// </summary>
        private void UpdateSharedMemoryWithBestInfo()
        {
            String bstrProtocol, bstrStation, bstrGateway;

            // Shared memory is updated only when some parameters were found; otherwise it keeps
            // its previous values.
            if (GlobalGetBestConnectToSessionParameters(out bstrProtocol, out bstrStation, out bstrGateway) == HRESULT.S_OK)
            {
                WorkstationConfig.Instance.SetProxyBestConnectToSessionParameters(bstrProtocol, bstrStation, bstrGateway);
            }
        }

		/// <summary>
		/// Records and broadcasts a progress event to the local subscribers and to
		/// HostMessageServerManager. The event code indexes the names array, so codes 0 to 6 are
		/// the ones with an entry.
		/// </summary>
		private void Fire_OnStatusReportingProgressEvent(int eventCode, string wszInfo)
		{
			// Consecutive idle events (code 0) are dropped. When the worker waits twice in a row,
			// only the first wait is announced.
			if (eventCode == 0 && gLastEventCode == 0)
			{
				return;
			}

			LastStatusReportingProgress = new Tuple<ReportingModuleEventCode, string>((ReportingModuleEventCode) eventCode, wszInfo);

			gLastEventCode = eventCode;

			string[] EventAsString = { "Idle", "ResolveName", "ResolveName-Result", "ConnectTo", "ConnectTo-Result", "Ping", null};

			Log.WriteInfo(0x40000UL, "StatusReporting: OnStatusReportingProgressEvent: firing code {0} ({1}) for '{2}'", eventCode, EventAsString[eventCode], wszInfo);

			if (StatusReportingProgress != null)
			{
                StatusReportingProgress((ReportingModuleEventCode) eventCode, wszInfo);
			}

			// Forwarded even when there are no local subscribers.
			HostMessageServerManager.Instance.onHostStatusReportProgress(eventCode, wszInfo);
		}

        /// <summary>
        /// Picks parameters for connecting to a session on this host. It first tries a direct TCP
        /// listener port, then falls back to a gateway control connection. It returns S_OK, or
        /// E_NETSESSION_CANNOT_RESOLVE_SPECIFIER when neither gives a result.
        /// </summary>
        private int GlobalGetBestConnectToSessionParameters(
            out string pbstrProtocol,
            out string pbstrStation,
            out string pbstrGateway)
        {
            bool bFinished = false;
            bool bSuccess = false;
            uint nProtocol = 0;

            pbstrProtocol = pbstrStation = pbstrGateway = null;

            var pProtocols = settings.Protocols;
            while (!bFinished)
            {
                String strProtocol = null;
                uint nPort;
                String strHint = null;

                // Only case 0 (TCP) is tried. The second iteration reaches default and ends the
                // loop.
                switch (nProtocol++)
                {
                    case 0:
                        strProtocol = ProtocolUtilities.TCP;
                        break;

                    default:
                        bFinished = true;
                        bSuccess = false;
                        break;
                }

                if (!bFinished)
                {
                    nPort = settings.Protocols.ComputePortHint(strProtocol, out strHint);
                    // A port hint of 0 or uint.MaxValue is not used; the loop then moves on and
                    // ends without success.
                    if (nPort != 0 && nPort != uint.MaxValue)
                    {
                        ProtocolAndPort pp = new ProtocolAndPort(strProtocol, (int) nPort);
                        pbstrProtocol = pp.ToString();
                        pbstrStation = strHint;
                        bSuccess = bFinished = true;
                    }
                }
            }
            if (!bSuccess)
            {
                // Fallback through a gateway. It may also leave the out values null when no
                // control connection exists.
                bSuccess = StatusReportGetBestConnectToSessionViaGatewayParameters(out pbstrProtocol, out pbstrStation, out pbstrGateway);
            }

            if (bSuccess)
            {
                Log.WriteInfo(0x40000UL, "GlobalGetBestConnectToSessionParameters returning protocol={0} gateway={1} station={2}", pbstrProtocol, pbstrGateway ?? "", pbstrStation);
            }
            else
            {
                Log.WriteWarning(0x40000UL, "GlobalGetBestConnectToSessionParameters doesn't have any suggestions");
            }

            return (bSuccess) ? HRESULT.S_OK : HRESULT.E_NETSESSION_CANNOT_RESOLVE_SPECIFIER;
        }

        /// <summary>
        /// Uses the first record holding a control connection. The gateway is its station specifier
        /// and the station is this host's prefixed workstation ID. Returns false when no record has
        /// a control connection.
        /// </summary>
        private bool StatusReportGetBestConnectToSessionViaGatewayParameters(
            out string pbstrProtocol,
            out string pbstrStation,
            out string pbstrGateway)
        {
            pbstrProtocol = pbstrGateway = pbstrStation = null;

            using (new SimpleLock(ref CritSec_, true))
            {
                foreach (ActiveGatewayConfig pItem in this.KnownGateways_)
                {
                    if (pItem.isCtrlConnection)
                    {
                        ProtocolAndPort pp = new ProtocolAndPort(pItem.protocol, pItem.port);
                        pbstrProtocol = pp.ToString();
                        pbstrGateway = pItem.stationSpecifier;
                        pbstrStation = EnsureWorkstationIDPrefix(WorkstationConfig.Instance.WorkstationId.ToString());
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Sets the security model of matching records from their configuration: 2 when the
        /// authenticated identity resolves to an account (not on transient VDI), otherwise 1 when a
        /// shared secret exists. Otherwise the model is left unchanged and the case is logged.
        /// </summary>
        public void StatusReportReEvaluateSecurityModel(MessageServer pServer)
        {
            using (new SimpleLock(ref CritSec_, true))
            {
                Log.WriteInfo(0x40000UL, "StatusReporting: StatusReportReEvaluateSecurityModel({0:X}) ref={1}",
                    pServer, pServer.CurrentConnection.Reference ?? "<none>");
                if (pServer.CurrentConnection.Reference != null &&
                    pServer.CurrentConnection.Reference.Length > 0)
                {
                    String bstrWksID = EnsureWorkstationIDPrefix(pServer.CurrentConnection.Peer.WorkstationID);
                    String bstrKey = pServer.CurrentConnection.Reference;
                    foreach (ActiveGatewayConfig pItem in this.KnownGateways_)
                    {
                        if (bstrWksID == pItem.config.GatewayGUID && bstrKey == pItem.key)
                        {
                            string gwsIdentity = pItem.config.AuthenticatedIdentity;
                            string sharedSecret = pItem.config.SharedSecret;
                            int securityModel = pItem.config.SecurityModel;
                            Log.WriteInfo(0x40000UL, "StatusReporting: StatusReportReEvaluateSecurityModel({0:X}) found securityModel = {1}  authIdentity={2}",
                                pServer, securityModel, gwsIdentity);
                            ProxyUserAccount pSid = null;
                            // The identity branch requires a non-empty identity, a successful
                            // statrptLookupIdentityString, and a non-VDI host; the resolved
                            // account is then added to the security descriptors.
                            if (gwsIdentity.Length > 0 && statrptLookupIdentityString(gwsIdentity, out pSid) && 
                                Server.Instance.ServerMode != HostServerMode.TransientVDI)
                            {
                                pItem.config.SecurityModelInternal = securityModel = pItem.securityModel = 2;
                                statrptAddSidToAllSecurityDescriptors(pSid);
                            }
                            else if (sharedSecret.Length > 0)
                            {
                                pItem.config.SecurityModelInternal = securityModel = pItem.securityModel = 1;
                            }
                            else
                            {
                                Log.WriteInfo(0x40000UL, "StatusReporting: StatusReportReEvaluateSecurityModel({0:X}) unexpected case with GWSidentity = [{1}] and SharedSecret = [{2}]",
                                    pServer, gwsIdentity ?? "", sharedSecret != null ? Misc.HideSecret(sharedSecret) : "");
                            }
                            Log.WriteInfo(0x40000UL, "StatusReporting: StatusReportReEvaluateSecurityModel({0:X}) set securityModel = {1}", pServer, securityModel);
                        }
                    }
                    // Returns from inside the using block; the lock is released when the block is
                    // disposed.
                    return;
                }
            }
        }

        #region StatusReportInternal
        /// <summary>
        /// Records event bits for later processing by the worker. It flags affected gateways right
        /// away and wakes the worker. The bits are flagged again when UpdateStatusReportInternal
        /// consumes them, but by then promoted items are already in need_report and are only
        /// logged.
        /// </summary>
        public void	UpdateStatusReportAtInterrupt(uint dwEvent)
        {
            Log.WriteInfo(0x40000UL, "StatusReporting: UpdateStatusReportAtInterrupt({0:X})", dwEvent);

		    this.g_dwInterruptEvents |= (int) dwEvent;
		    if (0 != dwEvent)
		    {
			    //
			    // Flag the Gateways that could change as a result of this action.
			    //

			    FlagGatewaysThatNeedUpdate(dwEvent);

			    //
			    // Now let the main thread know.
			    //

			    this.g_hEvent_ReportToGateways.Set();
		    }
        }

        /// <summary>
        /// Merges the given bits with any pending interrupt bits, flags affected gateways, and,
        /// when bit 16 is set, runs the shutdown report handshake before returning. The worker
        /// calls it with 0 on every pass to drain interrupt bits.
        /// </summary>
        public void	UpdateStatusReportInternal(uint dwEvent)
        {
            uint dwIncomingEvent = dwEvent;

            //
            // Any outstanding interrupts need to be processed.
            //

            dwEvent |= (uint) System.Threading.Interlocked.Exchange(ref this.g_dwInterruptEvents, 0);

            Log.WriteInfo(0x40000UL, "StatusReporting: UpdateStatusReport({0:X}) + InterruptEvents({1:X})", dwIncomingEvent, dwEvent);

	        // Bit 16 is the shutdown report. Resetting the counters and setting shutdown mode must
	        // happen before the gateways are flagged and the worker is woken.
	        if ((dwEvent & 16) != 0)
                {
                    if (Server.Instance.ServerMode == HostServerMode.TerminalServicesSession)
                    {
                        Log.WriteInfo(0x40000UL, "StatusReporting: UpdateStatusReport(STATUSREPORT_SHUTDOWN) short-circuited because we're a TS instance");
                        return;
                    }

                    StatusReportInternal_InitializeShutdownState();
                }

	        //
	        // Flag the Gateways that could change as a result of this action.
	        //

	        FlagGatewaysThatNeedUpdate(dwEvent);

	        //
	        // Now let the thread know.
	        //

	        if ((dwEvent & 16) != 0)
	        {
                    this.g_hEvent_Shutdown.Set();

		    this.g_hEvent_ReportToGateways.Set();

		    Log.WriteInfo(0x40000UL, "StatusReporting: UpdateStatusReport(0x{0:X}) - start waiting for SHUTDOWN report to be processed", dwEvent);
                    // Waits up to 30000 ms for all gateways to be processed. Each set of
                    // ShutdownProcessed triggers a new completion check.
                    bool bFinished = StatusReportInternal_IsShutdownReportingComplete();
                    uint dwStart = GetStatReportTickCount();
                    uint dwNow = dwStart;
                    // Waits in slices until the report is complete or 30 s have passed since
                    // dwStart. For example, with dwStart 1000 and a wake-up at 6000, the next
                    // slice is 30000 - 5000 = 25000 ms.
                    while (!bFinished && (TICK_COMPARE(dwNow, dwStart + 30000)) < 0)
                    {
                        uint dwDelta = 30000U - (dwNow - dwStart);
                        g_hEvent_ShutdownProcessed.WaitOne((int) dwDelta);
                        bFinished = StatusReportInternal_IsShutdownReportingComplete();
                        dwNow = GetStatReportTickCount();
                    }
		    Log.WriteInfo(0x40000UL, "StatusReporting: UpdateStatusReport(0x{0:X}) - done waiting for SHUTDOWN report to be processed (elapsed = {1} ms)", dwEvent, dwNow - dwStart);

            //
            // Flush settings to disk
            //
            settings.NotifySettingsChanged(SettingsID.DID_CMN_IHS_SYNCHRONIZESETTINGS);
		    Log.WriteInfo(0x40000UL, "StatusReporting: UpdateStatusReport(0x{0:X}) - completed flush of settings to disk", dwEvent);
	        }
        }

        /// <summary>
        /// Called after gateway configuration changes. It leaves shutdown mode, asks the worker to
        /// rebuild its list, and raises bits 4 and 8. Bit 8 belongs to mask 40, so every record's
        /// lastReport is set to now and is due at once.
        /// </summary>
        public void	UpdateStatusReportConfiguration()
        {
            Log.WriteInfo(0x40000UL, "StatusReporting: UpdateStatusReportConfiguration (including force Reinitialization)");

		    this.g_bInShutdownMode = false;
            this.UpdateSessionManagerParameters();

            //
            // Now reinitialize local state to pick up all the changes!
            //
            this.g_hEvent_Reinitialize.Set();
            UpdateStatusReportAtInterrupt(12);
        }

        private void UpdateKnownGatewayAddresses()
        {
            Log.WriteInfo(0x40000UL, "StatusReporting: UpdateKnownGatewayAddresses");

            g_hEvent_ReportToGateways.Set();
        }

        private bool IsKnownGateway(string Address, out int pSecurityModel, out String pbstrSharedSecret)
        {
            Log.WriteInfo(0x40000UL, "IsKnownGateway called");

            pSecurityModel = 0;
            pbstrSharedSecret = null;

            using (new SimpleLock(ref CritSec_, true))
            {
                // Find gateway
                foreach ( ActiveGatewayConfig pItem in this.KnownGateways_)
                {
                    if (pItem.config.Address == Address)
                    {
                        pSecurityModel = pItem.config.SecurityModel;
                        pbstrSharedSecret = pItem.config.SharedSecret;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Looks up a record by the part of the reference before the first '|'. "k1|extra" looks up
        /// "k1". A '|' at index 0 is not treated as a separator, so "|x" is looked up whole.
        /// </summary>
        private bool IsKnownGatewayByReference(string wszReference, out int pSecurityModel, out String pbstrSharedSecret)
        {
            Log.WriteInfo(0x40000UL, "IsKnownGatewayByReference called for {0}", wszReference);

            pSecurityModel = 0;
            pbstrSharedSecret = null;

	        int nSlashNdx = wszReference.IndexOf('|');
            // Takes the key part of the reference, or the whole string when there is no '|' after
            // index 0.
            string bstrKey = wszReference.Substring(0, nSlashNdx > 0 ? nSlashNdx : wszReference.Length);

            using (new SimpleLock(ref CritSec_, true))
            {
                // Find gateway
                foreach (ActiveGatewayConfig pItem in this.KnownGateways_)
                {
                    if (pItem.key == bstrKey)
                    {
                        pSecurityModel = pItem.config.SecurityModel;
                        pbstrSharedSecret = pItem.config.SharedSecret;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same key split as IsKnownGatewayByReference, but returns the record's protocol and port,
        /// station specifier and stored certificate error.
        /// </summary>
        private bool IsKnownGatewayConnectionParmsByReference(string wszReference, out String bstrProtocol, out string bstrStationSpec, out ProxyCertError ppCertError)
        {
            Log.WriteInfo(0x40000UL, "IsKnownGatewayConnectionParmsByReference called for {0}", wszReference);

            bstrProtocol = bstrStationSpec = null;
            ppCertError = null;

	        int nSlashNdx = wszReference.IndexOf('|');
            string bstrKey = wszReference.Substring(0, nSlashNdx > 0 ? nSlashNdx : wszReference.Length);

            using (new SimpleLock(ref CritSec_, true))
            {
                // Find gateway
                foreach (ActiveGatewayConfig pItem in this.KnownGateways_)
                {
                    if (pItem.key == bstrKey)
                    {
                        bstrProtocol = new ProtocolAndPort(pItem.config.Protocol, pItem.config.Port).ToString();
                        bstrStationSpec = pItem.config.StationSpecifier;
                        ppCertError = pItem.config.CertError;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Starts a new shutdown round: the handled-gateway count goes back to 0 and any earlier
        /// ShutdownProcessed signal is cleared, so the waiter only sees progress made from here on.
        /// The connection counters are not reset.
        /// </summary>
        private void StatusReportInternal_InitializeShutdownState()
	    {
            using (new SimpleLock(ref CritSec_, true))
            {
                Log.WriteInfo(0x40000UL, "StatusReporting: StatusReportInternal_InitializeShutdownState");
                this.g_nGatewaysProcessed = 0;
                this.g_bInShutdownMode = true;
                this.g_hEvent_ShutdownProcessed.Reset();
            }
	    }

        /// <summary>
        /// Wakes both the shutdown waiter, to recheck completion, and the worker, to rescan the
        /// gateways.
        /// </summary>
        private void StatusReportSignalAdvancement()
        {
            this.g_hEvent_ShutdownProcessed.Set();
            this.g_hEvent_ReportToGateways.Set();
        }

        /// <summary>
        /// Shutdown reporting is complete when the list is empty, or when the handled count has
        /// reached the list size and every issued reverse connection has finished. For example, 3
        /// gateways with 3 handled but 2 started and 1 finished returns false.
        /// </summary>
        private bool StatusReportInternal_IsShutdownReportingComplete()
	    {
            using (new SimpleLock(ref CritSec_, true))
            {
                Log.WriteInfo(0x40000UL, "StatusReporting: StatusReportInternal_IsShutdownReportingComplete, nGatewaysProcessed = {0}, nCreateClientAppStarted = {1}, nCreateClientAppFinished = {2}",
                    this.g_nGatewaysProcessed, this.g_nCreateClientAppStarted, this.g_nCreateClientAppFinished);

                if (this.KnownGateways_.Count == 0)
                {
                    Log.WriteInfo(0x40000UL, "StatusReporting: IsShutdownReportingComplete -> TRUE (no known Gateways)");
                    return true;
                }

                if (g_nGatewaysProcessed < this.KnownGateways_.Count)
                {
                    Log.WriteInfo(0x40000UL, "StatusReporting: IsShutdownReportingComplete -> FALSE processed({0}) < known({1})",
                        g_nGatewaysProcessed, this.KnownGateways_.Count);
                    return false;
                }

                if (g_nCreateClientAppFinished < g_nCreateClientAppStarted)
                {
                    Log.WriteInfo(0x40000UL, "StatusReporting: IsShutdownReportingComplete -> FALSE finished({0}) < started({1})",
                        g_nCreateClientAppFinished, g_nCreateClientAppStarted);
                    return false;
                }

                Log.WriteInfo(0x40000UL, "StatusReporting: IsShutdownReportingComplete -> TRUE (all {0} Gateways processed)", this.KnownGateways_.Count);
                return true;
            }
	    }

        private void UpdateSessionManagerParameters()
        {

        }
        /// <summary>
        /// Promotes idle records to need_report with lastReport moved 60 s later. With the shutdown
        /// bit 16, only idle records whose last status is S_OK are promoted. When any bit of 40 is
        /// present, every record's lastReport is reset to now, which overrides that 60 s delay. For
        /// example, dwEvent 2 gives an idle record lastReport L + 60000, dwEvent 8 makes it due
        /// now, and dwEvent 16 leaves a failed idle record idle.
        /// </summary>
        private void FlagGatewaysThatNeedUpdate(uint dwEvent)
        {
            if (dwEvent != 0)
            {
                using (new SimpleLock(ref CritSec_, true))
                {
                    Log.WriteInfo(0x40000UL, "StatusReporting: FlagGatewaysThatNeedUpdate (nGateways={0})", this.KnownGateways_.Count);
                    foreach (ActiveGatewayConfig pItem in this.KnownGateways_)
                    {
                        switch (pItem.state)
                        {
                            case ActiveGatewayConfigState.idle:
                                // Outside shutdown every idle record is promoted. During shutdown
                                // only records that last succeeded are, so known-bad gateways do
                                // not hold up the shutdown.
                                if (0 == (dwEvent & 16) ||
                                    pItem.config.LastStatus == HRESULT.S_OK)
                                {
                                    pItem.state = ActiveGatewayConfigState.need_report;
                                    pItem.lastReport += 60000;
                                    Log.WriteInfo(0x40000UL, "StatusReporting: FlagGatewaysThatNeedUpdate changed {0} from IDLE to NEED REPORT", pItem.stationSpecifier);
                                }
                                break;

                            case ActiveGatewayConfigState.not_resolved:
                                Log.WriteInfo(0x40000UL, "StatusReporting: FlagGatewaysThatNeedUpdate {0} is STATE_NOT_RESOLVED", pItem.stationSpecifier);
                                break;

                            case ActiveGatewayConfigState.need_report:
                                Log.WriteInfo(0x40000UL, "StatusReporting: FlagGatewaysThatNeedUpdate {0} is NEED REPORT (lastReport={1})", pItem.stationSpecifier, pItem.lastReport);
                                break;

                            case ActiveGatewayConfigState.completed:
                                Log.WriteInfo(0x40000UL, "StatusReporting: FlagGatewaysThatNeedUpdate {0} is STATE_COMPLETED", pItem.stationSpecifier);
                                break;

                            default:
                                Log.WriteInfo(0x40000UL, "StatusReporting: FlagGatewaysThatNeedUpdate {0} is UNKNOWN(%d)", pItem.stationSpecifier, pItem.state);
                                break;
                        }

                        // Set the time such that we will always check everybody.
                        if ((dwEvent & 40) != 0)
                        {
                            pItem.lastReport = GetStatReportTickCount();
                        }
                    }
                }
            }
        }

        bool statrptLookupIdentityString(string DomainWhackName, out ProxyUserAccount ppSid)
        {
            ppSid = null;
            return false;
        }

        void statrptAddSidToAllSecurityDescriptors(ProxyUserAccount pSid)
        {
        }
        #endregion

        #region PrxThread implementation members

        /// <summary>
        /// LongRunning asks the scheduler for a dedicated thread, since Thread loops until stopped.
        /// A second call while a task exists does nothing.
        /// </summary>
        public void StartThread(object reference)
		{
            using (new SimpleLock(ref CritSec_, true))
            {
                if (this.Task_ == null)
                {
                    this.Task_ = Task.Factory.StartNew<int>(Thread, reference, TaskCreationOptions.LongRunning);
                }
            }
        }

        /// <summary>
        /// Sets the manual-reset stop event and blocks until the worker has run its final cleanup.
        /// Task_ is cleared afterwards so StartThread can create a task again.
        /// </summary>
        public void StopThread()
        {
            Task task = this.Task_;
            if (task != null && task.Id != 0)
            {
                g_hEvent_StopThread.Set();
                task.Wait();
            }
            this.Task_ = null;
        }

        #endregion

        /// <summary>
        /// Rebuilds KnownGateways_ from settings. With bNormalOperation false, or no configured
        /// gateways, it drops every record. Otherwise it keeps records that are equivalent to a
        /// current config and drops the rest. Control connections of dropped records are stopped
        /// after the lock is released, and the module state is recomputed.
        /// </summary>
        private void UpdateGatewayDatabase(bool bNormalOperation = true)
        {
            using (SimpleLock as_lock = new SimpleLock(ref CritSec_, true))
            {
                bool bWereGateways = this.KnownGateways_.Count() != 0;
                List<Guid> list = new List<Guid>();

                Log.WriteInfo(0x40000UL, "StatusReporting: UpdateGatewayDatabase starting (bNormal={0}) [bWereGateways={1}, # Gateways = {2}]", 
                    bNormalOperation, bWereGateways, this.KnownGateways_.Count());

                List<GatewayConfig> gwconfs = this.settings.GatewayConfigs;
                int nConfig = gwconfs.Count();

                // Shutdown cleanup or an empty configuration: every msgServerKey is collected
                // before the list is cleared, because the IDs are needed after the records are
                // gone.
                if (!bNormalOperation || nConfig == 0)
                {
                    // Short circuit in the case of shutdown - we're going to go away anyway.
                    // Also short circuit if the database is empty.

                    Log.WriteInfo(0x40000UL, "StatusReporting: UpdateGatewayDatabase in case with NO GATEWAYs (bNormalOperation = {0}, nConfig = {1})", bNormalOperation, nConfig);

                    List<Guid> ctrlid = new List<Guid>();

                    foreach (ActiveGatewayConfig pItem in this.KnownGateways_)
                    {
                        if (pItem.msgServerKey != Guid.Empty)
                        {
                            Log.WriteInfo(0x40000UL, "StatusReporting: UpdateGatewayDatabase has control connection that will drop key={0} id={1}", pItem.key, pItem.msgServerKey);
                            ctrlid.Add(pItem.msgServerKey);
                        }
                    }

                    // Run the list ...
                    KnownGateways_.Clear();
                    // Connection teardown and ReEvaluateStatusReportingModuleState run with
                    // CritSec_ released; the latter takes the lock itself.
                    as_lock.Unlock();

                    foreach (Guid id in ctrlid)
                    {
                        Log.WriteInfo(0x40000UL, "StatusReporting: UpdateGatewayDatabase closing control connection id={0}", id);
                        HostMessageServerManager.Instance.StopMatchingControlConnectionsById(id);
                    }
                    this.ReEvaluateStatusReportingModuleState();
                }
                else
                {
                    uint dwNow = GetStatReportTickCount();

                    Log.WriteInfo(0x40000UL, "StatusReporting: UpdateGatewayDatabase found {0} GWConfigs in collection", nConfig);

                    // A snapshot of the old records. Each match is removed from it, so what
                    // remains at the end is the set of records to drop.
                    ActiveGatewayConfigList pOldList = new ActiveGatewayConfigList(this.KnownGateways_);

                    this.KnownGateways_.Clear();

                    foreach (GatewayConfig pcfg in gwconfs)
                    {
                        ActiveGatewayConfig ag = null;

                        foreach (ActiveGatewayConfig pOldItem in pOldList)
                        {
                            // The first equivalent old record is reused, which keeps its key,
                            // connection flags, msgServerKey and failure count.
                            if (pOldItem.TestGatewayConfigForEquivalence(pcfg))
                            {
                                ag = pOldItem;
                                break;
                            }
                        }

                        if (ag != null)
                        {
                            Log.WriteInfo(0x40000UL, "StatusReporting: UpdateGatewayDatabase {0} reuse key={1} {2}/{3} control={4} security={5}",
                                this.KnownGateways_.Count(), ag.key, ag.protocol, ag.stationSpecifier, ag.controlMode, ag.securityModel);

                            this.KnownGateways_.Add(ag);
                            pOldList.Remove(ag);

                            // Update it.
                            ag.config = pcfg;
                            // A reused record that is not connected goes back through resolution.
                            // A connected one keeps its state so its live connection is not
                            // disturbed.
                            if (!ag.isConnectionActive &&
                                !ag.isCtrlConnection)
                            {
                                ag.state = ActiveGatewayConfigState.not_resolved;
                            }
                            ag.lastReport = dwNow;
                        }
                        else
                        {
                            // A new record starts unresolved and in progress. LastStatus 1 makes
                            // ReEvaluateStatusReportingModuleState report initializing until the
                            // record gets a real result.
                            ag = new ActiveGatewayConfig();
                            ag.state = ActiveGatewayConfigState.not_resolved;
                            ag.lastReport = dwNow;
                            ag.StoreConfig(pcfg);
                            pcfg.IsConnectionActive = false;
                            pcfg.IsDuplicate = false;
                            pcfg.IsControlConnection = false;
                            pcfg.LastStatus = 1; // indicates 'in progress'

                            Log.WriteInfo(0x40000UL, "StatusReporting: UpdateGatewayDatabase {0} new GWConfig key={1} {2}/{3} control={4} security={5}",
                                this.KnownGateways_.Count(), ag.key, ag.protocol, ag.stationSpecifier, ag.controlMode, ag.securityModel);
                            this.KnownGateways_.Add(ag);
                        }
                    }

                    // Old records with no equivalent config are dropped. Only those linked to a
                    // message server add an ID to stop.
                    while (pOldList.Count() > 0)
                    {
                        // The old must go ...

                        ActiveGatewayConfig pOldItem = pOldList.First();
                        pOldList.Remove(pOldItem);

                        if (pOldItem.msgServerKey != Guid.Empty)
                        {
                            Log.WriteInfo(0x40000UL, "StatusReporting: UpdateGatewayDatabase old GWConfig has control connection that will drop key={0} id={1}", pOldItem.key, pOldItem.msgServerKey);
                            list.Add(pOldItem.msgServerKey);
                        }
                    }
                    as_lock.Unlock();

                    foreach (Guid id in list)
                    {
                        Log.WriteInfo(0x40000UL, "StatusReporting: UpdateGatewayDatabase closing control connection id={0}", id);
                        HostMessageServerManager.Instance.StopMatchingControlConnectionsById(id);
                    }
                    ReEvaluateStatusReportingModuleState();
                }
            }
        }

        /// <summary>
        /// Reads the DC reachability snapshot, then forces a full rebuild of the gateway list.
        /// </summary>
        private void ReinitializeStatusReportingState()
        {
            this.g_isDCreachable = Proxy.Mono.Utility.PrxPlatformInfo.Global.Handler.IsDCReachable;

            // Force a refresh of the database.
            UpdateGatewayDatabase(true);
        }

        /// <summary>
        /// Announces resolvename, then marks the record need_report and records a
        /// resolvename_result with status 1. UpdateGWConfigWithStatus replaces that 1 with the
        /// record's existing LastStatus, so the administrator keeps seeing the previous result.
        /// </summary>
        private int ResolveGatewaySpecifier(ActiveGatewayConfig pItem, string bstrKey, string bstrProtocol, string bstrGWSpecifier)
        {
		    string bstrProtocolAndPort = (new ProtocolAndPort(pItem.protocol, pItem.port)).ToString();
            Log.WriteInfo(0x40000UL, "StatusReporting: ResolveGatewaySpecifier({0}, {1}, {2})...", bstrKey, bstrProtocolAndPort, bstrGWSpecifier);
		    string wszInfo = bstrGWSpecifier + " via " + bstrProtocolAndPort;
		    Fire_OnStatusReportingProgressEvent((int) ReportingModuleEventCode.resolvename, wszInfo);

            int hr = HRESULT.S_OK;

            using (new SimpleLock(ref CritSec_, true ))
            {
                if (HRESULT.SUCCEEDED(hr))
                {
				    string bstrNWAdress = "";
                    Log.WriteInfo(0x40000UL, "StatusReporting: ResolveGatewaySpecifier resolving ({0},{1}) for GWConfig -> {2} successful!", bstrProtocolAndPort, bstrGWSpecifier, bstrNWAdress);
                    pItem.state = ActiveGatewayConfigState.need_report;
                    hr = HRESULT.S_OK;

				    string bstrWorkstationID = "";
				    UpdateGWConfigWithStatus((int) ReportingModuleEventCode.resolvename_result, 
									  bstrGWSpecifier,
									  bstrProtocolAndPort,
									  pItem.config,
									  bstrWorkstationID,
									  bstrNWAdress,
                                      1,
                                      null,
                                      null);
                }
                else
                {
                    pItem.consecutiveFailures++;
                    pItem.lastReport = GetStatReportTickCount() + ComputeRetryDelay(hr, pItem.consecutiveFailures);

                    uint retryDelay = ComputeRetryDelay(hr, pItem.consecutiveFailures);
                    pItem.lastReport = GetStatReportTickCount() + retryDelay;

                    Log.WriteInfo(0x40000UL, "StatusReporting: UpdateKnownGatewayAddresses resolving ({0},{1}) for GWConfig[{2}] -> failed hr=0x{3:X}, retry in {4} ms", bstrProtocolAndPort, bstrGWSpecifier, pItem.config.GatewayGUID, hr, retryDelay);
				    string wszSharedSecret = "";
				    UpdateGWConfigWithStatus((int) ReportingModuleEventCode.resolvename_result, 
									  bstrGWSpecifier,
									  bstrProtocolAndPort,
									  pItem.config,
									  null,
									  wszSharedSecret,
									  hr, 
									  null,
                                      null);
                }
            }

            return hr;
        }

        /// <summary>
        /// Failure callback for the reverse connection in flight. It takes the pending record,
        /// schedules a retry using ComputeRetryDelay and a fixed code, and records the exception's
        /// HResult. It stores any certificate from the exception, then counts the gateway as
        /// handled and the connection as finished. Setting ConnectionComplete releases
        /// StartReverseConnect's wait.
        /// </summary>
        public void ProcessMessageServerConnectionError(string id, Exception e)    // Reverse connect can fail synchronously
        {
            using (new SimpleLock(ref CritSec_, true))
            {
                Log.WriteInfo(0x40000UL, "StatusReporting: ProcessMessageServerConnectionError (was: ReverseConnect::OnConnectFailed) reports reverse connect failed for id {0}{1}", id,
                    g_pPendingACTIVEGATEWAY != null ? " (" + g_pPendingACTIVEGATEWAY.stationSpecifier + ")" : "");
                ActiveGatewayConfig pItem = this.g_pPendingACTIVEGATEWAY;
                this.g_pPendingACTIVEGATEWAY = null;
                if (pItem != null)
                {
                    // During shutdown the record is closed out as completed instead of being
                    // queued for another resolution.
                    pItem.state = (g_bInShutdownMode) ? ActiveGatewayConfigState.completed : ActiveGatewayConfigState.not_resolved;
                    pItem.consecutiveFailures++;
                    pItem.lastReport = GetStatReportTickCount() + ComputeRetryDelay(-1073430527, pItem.consecutiveFailures);

                    string addr = pItem.config.Address;
                    string bstrProtocolAndPort = (new ProtocolAndPort(pItem.protocol, pItem.port)).ToString();

                    UpdateGWConfigWithStatus((int)ReportingModuleEventCode.connectto_result,
                        pItem.stationSpecifier,
                        bstrProtocolAndPort,
                        pItem.config,
                        null,
                        addr,
                        e.HResult, 
                        null,
                        null);

                    ProxyCertError pCertError = null;
                    // Exact type comparison: only an UntrustedCertificateException itself supplies
                    // a certificate here, not a subclass.
                    if (e.GetType() == typeof(UntrustedCertificateException))
                    {
                        pCertError = ((UntrustedCertificateException) e).CertError;
                    }
                    CheckForUpdateOfSSLCertificate(pItem.config, pCertError);   // without a certificate nothing is updated in the config store
                }
                else
                {
                    Log.WriteError(0x40000UL, "StatusReporting: ProcessMessageServerConnectionError reports no pending gateway config for id {0}", id);
                }
                this.g_hEvent_ReportToGateways.Set();
            }
			// Counted even when no record was pending, so the shutdown counters still advance for
			// this callback.
			System.Threading.Interlocked.Increment(ref this.g_nGatewaysProcessed);
			System.Threading.Interlocked.Increment(ref this.g_nCreateClientAppFinished);
			Log.WriteInfo(0x40000UL, "StatusReporting: StatusReportSignalAdvancement in OnConnectFailedEx with nGatewaysProcessed = {0}, nCreateClientAppStarted = {1}, nCreateClientAppFinished = {2}",
					this.g_nGatewaysProcessed, this.g_nCreateClientAppStarted, this.g_nCreateClientAppFinished);
			StatusReportSignalAdvancement();
			g_hEvent_ConnectionComplete.Set();
        }

		/// <summary>
		/// Success callback for a reverse connection. It finds the record whose key equals the
		/// connection reference and records S_OK with the peer's name, address, prefixed
		/// workstation ID and user. The stored GatewayGUID is what the open and close handlers
		/// later match against. When no record matches, nothing is signaled and
		/// StartReverseConnect's wait runs until it times out or another event fires.
		/// </summary>
		public int ProcessNewMessageServerConnection(HostMessageServer server)
		{
			Log.WriteInfo(0x40000UL, "StatusReporting: ProcessNewMessageServerConnection (was: OnReverseConnectSucceeded) reports reverse connect succeeded for {0}", server.CurrentConnection.Station);
            using (SimpleLock with_lock = new SimpleLock( ref CritSec_, true))
            {
                // Report:
                //	- First find out if this item is a known Gateway.
                //	- If so, report the DisplayName, NetworkAddress, and WorkstationID, LastUpdate.
                ActiveGatewayConfig found = KnownGateways_.Find(entry => entry.key == server.CurrentConnection.Reference);
                if (found != null)
                {
                    string bstrDisplayName = server.CurrentConnection.Peer.DisplayName;
                    string bstrWorkstationID = EnsureWorkstationIDPrefix(server.CurrentConnection.Peer.WorkstationID);
                    string bstrAuthenticatedIdentity = server.CurrentConnection.Peer.UserName;
                    string NetworkAddress = server.CurrentConnection.Peer.Address;
                    string bstrProtocolAndPort = (new ProtocolAndPort(found.protocol, found.port)).ToString();
                    UpdateGWConfigWithStatus((int)ReportingModuleEventCode.connectto_result,
                                      found.stationSpecifier,
                                      bstrProtocolAndPort,
                                      found.config,
                                      bstrDisplayName,
                                      NetworkAddress,
                                      HRESULT.S_OK,
                                      bstrWorkstationID,
                                      bstrAuthenticatedIdentity);

                    // The failure count is reset so the next failure starts again at the
                    // one-minute retry floor.
                    found.state = (g_bInShutdownMode) ? ActiveGatewayConfigState.completed : ActiveGatewayConfigState.idle;
                    found.consecutiveFailures = 0;
                    found.lastReport = GetStatReportTickCount();

                    // The certificate is submitted on success too, so changes to the gateway's
                    // certificate are recorded.
                    CheckForUpdateOfSSLCertificate(found.config, server.CurrentConnection.CertErrorWithAction);  // even if we succeed submit the certificate

                    // Released before the counters and events, so threads woken by them can take
                    // CritSec_ at once.
                    with_lock.Unlock();
                    // this (control) connection is already established
                    System.Threading.Interlocked.Increment(ref g_nCreateClientAppFinished);
                    Log.WriteInfo(0x40000UL, "StatusReporting: StatusReportSignalAdvancement in OnReverseConnectSucceededEx with nGatewaysProcessed = {0}, nCreateClientAppStarted = {1}, nCreateClientAppFinished = {2}",
                            this.g_nGatewaysProcessed, this.g_nCreateClientAppStarted, this.g_nCreateClientAppFinished);
                    this.StatusReportSignalAdvancement();
                    this.g_hEvent_ConnectionComplete.Set();
                }
            }
            return HRESULT.S_OK;
        }

        /// <summary>
        /// Runs in the worker's Step 2, without the lock. It marks the record as pending and
        /// adjusts its control and security modes for transient hosts. It then starts a background
        /// reverse connection and blocks up to 300000 ms (5 minutes) until a callback sets
        /// ConnectionComplete, or until stop or shutdown is signaled.
        /// </summary>
        private int StartReverseConnect(ActiveGatewayConfig pItem, string bstrKey, string bstrProtocol, string bstrGWSpecifier)
        {

            String bstrRevReason = "rev-cHA";
            int hr = unchecked((int)0x80004005);
            string bstrProtocolAndPort = (new ProtocolAndPort(pItem.protocol, pItem.port)).ToString();


            Log.WriteInfo(0x40000UL, "StatusReporting: StartReverseConnect({0}, {1})...", bstrProtocolAndPort, bstrGWSpecifier);
            String wszInfo = bstrGWSpecifier + " via " + bstrProtocolAndPort;

            Fire_OnStatusReportingProgressEvent((int)ReportingModuleEventCode.connectto, wszInfo);

            // Set before the connection starts so that the callbacks, which may run on other
            // threads, can find the record.
            this.g_pPendingACTIVEGATEWAY = pItem;
            string pbstrListenerProtocol = ComputeListenerProtocolNameFromOutboundProtocolName(bstrProtocol);
            int nControlMode = pItem.controlMode;
            // TS sessions and transient VDI hosts switch every gateway to controlmodeAlways, and
            // the change is written back to the config.
            if (nControlMode != (int)GatewayControlMode.controlmodeAlways)
            {
                if (Server.Instance.ServerMode == HostServerMode.TerminalServicesSession || Server.Instance.ServerMode == HostServerMode.TransientVDI)
                {
                    Log.WriteInfo(0x40000UL, "StatusReporting: marking GWConfig {0} as controlmodeAlways due to transient mode", pItem.key);
                    pItem.config.ControlModeInternal = nControlMode = pItem.controlMode = (int)GatewayControlMode.controlmodeAlways;
                }
            }
            // On a host that is not in normal transience, any security model other than Windows
            // becomes securityModelNew.
            if (status.Transience != HostTransience.hostNormal)
            {
                int nSecurityModel = pItem.securityModel;
                if (nSecurityModel != (int)GatewaySecurityModel.securityModelWindows)
                {
                    pItem.config.SecurityModelInternal = nSecurityModel = pItem.securityModel = (int)GatewaySecurityModel.securityModelNew;
                }
            }
            var pCertError = pItem.config.CertError;

            // Dependent on controlmode
            var pProtObj = settings.Protocols.ByName(pbstrListenerProtocol);
            if(pProtObj != null)
            {
                var controlmode = pProtObj.AccessMode;
                var sockets = pProtObj.ServerRestrictions;
            }

            try
            {
                var authProxy = new HostGatewayAuthenticationProxy(pItem.config);

                ServerMgr.Instance.StartReverseConnection(
                    pItem.config.Protocol,
                    pItem.config.Port,
                    bstrRevReason,
                    pItem.config.StationSpecifier,
                    pItem.config.Key,
                    "",       // not yet certificate - must be in case of REV_REASON_CONTROL_CONNECTION       
                    MediumType.WorkstationHostOutbound,                      // type of first hop medium
                    MediumType.WorkstationHostControl,                       // type of final target medium
                    7,                                                                    // REV_REASON_CONTROL_CONNECTION - control controlling
                    authProxy,
                    pCertError,
                    true,                                                                 // connects can be done in background
                    true);

                // Counted only after StartReverseConnection returns without throwing. The matching
                // finished count comes from one of the two callbacks.
                Interlocked.Increment(ref g_nCreateClientAppStarted);   // says that more tasks are issued than are finished
                var handles = new EventWaitHandle[] { g_hEvent_StopThread, g_hEvent_Shutdown, g_hEvent_ConnectionComplete };
                // Index 2 is ConnectionComplete. Stop (0), Shutdown (1) or the timeout all give
                // the fixed failure code below.
                if (EventWaitHandle.WaitAny(handles, 300000) == 2)
                {
                    // The pending record is left for the callback, which takes it and clears it.
                    return HRESULT.S_OK;
                }
                else
                {
                    hr = -1073430522;
                }
            }
            catch (Exception ex)
            {
                Log.WriteInfo(0x40000UL, "StatusReporting: StartReverseConnect({0}, {1}) caught exception hr={2}", bstrProtocolAndPort, bstrGWSpecifier, ex.HResult);
                hr = ex.HResult;
            }

            // Failure path: the record stops being pending, the failure is recorded on the config,
            // and the shutdown waiter and the worker are woken.
            this.g_pPendingACTIVEGATEWAY = null;
            if (HRESULT.FAILED(hr))
            {
                using (new SimpleLock(ref CritSec_, true ))
                {
                    UpdateGWConfigWithStatus((int) ReportingModuleEventCode.connectto_result, 
                                 bstrGWSpecifier,
                                 bstrProtocolAndPort,
                                 pItem.config,
                                 null,
                                 null,
                                 hr,
                                 null,
                                 null);
                    StatusReportSignalAdvancement();
                }
            }

            return hr;
        }

        /// <summary>
        /// Used when the record already has a control connection. It finds that connection by key
        /// and computes this host's station name from the listener for the protocol. It then
        /// rewrites the FYI user ID to that name and this workstation's ID, and invokes RPC 101.
        /// Without a connection the record returns to need_report and a failure code is returned.
        /// </summary>
        private int SendRpcToGateway(ActiveGatewayConfig pItem, string bstrKey, string bstrProtocol, string bstrGWSpecifier)
        {
		    String bstrProtocolAndPort = (new ProtocolAndPort(pItem.protocol, pItem.port)).ToString();

            Log.WriteInfo(0x40000UL, "StatusReporting: SendRpcToGateway({0}, {1})...", bstrProtocolAndPort, bstrGWSpecifier);
		   
		    String wszInfo = bstrGWSpecifier + " via " + bstrProtocolAndPort;

		    Fire_OnStatusReportingProgressEvent((int) ReportingModuleEventCode.ping, wszInfo);

            HostMessageServer pMessageServer = HostMessageServerManager.Instance.FindControlConnectionByReference(bstrKey);
		
            if (pMessageServer != null)
            {
                NetworkName bstrMyListenerNameT = new NetworkName(ServerMgr.Instance.NetworkName);
                ListenerInstance pliListenerT = null;
                // PROT, ADDR and PORT are substituted only when a listener for the protocol
                // exists; otherwise the network name is used as configured.
                if(ServerMgr.Instance.FindListenerByProtocol(ProtocolUtilities.ParseProtocolString(bstrProtocol), out pliListenerT))
                {
					bstrMyListenerNameT.SetMacroSubstitution("PROT", bstrProtocol);
                    bstrMyListenerNameT.SetMacroSubstitution("ADDR", Proxy.Mono.Utility.PrxPlatformInfo.Global.Handler.IPv4Address);
                    bstrMyListenerNameT.SetMacroSubstitution("PORT", pliListenerT.Listener.Port.ToString());
                }
                string bstrStationNameT = bstrMyListenerNameT.ToString();
                Log.WriteInfo(0x40000UL, "StatusReporting: SendRpcToGateway({0}, {1}) computed stationname={2}", bstrProtocol, bstrGWSpecifier, bstrStationNameT); 
                pMessageServer.DirectAccessASF.ReplaceFyiUserID(bstrStationNameT, WorkstationConfig.Instance.WorkstationId.ToString());

                RpcClient rpc = new RpcClient(pMessageServer, 101);
                int hr = rpc.Invoke();
                return hr;            
            }
            else
            {
                //
                // Marking the gateway as "need to be reported" will cause the gateway
                // to be retried after a delay.
                //

                pItem.state = ActiveGatewayConfigState.need_report;
                // On this failure the worker also adds 60000 to lastReport, so the retry comes
                // about a minute later.
                return unchecked((int)0x80004005);
            }
        }

        /// <summary>
        /// Writes a result into a gateway config and announces it. Null arguments leave the
        /// matching fields unchanged. Status 1 keeps the previous LastStatus. LastConnect moves
        /// only on S_OK. The module state is recomputed at the end. For example, specifier "gw1",
        /// protocol text "P", a null address and hr 0 give the info "gw1 via P status = 0x0".
        /// </summary>
        public void UpdateGWConfigWithStatus(
            int nActionCode,
            string bstrGWSpecifier,
            string strProtocolAndPort,
            GatewayConfig config,
            string bstrDisplayName, 
            string bstrNetworkAddr,
            int hr,
            string bstrWorkstationID,
            string bstrAuthenticatedIdentity)
        {
			if (bstrDisplayName != null)
			{
			    config.Name = bstrDisplayName;
			}
			if (bstrNetworkAddr != null)
			{
			    config.Address = bstrNetworkAddr;
			}
			if (bstrWorkstationID != null)
			{
			    config.GatewayGUID = bstrWorkstationID;
			}
            if (bstrAuthenticatedIdentity != null)
            {
                config.AuthenticatedIdentity = bstrAuthenticatedIdentity;
            }

			if (hr == 1) // pending keeps the previous status visible to the admin
			{
				int lastStatus = config.LastStatus;
				if (hr != lastStatus)
				{
					hr = lastStatus;
				}
			}
			
			config.LastStatus = hr;
			config.LastUpdate = DateTime.UtcNow;
			// LastConnect is set to the same timestamp as LastUpdate, so the two are equal after a
			// success.
			if (hr == HRESULT.S_OK)
			{
			    config.LastConnect = config.LastUpdate;
			}


			string wszInfo = string.Format("{0} via {1}{2}{3} status = 0x{4:X}",
				bstrGWSpecifier,
									  strProtocolAndPort,
                                      bstrNetworkAddr != null ? " at " : "",
									  bstrNetworkAddr ?? "",
									  hr);

			Fire_OnStatusReportingProgressEvent(nActionCode, wszInfo);

            ReEvaluateStatusReportingModuleState();
        }

        /// <summary>
        /// Merges a newly seen certificate error into the config. A null argument changes nothing.
        /// When none is stored, the new one is stored as is. The same thumbprint with the same
        /// error changes nothing. Otherwise the new one replaces the stored one, and a stored
        /// certReject is carried over so a rejected certificate stays rejected.
        /// </summary>
        public void CheckForUpdateOfSSLCertificate(GatewayConfig config, ProxyCertError pICertError)
        {
            if (pICertError == null)
            {
                return;         // caller did not produce a cert. Do no changes to config store
            }

            var pCurrentCertError = config.CertError;
            if (pCurrentCertError == null)
            {
                config.CertErrorInternal = pICertError;
                return;         // this cert from GW so let it remain in config store since we initially did not have one
            }

            int produced_hr = pICertError.Error;
            int last_hr = pCurrentCertError.Error;
            CertErrorAction action = pCurrentCertError.Action;

            if (pICertError.Cert.Thumbprint == pCurrentCertError.Cert.Thumbprint && produced_hr == last_hr)
            {
                return;         // no change in this info - no update
            }

            // Any stored action other than certReject is reset to None on the new certificate
            // error.
            if (action == CertErrorAction.certReject)
            {
                pICertError.Action = CertErrorAction.certReject;
                config.CertErrorInternal = pICertError;
            }
            else
            {
                pICertError.Action = CertErrorAction.None;
                config.CertErrorInternal = pICertError;     // update to remember
            }
        }

        /// <summary>
        /// Non-blocking check; the stop event is manual reset, so once set this returns true on
        /// every later call.
        /// </summary>
        private bool IsTimeToStop()
        {
            return g_hEvent_StopThread.WaitOne(0);
        }

        #region Main thread
        /// <summary>
        /// Worker loop. Step 1, with CritSec_ held: rebuild the list if asked, drain interrupt
        /// bits, and scan the records round-robin from nn until one needs an action. Step 2,
        /// without the lock: drop, resolve, reverse-connect, RPC, or wait up to dwWait for an
        /// event. On exit it drops all records and their control connections.
        /// </summary>
        private int Thread(object reference)
        {
            Log.WriteInfo(0x40000UL, "CStatusReportingThreadClass::Thread starting");

            // The first pass starts about 2 s after the task is created.
            System.Threading.Thread.Sleep(2000);
            // Created unlocked; each pass calls Lock before Step 1 and Unlock before Step 2.
            SimpleLock lock_CritSec = new SimpleLock(ref CritSec_, false);

            ActionCode nAction = ActionCode.wait;
            int nn = 0;
            string pKey = null;
            string pProtocol = null;
            string pGWSpecifier= null;

            string strPortProtocol = "";
            int hr;
            uint dwWait = 300000;

            Log.WriteInfo(0x40000UL, "StatusReporting Thread loop: setting Reinitialize event to ensure we do this first time in loop!");
            // Makes sure the first pass rebuilds the list even if the initial signal was already
            // consumed.
            g_hEvent_Reinitialize.Set();
            while (!IsTimeToStop())
            {
                Log.WriteInfo(0x40000UL, "StatusReporting Thread loop[{0}]: take it from the top!", nn);

                // Check to see if we need to reload
                if (g_hEvent_Reinitialize.WaitOne(0))
                {
                    Log.WriteInfo(0x40000UL, "StatusReporting Thread loop[{0}]: reinitialize state", nn);
                    this.ReinitializeStatusReportingState();
                    nn = 0;
                }

                Log.WriteInfo(0x40000UL, "StatusReporting Thread loop[{0}]: locking...", nn);
                lock_CritSec.Lock();
                Log.WriteInfo(0x40000UL, "StatusReporting Thread loop[{0}]: locked. Starting STEP 1 processing...", nn);

                //
                // Process any possible interrupt events.
                //
                UpdateStatusReportInternal(0);

                nAction = ActionCode.wait;
                // The default idle wait is 300000 ms. Each record that is waiting can only lower
                // it.
                dwWait = 300000;
                uint dwNow = GetStatReportTickCount();

                //
                // Spin through the list of gateways waiting until we find something to do.
                //

                if (this.KnownGateways_.Count() == 0)
                {
                    Log.WriteInfo(0x40000UL, "StatusReporting Thread loop[{0}]: no Gateways in list, nothing to do", nn);
                    nAction = ActionCode.wait;
                    dwWait = 300000;
                    nn = 0;
                }
                else
                {
                    // Visits each record at most once per pass, starting at nn and wrapping. With
                    // 3 records and nn 2 the order is 2, 0, 1. The scan stops as soon as an action
                    // is chosen.
                    for (int iterator = 0;
                            iterator < this.KnownGateways_.Count() && nAction == ActionCode.wait;
                                iterator++)
                    {
                        if (nn >= this.KnownGateways_.Count())
                        {
                            nn = 0;
                        }

                        ActiveGatewayConfig pItem = this.KnownGateways_[nn];

                        pKey = pItem.key;
                        pProtocol = pItem.protocol;
                        pGWSpecifier = pItem.stationSpecifier;

                        strPortProtocol = (new ProtocolAndPort(pItem.protocol, pItem.port)).ToString();

                        //
                        // Check for sanity on the record. If it is insane, then flog it.
                        //

                        if (pKey == null || pKey.Length == 0 || pProtocol == null || pProtocol.Length == 0 || pGWSpecifier == null || pGWSpecifier.Length == 0)
                        {
                            Log.WriteInfo(0x40000UL, "StatusReporting Thread loop[{0}]: GWConfig[{1}] invalid - NULL strings, marking as idle, going to next item (State={2}, dwLastReport={3})", nn, pItem.config.GatewayGUID, pItem.state, pItem.lastReport);

                            pItem.state = ActiveGatewayConfigState.idle;
                            pItem.lastReport = dwNow;
                            System.Threading.Interlocked.Increment(ref this.g_nGatewaysProcessed);
                            StatusReportSignalAdvancement();
                            nn++;
                            pItem = null;
                            continue;
                        }

                        //
                        // If it is idle, maybe we need to wake it up.
                        //

                        if (pItem.state == ActiveGatewayConfigState.idle)
                        {
                            uint dwIdleTime;
                            // An idle record is reported again only after the idle interval with
                            // no connection or server link. With the default 43200000 and
                            // lastReport 1000, it becomes due at tick 43201000.
                            if ((dwIdleTime = GetTimeToReportAfterIdle()) > 0 &&
                                !pItem.isCtrlConnection &&
                                pItem.msgServerKey == Guid.Empty &&
                                !pItem.isConnectionActive &&
                                TICK_COMPARE(dwNow, pItem.lastReport + dwIdleTime) >= 0)
                            {
                                Log.WriteInfo(0x40000UL, "StatusReporting Thread loop[{0}]: {1} was idle, but exceeded idle time, so needs status report (dwNow={2}; dwLastReport={3}; dwTimeToReportAfterIdle={4}",
                                    nn, pItem.stationSpecifier, dwNow, pItem.lastReport, dwIdleTime);
                                pItem.state = ActiveGatewayConfigState.need_report;
                            }
                            else
                            {
                                Log.WriteInfo(0x40000UL, "StatusReporting Thread loop[{0}]: {1} is idle (dwNow={2}; dwLastReport={3}; dwTimeToReportAfterIdle={4}; isCtrlConn={5}; isConnActive={6})",
                                    nn, pItem.stationSpecifier, dwNow, pItem.lastReport, dwIdleTime, pItem.isCtrlConnection, pItem.isConnectionActive);
                            }
                        }

                        //
                        // If we need to resolve the specifier, let's do that.
                        //

                        if (pItem.state == ActiveGatewayConfigState.not_resolved)
                        {
                            // During shutdown an unresolved record is not resolved; it is closed
                            // out and the wait is capped at 30 s.
                            if (g_bInShutdownMode)
                            {
                                pItem.state = ActiveGatewayConfigState.completed;
                                Log.WriteInfo(0x40000UL, "StatusReporting Thread loop[{0}]: GWConfig[{1}] not resolved; in ShutdownMode, marking as complete (State={2}, dwLastReport={3})", nn,  pItem.config.GatewayGUID, pItem.state, pItem.lastReport);
                                System.Threading.Interlocked.Increment(ref this.g_nGatewaysProcessed);
                                StatusReportSignalAdvancement();
                                dwWait = Math.Min(dwWait, 30000u);
                            }
                            else if (TICK_COMPARE(dwNow, pItem.lastReport) >= 0)
                            {
                                nAction = ActionCode.resolvespecifier;
                                Log.WriteInfo(0x40000UL, "StatusReporting Thread loop[{0}]: need RESOLVE for GWConfig[{1}]", nn, pItem.config.GatewayGUID);
                                break;
                            }
                            else
                            {
                                Log.WriteInfo(0x40000UL, "StatusReporting Thread loop[{0}]: {1} is not resolved, but must wait {2} ms", nn, pItem.config.GatewayGUID, pItem.lastReport - dwNow);
                                // Not yet due, so lastReport - dwNow is the remaining positive
                                // delay.
                                dwWait = Math.Min(dwWait, pItem.lastReport - dwNow);
                            }
                        }

                        //
                        // If we need to actually get on the phone, maybe we
                        // should do that.
                        //

                        if (pItem.state == ActiveGatewayConfigState.need_report)
                        {
                            // Check and see if the gateway already exists AND is the "earlier one"
                            int nsError = CheckForEarlierDuplicateGatewayConfig(pItem, nn);
                            if (nsError == (int)GWCONFIG_DUPLICATE_ENUM.DUPLICATE_DROPCONTROLCONNECTION)		// earlier existing and has a  control connection - drop it!
                            {
                                nAction = ActionCode.dropcontrolconnection;
                                pItem.state = (g_bInShutdownMode) ? ActiveGatewayConfigState.completed : ActiveGatewayConfigState.idle;
                                pItem.lastReport = dwNow;
                                Log.WriteInfo(0x40000UL, "StatusReporting Thread loop[{0}]: need to drop existing control connection for GWConfig[1]", nn, pItem.config.GatewayGUID);
                                break;
                            }
                            else if (nsError == (int)GWCONFIG_DUPLICATE_ENUM.DUPLICATE_MARKLATERASIDLE)
                            {
                                // ERROR: We already have an equivalent item in the list.
                                if (g_bInShutdownMode)
                                {
                                    Log.WriteInfo(0x40000UL, "StatusReporting Thread loop[{0}]: GWConfig[{1}] now COMPLETED, earlier GWConfig handled this GWS", nn, pItem.config.GatewayGUID);
                                    pItem.state = ActiveGatewayConfigState.completed;
                                }
                                else
                                {
                                    Log.WriteInfo(0x40000UL, "StatusReporting Thread loop[{0}]: GWConfig[{1}] now IDLE, earlier GWConfig handled this GWS", nn, pItem.config.GatewayGUID);
                                    pItem.state = ActiveGatewayConfigState.idle;
                                }
                                pItem.lastReport = dwNow;
                                // A duplicate is recorded as S_OK because the earlier record
                                // covers this gateway.
                                UpdateGWConfigWithStatus((int)ReportingModuleEventCode.connectto_result,
                                                    pGWSpecifier,
                                                    strPortProtocol,
                                                    pItem.config,
                                                    null,
                                                    null,
                                                    HRESULT.S_OK,
                                                    null,
                                                    null);

                                System.Threading.Interlocked.Increment(ref this.g_nGatewaysProcessed);
                                this.StatusReportSignalAdvancement();
                                nn++;
                                pItem = null;
                                continue;
                            }
                            else if (nsError == (int)GWCONFIG_DUPLICATE_ENUM.DUPLICATE_POSTPONE)
                            {
                                Log.WriteInfo(0x40000UL, "StatusReporting Thread loop[{0}]: GWConfig[{1}] needs status report, but earlier GWConfig is processing", nn, pItem.config.GatewayGUID);
                                // Postponed records are checked again within 60 s.
                                dwWait = Math.Min(dwWait, 60000u);
                                nn++;
                                pItem = null;
                                continue;
                            }

                            if (this.CheckForSkipGatewayConfigAtShutdown(pItem, nn))
                            {
                                Log.WriteInfo(0x40000UL, "StatusReporting Thread loop[{0}]: GWConfig[{1}] now IDLE, skipped at shutdown due to previous error", nn, pItem.config.GatewayGUID);
                                pItem.state = ActiveGatewayConfigState.idle;
                                System.Threading.Interlocked.Increment(ref this.g_nGatewaysProcessed);
                                StatusReportSignalAdvancement();
                                nn++;
                                pItem = null;
                                continue;
                            }

                            // Acts only when the record has no linked server, or when its link is
                            // a control connection. A record linked to a server that is not yet a
                            // control connection falls through to the wait below.
                            if (pItem.msgServerKey == Guid.Empty || pItem.isCtrlConnection)
                            {
                                // During shutdown the retry time is ignored so every gateway gets
                                // the shutdown report now.
                                if (TICK_COMPARE(dwNow, pItem.lastReport) >= 0 || g_bInShutdownMode)
                                {
                                    if (pItem.isCtrlConnection)
                                    {
                                        //
                                        // Make an RPC call to the connection.
                                        //

                                        nAction = ActionCode.rpctogws;
                                        pItem.state = (g_bInShutdownMode) ? ActiveGatewayConfigState.completed : ActiveGatewayConfigState.idle;
                                        pItem.lastReport = dwNow;
                                        Log.WriteInfo(0x40000UL, "StatusReporting Thread loop[{0}]: need RPC-REPORT for GWConfig[{1}]", nn, pItem.config.GatewayGUID);
                                        break;
                                    }
                                    else
                                    {
                                        nAction = ActionCode.reverseconnect;
                                        pItem.state = ActiveGatewayConfigState.idle;     // set to idle - reverse connect will signal itself
                                        pItem.lastReport = dwNow;
                                        Log.WriteInfo(0x40000UL, "StatusReporting Thread loop[{0}]: need REVERSECONNECT for GWConfig[{1}]", nn, pItem.config.GatewayGUID);
                                        break;
                                    }
                                }
                            }
                            Log.WriteInfo(0x40000UL, "StatusReporting Thread loop[{0}]: GWConfig[{1}] needs status report, but must wait {2} ms", nn, pItem.config.GatewayGUID, pItem.lastReport - dwNow);
                            // Math.Min keeps dwWait at or below its current value, so a difference
                            // that wraps to a huge unsigned number for an overdue record cannot
                            // lengthen the wait.
                            dwWait = Math.Min(dwWait, pItem.lastReport - dwNow);
                        }

                        if (pItem.state == ActiveGatewayConfigState.completed)
                        {
                            Log.WriteInfo(0x40000UL, "StatusReporting Thread loop[{0}]: GWConfig[{1}] completed, going to next item (State={2}, dwLastReport={3})", nn, pItem.config.GatewayGUID, pItem.state, pItem.lastReport);
                            // Completed records keep the wait at 30 s or less so the loop keeps
                            // checking during shutdown.
                            dwWait = Math.Min(dwWait, 30000u);
                        }
                        else
                        {
                            Log.WriteInfo(0x40000UL, "StatusReporting Thread loop[{0}]: GWConfig[{1}] idle OR not actionable, going to next item (State={2}, IsCtrlConn={3}, MsgServer=0x{4:X}, dwLastReport={5}, dwNow-dwLast={6})", 
                                          nn, pItem.config.GatewayGUID, pItem.state, pItem.isCtrlConnection, pItem.msgServerKey, pItem.lastReport, dwNow - pItem.lastReport);
                            if (this.g_bInShutdownMode)
                            {
                                Log.WriteInfo(0x40000UL, "StatusReporting Thread loop: in Shutdown mode, nGatewaysProcessed = {0}, nCreateClientAppStarted = {1}, nCreateClientAppFinished = {2}",
                                        this.g_nGatewaysProcessed, this.g_nCreateClientAppStarted, this.g_nCreateClientAppFinished);
                            }
                        }
                        nn++;
                        pItem = null;
                    }
                }

                // Step 2 runs unlocked because its calls block on network work and on callbacks
                // that take CritSec_.
                lock_CritSec.Unlock();

                Log.WriteInfo(0x40000UL, "StatusReporting Thread loop[{0}]: Processing Step 2...", nn);
                // After a break in Step 1, nn still indexes the record the action was chosen for;
                // each action then advances nn.
                switch (nAction)
                {
                    case ActionCode.dropcontrolconnection:
                        {
                            //
                            // Take down the control connection ...
                            //

                            String bstrKey = KnownGateways_[nn].config.GatewayGUID;
                            Log.WriteInfo(0x40000UL, "StatusReporting Thread loop[{0}]: drop existing control connection for GWConfig[{1}] spec={2} via {3}", nn, bstrKey, pGWSpecifier, strPortProtocol);
                            Guid gidCtrl = Guid.Empty;
                            lock_CritSec.Lock();
                            gidCtrl = KnownGateways_[nn].msgServerKey;
                            lock_CritSec.Unlock();

                            HostMessageServerManager.Instance.StopMatchingControlConnectionsById(gidCtrl);

                            nn++;
                        }
                        break;
                    case ActionCode.resolvespecifier:
                        {
                            //
                            // Resolve the specifier.
                            //

                            Log.WriteInfo(0x40000UL, "StatusReporting Thread loop[{0}]: resolve GWSpecifier spec={1}", nn, pGWSpecifier);
                            hr = ResolveGatewaySpecifier(this.KnownGateways_[nn], pKey, pProtocol, pGWSpecifier);

                            //
                            // If success, the state will be marked STATE_NEED_REPORT.  Otherwise, the timer will be marked
                            // way out there.
                            //

                            nn++;   // advance to the next item on the next pass through the loop
                        }
                        break;

                    case ActionCode.reverseconnect:
                        {
                            //
                            // Do the reverse connect
                            //

                            Log.WriteInfo(0x40000UL, "StatusReporting Thread loop[{0}]: start Reverse Connection spec={1} via {2}", nn, pGWSpecifier, pProtocol);

                            hr = StartReverseConnect(this.KnownGateways_[nn], pKey, pProtocol, pGWSpecifier);

                            nn++;   // advance to the next item on the next pass through the loop
                        }
                        break;
                    case ActionCode.rpctogws:
                        {
                            //
                            // We're already connected - just send a poke over the
                            // connection.
                            //

                            Log.WriteInfo(0x40000UL, "StatusReporting Thread loop[{0}]: send RPC StatusRequest spec={1} via {2}", nn, pGWSpecifier, pProtocol);
                            hr = SendRpcToGateway(this.KnownGateways_[nn], pKey, pProtocol, pGWSpecifier);

                            if (HRESULT.FAILED(hr))
                            {
                                Log.WriteInfo(0x40000UL, "StatusReporting Thread loop[{0}]: send RPC StatusRequest spec={1} FAILED hr=0x{2:X}", nn, pGWSpecifier, hr);
                                this.KnownGateways_[nn].state = ActiveGatewayConfigState.need_report;
                                // A failed RPC leaves the record due again 60 s after the time set
                                // in Step 1.
                                this.KnownGateways_[nn].lastReport += 60000;
                            }

                            nn++;   // advance to the next item on the next pass through the loop
                        }
                        break;

                    case ActionCode.wait: 
                        {
                            Log.WriteInfo(0x40000UL, "StatusReporting Thread loop[{0}]: wait for event (up to {1} ms)", nn, dwWait);
                            //
                            // Report that the thread is going to wait.
                            //

                            Fire_OnStatusReportingProgressEvent((int) ReportingModuleEventCode.idle, "");
                            int wrc = EventWaitHandle.WaitAny(new EventWaitHandle[] { g_hEvent_StopThread, g_hEvent_Shutdown, g_hEvent_ReportToGateways, g_hEvent_Reinitialize }, (int) dwWait);
                            // WaitAny consumed the auto-reset Reinitialize signal, so it is set
                            // again for the WaitOne check at the top of the loop.
                            if (wrc == 3)
                            {
                               Log.WriteInfo(0x40000UL, "StatusReporting Thread loop: woke up for Reinitialize!");
                               g_hEvent_Reinitialize.Set();     // and carry on
                            }
                            else
                            {
                                string result;
                                switch (wrc)
                                {
                                    case 0:
                                        result = "StopThread";
                                        break;
                                    case 1:
                                        result = "Shutdown";
                                        break;
                                    case 2:
                                        result = "ReportToGateways";
                                        break;
                                    // 258 is WaitHandle.WaitTimeout, returned when dwWait elapses
                                    // with no event.
                                    case 258:
                                        result = "Timeout";
                                        break;

                                    default:
                                        result = string.Format("dwrc={0} [0x{1:X}]", wrc, wrc);
                                        break;
                                }
                                Log.WriteInfo(0x40000UL, "StatusReporting Thread loop: woke up for {0}", result);
                            }
                            // Any wake-up restarts the scan at the first record.
                            nn = 0; // start from the top ...
                        }
                        break;
                }

                // Update the Session Manager parameters
                UpdateSharedMemoryWithBestInfo();

                Log.WriteInfo(0x40000UL, "StatusReporting Thread loop[{0}]: Bottom of loop.  Returning to top...", nn);
            }	// loop

            //
            // Do final cleanup.
            //
            UpdateGatewayDatabase(false);
            Log.WriteInfo(0x40000UL, "CStatusReportingThreadClass::Thread exiting");
            return (0);
        }
        #endregion

        #region Utility methods to support the StatusReporting implementation 

        /// <summary>
        /// Scans records before index nnNdx with the same GatewayGUID (exact comparison) and
        /// returns 0 or a GWCONFIG_DUPLICATE_ENUM value. An earlier record that holds a control
        /// connection, or that is idle or completed, unlinked and successful, makes this one drop
        /// its control connection if it has one, or otherwise be marked idle; either ends the scan.
        /// An earlier record with a linked server, or one still busy while this one holds a control
        /// connection, gives POSTPONE and the scan continues.
        /// </summary>
        private int CheckForEarlierDuplicateGatewayConfig(ActiveGatewayConfig pItem, int nnNdx)
        {
            int ret = 0;
            string wszGWSpecifier = pItem.config.GatewayGUID;
            for (int nnItem = 0; nnItem < nnNdx && nnItem < this.KnownGateways_.Count; nnItem++)
            {
                ActiveGatewayConfig pOtherItem = this.KnownGateways_[nnItem];
                string wszOtherGWSpecifier = pOtherItem.config.GatewayGUID;
                if (wszGWSpecifier == wszOtherGWSpecifier)
                {
                    int dwLastStatus = pOtherItem.config.LastStatus;

                    if (pOtherItem.isCtrlConnection ||                                                                  // new control connection should win early
                            (
                            (
                                pOtherItem.state == ActiveGatewayConfigState.idle ||
                                pOtherItem.state == ActiveGatewayConfigState.completed
                            ) && 
                                pOtherItem.msgServerKey == Guid.Empty &&
                                HRESULT.SUCCEEDED(dwLastStatus)
                            ))
                    {
                        if (pItem.isCtrlConnection)
                        {
                            Log.WriteInfo(0x40000UL, "StatusReporting: CheckForEarlierDuplicateGatewayConfig GWConfig[{0}] triggered control connection drop due to GWConfig[{1}]",
                                        pItem.config.GatewayGUID, pOtherItem.config.GatewayGUID);
                            // Math.Max keeps the largest value reported so far, including a
                            // POSTPONE recorded for an earlier record.
                            ret = System.Math.Max(ret, (int) GWCONFIG_DUPLICATE_ENUM.DUPLICATE_DROPCONTROLCONNECTION);
                            break;
                        }
                        else
                        {
                            Log.WriteInfo(0x40000UL, "StatusReporting: CheckForEarlierDuplicateGatewayConfig GWConfig[{0}] marked idle due to GWConfig[{1}]",
                                        pItem.config.GatewayGUID, pOtherItem.config.GatewayGUID );
                            ret = System.Math.Max(ret, (int) GWCONFIG_DUPLICATE_ENUM.DUPLICATE_MARKLATERASIDLE);
                            break;
                        }
                    }
                    else if (pOtherItem.msgServerKey != Guid.Empty)
                    {
                        Log.WriteInfo(0x40000UL, "StatusReporting: CheckForEarlierDuplicateGatewayConfig GWConfig[{0}] postponed due to GWConfig[{1}]: has MsgServer id=0x{2:X}",
                                  pItem.config.GatewayGUID, pOtherItem.config.GatewayGUID, pOtherItem.msgServerKey);
                        ret = System.Math.Max(ret, (int) GWCONFIG_DUPLICATE_ENUM.DUPLICATE_POSTPONE);
                    }
                    else if (pItem.isCtrlConnection && (pOtherItem.state != ActiveGatewayConfigState.idle && pOtherItem.state != ActiveGatewayConfigState.completed))
                    {
                        Log.WriteInfo(0x40000UL, "StatusReporting: CheckForEarlierDuplicateGatewayConfig GWConfig[{0}] postponed due to GWConfig[{1}]: will reevaluate this control connection",
                                        pItem.config.GatewayGUID, pOtherItem.config.GatewayGUID);
                        ret = System.Math.Max(ret, (int) GWCONFIG_DUPLICATE_ENUM.DUPLICATE_POSTPONE);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// During shutdown, a record whose last status is a failure is skipped instead of
        /// contacted. nnNdx is not used.
        /// </summary>
        private bool CheckForSkipGatewayConfigAtShutdown(ActiveGatewayConfig pItem, int nnNdx)
        {
            if (g_bInShutdownMode)
            {
                int dwLastStatus = pItem.config.LastStatus;
                if (HRESULT.FAILED(dwLastStatus))
                {
                    return true;
                }
            }
            return false;
        }

#endregion

    }
}
