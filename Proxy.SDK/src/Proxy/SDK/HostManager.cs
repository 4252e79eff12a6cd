/*
 * Wraps a ProxyHA connection object. It connects to a host through a gateway and tracks connection
 * state from eight ProxyHA callbacks, which it re-raises as its own events. It caches the host
 * settings object, the gateway config list, the parsed permission set and the access-rights name
 * map. Each cache is guarded by a static lock and is reloaded when it is null, when the caller
 * forces it, or when a change notification flags it stale. GetHostSettings turns these caches into
 * a HostSetting entity, and SetHostSettings writes one group of edited values back wherever
 * permission and lock flags allow. ClearObjects resets all cached state and runs before every
 * connect, so nothing from a previous host survives; most pass-through calls wrap failures in
 * ProxySDKException with the HResult.
 */
#pragma warning disable SA1205
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Proxy.Common.Enums;
using Proxy.Entity.Common;
using Proxy.Entity.Web;
using Proxy.Interface.Log;
using Proxy.Log;
using Proxy.PrxException;
using ProxySDKv10;
using ProxyCertError = Proxy.Entity.Web.ProxyCertError;
using ProxySecurityType = ProxySDKv10.ProxySecurityType;
using CertErrorAction = ProxySDKv10.CertErrorAction;
using HostReportType = ProxySDKv10.HostReportType;
using ProxyAccessRightType = ProxySDKv10.ProxyAccessRightType;
using HostAccess = ProxySDKv10.HostAccess;

namespace Proxy.SDK
{
    /// <summary>
    /// HostManager Class
    /// </summary>
    public sealed class HostManager
    {
        #region "Private Variables"
        private const int DELETE = 0x00010000;
        /// <summary>
        /// This mask and the two after it are tested against the maxAccess masks of the settings,
        /// admin, service and TS-users security objects in ParseHostPermissions. They set the read,
        /// write and take-ownership flags for each object's permissions.
        /// </summary>
        private const int READ_DAC = 0x00020000;
        private const int WRITE_DAC = 0x00040000;
        private const int WRITE_OWNER = 0x00080000;
        private const int SYNCHRONIZE = 0x00100000;

        /// <summary>
        /// Static, so one lock is shared by every HostManager instance in the process: a settings
        /// read in one instance waits for a read or clear in another. It guards the
        /// check-and-reload steps of ReadHostSettings, ReadHostPermission and ReadGatewayConfig,
        /// the reset in ClearObjects, and the gateway flag set in onHostStatusReportProgress.
        /// </summary>
        private static object syncObj = new object();

        /// <summary>
        /// The SDK connection object. It is created once in the constructor and never replaced, so
        /// the callbacks subscribed there stay attached across every disconnect and reconnect.
        /// ClearObjects leaves it untouched.
        /// </summary>
        private ProxyHA m_ProxyHA;
        /// <summary>
        /// Cached settings object. A null value makes the next ReadHostSettings fetch it again. It
        /// holds either the normal settings or the terminal-services template settings, depending
        /// on the mode passed when it was fetched.
        /// </summary>
        private IProxyHostSettings m_HostSettings;
        /// <summary>
        /// Selects which settings variant is read. Only GetHostSettings sets it, and only after its
        /// read succeeds; ClearObjects resets it to false. It also feeds ProtocolsEditable in
        /// ParseHostPermissions and the IsTSTemplateMode and date fields filled by
        /// SetGatewayConfigProperties.
        /// </summary>
        private bool m_IsTSTemplateMode;
        /// <summary>
        /// Gateway list taken from the cached settings object. ReadGatewayConfig replaces it when
        /// it is null, when a reload is forced, or when m_RefreshGatewayConfigs is set.
        /// ClearObjects nulls it.
        /// </summary>
        private IProxyGatewayConfigs m_HostGatewayConfigs;
        /// <summary>
        /// Logger captured at construction. Several methods log through LogManager.SymeVio directly
        /// instead, so both paths are in use.
        /// </summary>
        private ISymeVio m_SymeVio;
        private HostSettingHelper m_SettingHelper;
        private CommonHelper m_Helper;
        /// <summary>
        /// Holds the readable message built by the connect-failure or disconnect handler, a base
        /// error text followed by the code in hex. HostConnectError exposes it, and ClearObjects
        /// empties it.
        /// </summary>
        private string m_HostConnectError;
        /// <summary>
        /// The raw HResult from the last connect failure or disconnect; ClearObjects sets it to 0.
        /// </summary>
        private int m_HostConnectErrorCode;
        /// <summary>
        /// Moves to Connecting on progress, then to Connected or ConnectError. DisConnectFromHost
        /// sets Disconnecting, and ClearObjects or the disconnect callback set NotConnected. It is
        /// read and written without the lock.
        /// </summary>
        private HostConnectedState m_ConnectedState;

        /// <summary>
        /// True while this instance is writing settings or adding a license. While it is set,
        /// onSettingsChanged discards every notification, so the instance's own writes do not mark
        /// the caches stale. The finally block in SetHostSettings and ClearObjects set it back to
        /// false.
        /// </summary>
        private bool m_IgnoreUpdateNotifications;
        /// <summary>
        /// Maps a security-type name, plain or with a "General" or "Description" suffix, to a table
        /// from right bitmask to right name. AddHostRights fills it, and ReadEnumerations and
        /// ClearObjects empty it in place.
        /// </summary>
        private Dictionary<string, Dictionary<int, string>> m_HostRightsEnum;
        /// <summary>
        /// Permissions parsed from the cached settings. A null value makes ReadHostPermission parse
        /// them again. It is nulled on every ClearObjects and on a template-mode switch in
        /// GetHostSettings.
        /// </summary>
        private ProxyHostPermission m_ProxyHostPermission;

        /// <summary>
        /// Set by onSettingsChanged when another party changes a setting. ReadHostSettings clears
        /// it, but only after it has fetched a new object.
        /// </summary>
        private bool m_RefreshSettings;
        /// <summary>
        /// Set by settings notifications, by host status activity 0 and by local gateway adds,
        /// deletes and updates in SetHostSettings. ReadGatewayConfig clears it after a reload.
        /// CheckReloadHostSettings reports it but does not clear it.
        /// </summary>
        private bool m_RefreshGatewayConfigs;
        /// <summary>
        /// Set by DisconnectAllMasterConnections. It is cleared when a connect succeeds, when
        /// CheckReloadHostSettings reports the terminate, or by ClearObjects.
        /// </summary>
        private bool m_TerminateConnectionCalled;
        #endregion "Private Variables"

        /// <summary>
        /// Builds the helpers and an empty rights map, then subscribes to the ProxyHA callbacks. No
        /// connection is started here; ConnectToHost starts one, and the result arrives through the
        /// callbacks wired below.
        /// </summary>
        public HostManager()
        {
            this.m_SymeVio = LogManager.SymeVio;
            this.m_SettingHelper = new HostSettingHelper();
            this.m_Helper = new CommonHelper();
            this.m_HostRightsEnum = new Dictionary<string, Dictionary<int, string>>();
            // Starts in the same state that ClearObjects restores, so a new manager and a cleared
            // one look the same to callers.
            this.m_ConnectedState = HostConnectedState.NotConnected;

            // The handlers are attached right after creation, so any callback ProxyHA raises
            // reaches them.
            this.m_ProxyHA = new ProxyHA();
            // Each handler updates this manager's state first and raises its public event
            // afterwards, so subscribers that read ConnectedState or HostConnectError inside the
            // event see the new values.
            this.m_ProxyHA.onConnectSucceeded += this.m_ProxyHA_onConnectSucceeded;
            this.m_ProxyHA.onConnectProgress += this.m_ProxyHA_onConnectProgress;
            this.m_ProxyHA.onConnectFailed += this.m_ProxyHA_onConnectFailed;
            this.m_ProxyHA.onDisconnect += this.m_ProxyHA_onDisconnect;
            this.m_ProxyHA.onTestGatewayConnectionReport += this.m_ProxyHA_onTestGatewayConnectionReport;
            this.m_ProxyHA.onHostStatusReportProgress += this.m_ProxyHA_onHostStatusReportProgress;
            this.m_ProxyHA.onSettingsChanged += this.m_ProxyHA_onSettingsChanged;
            this.m_ProxyHA.onHostReportChanged += this.m_ProxyHA_onHostReportChanged;
        }

        #region "Public Enumerations"

        #region "Events"

        /// <summary>
        /// Public handler signatures. The failure and disconnect events carry the HResult, the
        /// gateway test event carries protocol, gateway, HResult, reason text and an optional
        /// certificate error, and the success and sys-info events carry plain EventArgs.
        /// </summary>
        public delegate void ProxyConnectSucceededHandler(object sender, EventArgs e);

        public delegate void ProxyConnectFailedHandler(object sender, ProxyEventArgs e);

        public delegate void ProxyGwyTestConnectiondHandler(object sender, ProxyTestConnectionEventArgs e);

        public delegate void ProxyDisconnectHandler(object sender, ProxyEventArgs e);

        public delegate void SysInfoCompleteHandler(object sender, EventArgs e);

        /// <summary>
        /// Each event is null-checked before it is raised, so an event with no subscribers is
        /// simply skipped. All of them are raised from within the ProxyHA callback handlers below.
        /// </summary>
        public event ProxyConnectSucceededHandler ProxyConnectSucceededEvent;

        public event ProxyConnectFailedHandler ProxyConnectFailedEvent;

        public event ProxyGwyTestConnectiondHandler ProxyGwyTestConnectiondEvent;

        public event ProxyDisconnectHandler ProxyDisconnectEvent;

        public event SysInfoCompleteHandler SysInfoCompleteEvent;

        #endregion "Events"

        #endregion "Public Enumerations"

        #region "ProxyHA Class Re-publish"

        /// <summary>
        /// Exposes the underlying SDK object so callers can reach members not wrapped here. Calls
        /// made through it bypass this manager's caches and refresh flags.
        /// </summary>
        public ProxyHA ProxyHA
        {
            get { return this.m_ProxyHA; }
        }
        #endregion

        #region "Public Properties"
        /// <summary>
        /// GetStationName
        /// </summary>
        /// <returns></returns>
        public string StationName
        {
            // Reads through the settings cache. The first access after a connect or ClearObjects
            // fetches a fresh settings object; later accesses return the cached name until a
            // change notification or a mode switch forces a reload.
            get
            {
                return this.ReadHostSettings().stationName;
            }
        }

        public string HostKey
        {
            // The host key is the settings object's workstationID, read through the same cache as
            // StationName.
            get { return this.ReadHostSettings().workstationID; }
        }

        /// <summary>
        /// GetConnectionStatus
        /// </summary>
        /// <returns></returns>
        public HostConnectedState ConnectedState
        {
            // Reflects the last callback or connect or disconnect call. It is not polled from
            // ProxyHA, so it only changes when one of those runs.
            get { return this.m_ConnectedState; }
        }

        public string HostConnectError
        {
            get { return this.m_HostConnectError; }
        }

        public int HostConnectErrorCode
        {
            get { return this.m_HostConnectErrorCode; }
        }

        public Dictionary<string, Dictionary<int, string>> HostRightsList
        {
            // Returns the live dictionary, not a copy. A caller holding it sees it emptied and
            // refilled whenever a connect succeeds or the template mode changes.
            get { return this.m_HostRightsEnum; }
        }

        public ProxyHostPermission HostPermission
        {
            // Parses permissions on the first read after a connect or mode switch, which may also
            // fetch the settings object. Later reads return the cached instance.
            get { return this.ReadHostPermission(); }
        }
        #endregion "Public Properties"

        #region "Private"
        #region "Event Method Handling"

        #region "IProxyHAStatus Event Handlers"

        /// <summary>
        /// Connect status event handler
        /// </summary>
        private void m_ProxyHA_onConnectSucceeded()
        {
            // Runs when ProxyHA reports a completed connect. The public success event is raised
            // last, after the rights map has been rebuilt and report notifications have been
            // enabled, so subscribers can read HostRightsList and HostPermission straight away.
            this.m_SymeVio.WriteInfo("m_ProxyHA_onConnectSucceeded, connection to host successful");

            // We are now connected, set flag and raise event
            this.m_ConnectedState = HostConnectedState.Connected;

            // Check the enumerations while we are here..
            var hostSettings = this.ReadHostSettings();
            // Rights lists are rebuilt on every connect, because ClearObjects emptied them when
            // the connect began.
            this.ReadEnumerations(hostSettings);
            // TS-user rights are added only when the host reports terminal-services settings
            // support. Otherwise the sectypeHostTSUsers keys are absent from HostRightsList.
            if (hostSettings[SupportedSettings.supportTSSettings] != 0)
            {
                this.ReadTSUsersEnumerations(hostSettings);
            }

            // After connecting, ask the host to send report notifications; these drive
            // SysInfoCompleteEvent through onHostReportChanged.
            this.m_ProxyHA.enableChangeNotifications(HostNotification.hostnotifyReports, -1, string.Empty, 1);

            // The connection is live again, so a terminate requested earlier must not trigger a
            // reload in CheckReloadHostSettings.
            this.m_TerminateConnectionCalled = false;

            if (this.ProxyConnectSucceededEvent != null)
            {
                // Raised with null EventArgs, so subscribers must not dereference the argument.
                this.ProxyConnectSucceededEvent(this, null);
            }
        }

        /// <summary>
        /// Connect in progress event handler
        /// </summary>
        /// <param name="hr">HResult Error Code</param>
        private void m_ProxyHA_onConnectProgress(int hr)
        {
            //// Update status, no need to raise event at this stage
            this.m_ConnectedState = HostConnectedState.Connecting;

            // The progress code is logged in decimal, while the failure and disconnect handlers
            // log theirs in hex.
            this.m_SymeVio.WriteInfo("Received Host onConnectProgress event: {0}", hr);
        }

        /// <summary>
        /// On Connect failed event handler
        /// </summary>
        /// <param name="hr">HResult Error Code</param>
        private void m_ProxyHA_onConnectFailed(int hr)
        {
            // We didn't make it, not connected
            this.m_ConnectedState = HostConnectedState.ConnectError;

            // Logged as an error before the stored message is rebuilt, so the log shows the raw
            // code even if the message lookup fails.
            this.m_SymeVio.WriteError("Received Host onConnectFailed event: 0x{0:x}", hr);
            // The readable message and the hex code are stored for callers polling
            // HostConnectError as well as passed with the event.
            this.m_HostConnectError = GatewayHelper.GetProxyErrorInfo(hr) + string.Format(" Error code: 0x{0:x}", hr);
            // For example, hr -2147467259 is stored as that int, while the message ends with "
            // Error code: 0x80004005", because the x format prints the int's two's-complement
            // bits.
            this.m_HostConnectErrorCode = hr;

            if (this.ProxyConnectFailedEvent != null)
            {
                // The args carry the same text stored in HostConnectError, so subscribers and
                // pollers see one message.
                this.ProxyConnectFailedEvent(this, new ProxyEventArgs(hr, this.m_HostConnectError));
            }
        }

        /// <summary>
        /// On Disconnect event handler
        /// </summary>
        /// <param name="hr">HResult Error Code</param>
        private void m_ProxyHA_onDisconnect(int hr)
        {
            // We were disconnected
            this.m_ConnectedState = HostConnectedState.NotConnected;

            // The disconnect code and message are stored for pollers of HostConnectError, but the
            // event below passes an empty message and only the code.
            this.m_SymeVio.WriteError("Received Host onDisconnect event: 0x{0:x}", hr);
            this.m_HostConnectError = GatewayHelper.GetProxyErrorInfo(hr) + string.Format(" Error code: 0x{0:x}", hr);
            this.m_HostConnectErrorCode = hr;
            if (this.ProxyDisconnectEvent != null)
            {
                // Subscribers that need the readable text should read HostConnectError; this
                // argument is always string.Empty.
                this.ProxyDisconnectEvent(this, new ProxyEventArgs(hr, string.Empty));
            }
        }

        /// <summary>
        /// On Test Gateway Connection report event handler
        /// </summary>
        /// <param name="bstrProtocol">string</param>
        /// <param name="bstrGatewayStationSpecifier">string</param>
        /// <param name="hr">HResult Error Code</param>
        /// <param name="pCertError">IProxyCertError</param>
        private void m_ProxyHA_onTestGatewayConnectionReport(string bstrProtocol, string bstrGatewayStationSpecifier, int hr, IProxyCertError pCertError)
        {
            // When nothing subscribes, the handler does no work at all, including the certificate
            // lookup and message building.
            if (this.ProxyGwyTestConnectiondEvent != null)
            {
                string hrReason = string.Empty;
                // A zero hr is success and gives an empty reason.
                if (hr != 0)
                {
                    // For example, hr 1 gives the looked-up text followed by " Error code: 0x1".
                    hrReason = GatewayHelper.GetProxyErrorInfo(hr) + string.Format(" Error code: 0x{0:x}", hr);
                }

                // Without a certificate error the event carries a null cert argument. Otherwise
                // the certificate details are copied into the SDK entity.
                if (pCertError == null)
                {
                    // The protocol and station specifier are passed through unchanged, so
                    // subscribers can match the report to the gateway they tested.
                    this.ProxyGwyTestConnectiondEvent(this, new ProxyTestConnectionEventArgs(bstrProtocol, bstrGatewayStationSpecifier, hr, hrReason, null));
                    return;
                }

                // GatewayKey and Locale stay empty here, unlike SetGatewayConfigProperties, which
                // fills them for gateways already stored on the host. The action is passed as its
                // int value, and the certificate data is expanded by the setting helper.
                this.ProxyGwyTestConnectiondEvent(
                    this,
                    new ProxyTestConnectionEventArgs(
                        bstrProtocol,
                        bstrGatewayStationSpecifier,
                        hr,
                        hrReason,
                        new ProxyCertError()
                        {
                            GatewayName = bstrGatewayStationSpecifier,
                            GatewayKey = string.Empty,
                            Locale = string.Empty,
                            CertName = pCertError.cert.name,
                            CertData = pCertError.cert.data,
                            CertThumbprint = pCertError.cert.thumbprint,
                            Encoding = pCertError.cert.encoding,
                            CertAction = (int)pCertError.action,
                            CertErrorCode = pCertError.error,
                            CertErrorDescription = GatewayHelper.GetProxyErrorInfo(pCertError.error),
                            CertificateData = this.m_SettingHelper.GetCertificateData(pCertError.cert.data)
                        }));
            }
        }

        #endregion "IProxyHAStatus Event Handlers"

        #region "IProxyHAControl Event Handlers"

        /// <summary>
        /// On Host status report progress event handler
        /// </summary>
        /// <param name="nActivity">int</param>
        /// <param name="bstrInformation">string</param>
        private void m_ProxyHA_onHostStatusReportProgress(int nActivity, string bstrInformation)
        {
            // The lock orders this write after any reload already running in ReadGatewayConfig.
            // The flag therefore cannot be cleared after this set by a reload that started before
            // it, and the next read picks up the new gateway.
            lock (syncObj)
            {
                // Activity 0 marks the gateway list for reload; other activities are ignored.
                if (nActivity == 0)
                {
                    // When a getGatewayConfigs call occurs, if the gateway looks like is transient (not registered by host)
                    // it is automatically added to list of gateways. In this case, set m_refreshGatewayConfigs = true
                    // because the new transient gateway will not be refreshed otherwise due to no listener for newly created objects
                    this.m_RefreshGatewayConfigs = true;
                }
            }
        }

        /// <summary>
        /// Receives the dispid of the changed setting and decides which caches to flag stale.
        /// Nothing is reloaded here; the next read does the work.
        /// </summary>
        private void m_ProxyHA_onSettingsChanged(int dispid)
        {
            // Dispids 91 and 92 never mark anything for refresh. Every other notification is
            // ignored while this instance is writing settings itself, so its own changes do not
            // invalidate the cache mid-write.
            if (!this.m_IgnoreUpdateNotifications && (dispid != 91 && dispid != 92))
            {
                // Only notifications that pass the filter are logged.
                LogManager.SymeVio.WriteDebug("m_ProxyHA_onSettingsChanged - Parameters - dispid: {0}, IgnoreUpdateNotifications: {1}", dispid, this.m_IgnoreUpdateNotifications);
                // Reading the permission may parse it first, which can fetch the settings object
                // inside this callback.
                if (this.ReadHostPermission().HostsettingsReadGatewayConfigs)
                {
                    LogManager.SymeVio.WriteDebug("m_ProxyHA_onSettingsChanged - setting m_RefreshGatewayConfigs to true");
                    this.m_RefreshGatewayConfigs = true;
                }

                // 93 and 95 does not change any setting. These notifications are triggered on Gateway registration change
                if (dispid != 93 && dispid != 95)
                {
                    // Any dispid other than 91, 92, 93 and 95 marks the settings stale, so the
                    // next ReadHostSettings fetches them again. For example, dispid 94 sets both
                    // flags, while dispid 93 sets only the gateway flag.
                    this.m_RefreshSettings = true;
                }
            }
        }

        /// <summary>
        /// pHostReport is not read; the handler reacts only to the flag bits.
        /// </summary>
        private void m_ProxyHA_onHostReportChanged(HostReportProperty eFlags, IProxyHAHostReport pHostReport)
        {
            // The flag is tested as a bit, so a notification that combines the added flag with
            // other flags still raises the event, while one without it is ignored.
            if ((eFlags & HostReportProperty.hostreportAdded) == HostReportProperty.hostreportAdded)
            {
                if (this.SysInfoCompleteEvent != null)
                {
                    // Raised only when a report is added, with null sender and args.
                    this.SysInfoCompleteEvent(null, null);
                }
            }
        }
        #endregion "IProxyHAControl Event Handlers"
        #endregion "Event Method Handling"

        #region "Read, Initialize, and Clear Data"

        /// <summary>
        /// Read Host Settings
        /// </summary>
        /// <returns>IProxyHostSettings</returns>
        private IProxyHostSettings ReadHostSettings()
        {
            // Uses the current template mode and never forces a reload, so callers get the cached
            // object unless it is missing or flagged stale.
            return this.ReadHostSettings(this.m_IsTSTemplateMode, false);
        }

        /// <summary>
        /// Read Host Settings
        /// </summary>
        /// <param name="templateMode">boolean</param>
        /// <param name="overWrite">boolean</param>
        /// <returns>IProxyHostSettings</returns>
        private IProxyHostSettings ReadHostSettings(bool templateMode, bool overWrite)
        {
            // Copied out inside the lock so the value returned is the one chosen by this call,
            // even if another thread replaces the field right after.
            IProxyHostSettings settings = null;
            lock (syncObj)
            {
                // A non-short-circuit OR is used; all three operands are plain bool reads, so the
                // result equals "||". The cached object is replaced when nothing is cached yet,
                // the caller forces it, or a change notification has flagged it stale.
                if (this.m_HostSettings == null | overWrite | this.m_RefreshSettings)
                {
                    // The refresh flag is logged before it is cleared below, so the log shows why
                    // a reload happened.
                    LogManager.SymeVio.WriteDebug("ReadHostSettings - Reading host settings from PrxHA. Parameters - templateMode: {0}, overWrite: {1}, RefreshSettings: {2}", templateMode, overWrite, this.m_RefreshSettings);
                    if (templateMode)
                    {
                        // Template mode reads the terminal-services template settings instead of
                        // the live ones. Everything derived from this object, including gateway
                        // configs and permissions, follows the same variant.
                        this.m_HostSettings = this.m_ProxyHA.settingsForTerminalServices;
                    }
                    else
                    {
                        this.m_HostSettings = this.m_ProxyHA.settings;
                    }

                    // The stale flag is cleared only after a new object has been fetched. If the
                    // fetch throws, the flag stays set and the next call retries.
                    if (this.m_RefreshSettings)
                    {
                        this.m_RefreshSettings = false;
                    }
                }

                // When no reload was needed, this is the object cached by an earlier call.
                settings = this.m_HostSettings;
            }

            // Logged outside the lock to keep the locked section short.
            LogManager.SymeVio.WriteDebug("ReadHostSettings - returning settings object");
            return settings;
        }

        /// <summary>
        /// Returns true when the gateway list is flagged stale, or when a terminate was requested
        /// and the host has since left the running-connected state. It does not clear the gateway
        /// flag, which only ReadGatewayConfig clears, so it keeps returning true until the list is
        /// read again.
        /// </summary>
        public bool CheckReloadHostSettings()
        {
            // Read without the lock, so a flag set concurrently may be seen on the next call
            // instead.
            bool reloadSettings = this.m_RefreshGatewayConfigs;
            // A terminate counts as finished once the host is no longer running-connected. The
            // flag is cleared so the reload is reported only once.
            if (this.m_TerminateConnectionCalled && this.m_ProxyHA.status.runState != HostState.stateRunningConnected)
            {
                // For example, after DisconnectAllMasterConnections, while runState is still
                // stateRunningConnected this returns only the gateway flag; the first call after
                // runState changes returns true and clears the terminate flag.
                reloadSettings = true;
                this.m_TerminateConnectionCalled = false;
            }

            // Polling callers should reload settings when this is true.
            return reloadSettings;
        }

        /// <summary>
        /// ReadHostPermission
        /// </summary>
        /// <returns>ProxyHostPermission</returns>
        private ProxyHostPermission ReadHostPermission()
        {
            // Copied out under the lock like ReadHostSettings.
            ProxyHostPermission proxyHostPermission = null;
            lock (syncObj)
            {
                // Permissions are parsed once per connection and mode. ClearObjects or a mode
                // switch resets them to null so the next read parses the current settings again.
                if (this.m_ProxyHostPermission == null)
                {
                    // Parsing happens inside the lock and calls ReadHostSettings, which takes the
                    // same lock again. C# Monitor locks are reentrant, so this nested lock does
                    // not block.
                    LogManager.SymeVio.WriteDebug("ReadHostPermission - Parseing Host Permissions.");
                    this.m_ProxyHostPermission = this.ParseHostPermissions(this.ReadHostSettings());
                }

                // The same instance is returned until it is reset, so callers share one
                // ProxyHostPermission object.
                proxyHostPermission = this.m_ProxyHostPermission;
            }

            LogManager.SymeVio.WriteDebug("ReadHostPermission - returning hostPermission object");
            // A parse failure throws out of this method and leaves the field null, so the next
            // call parses again.
            return proxyHostPermission;
        }

        /// <summary>
        /// ReadGatewayConfig
        /// </summary>
        /// <param name="overWrite">boolean</param>
        /// <returns>IProxyGatewayConfigs</returns>
        private IProxyGatewayConfigs ReadGatewayConfig(bool overWrite)
        {
            // The flag values are logged before the lock, so they may differ from what the locked
            // check then sees.
            IProxyGatewayConfigs gatewayConfigs = null;

            LogManager.SymeVio.WriteDebug("ReadGatewayConfig - Parameters. RefreshGatewayConfigs: {0}, overWrite: {1}.", this.m_RefreshGatewayConfigs, overWrite);

            lock (syncObj)
            {
                // Same rule as ReadHostSettings: reload when empty, forced, or flagged by a
                // notification or by a local add, delete or update of a gateway.
                if (this.m_HostGatewayConfigs == null | overWrite | this.m_RefreshGatewayConfigs)
                {
                    // The configs are always taken from the current settings object, so a
                    // template-mode switch also changes which gateway list is read.
                    this.m_HostGatewayConfigs = this.ReadHostSettings().getGatewayConfigs();
                    // Logs the count of the newly read list. If getGatewayConfigs throws, the old
                    // list stays cached and the flag stays set.
                    LogManager.SymeVio.WriteDebug("ReadGatewayConfig - Reading Gateway configs from settings object. Config Count {0}.", this.m_HostGatewayConfigs.Count);

                    if (this.m_RefreshGatewayConfigs)
                    {
                        LogManager.SymeVio.WriteDebug("ReadGatewayConfig - setting m_RefreshGatewayConfigs to false.");
                        // Cleared only after the fetch succeeded, so a failing reload is retried
                        // on the next read.
                        this.m_RefreshGatewayConfigs = false;
                    }
                }

                // Callers share this collection object; GetGatewayConfigs wraps its items in new
                // entities rather than returning it.
                gatewayConfigs = this.m_HostGatewayConfigs;
            }

            LogManager.SymeVio.WriteDebug("ReadGatewayConfig - return GatewayConfigs");

            // Returned outside the lock, so a concurrent reload may replace the cached field while
            // the caller iterates this object.
            return gatewayConfigs;
        }

        /// <summary>
        /// Connect to Host
        /// </summary>
        /// <param name="gwyProtocol">string</param>
        /// <param name="gwyStationSpecifier">string</param>
        /// <param name="hostKey">string</param>
        /// <param name="accountName">string</param>
        /// <param name="password">string</param>
        public void ConnectToHost(string gwyProtocol, string gwyStationSpecifier, string hostKey, string accountName, string password)
        {
            // Cached state from a previous host is dropped before connecting, so nothing stale is
            // served while the connection is made.
            this.ClearObjects();
            // The password is sent after a fixed token prefix and a "|" separator.
            this.m_ProxyHA.connectToHostViaGateway(gwyProtocol, gwyStationSpecifier, hostKey, "[<Token>]|" + password, null);
            // Logged after the call returns; the outcome of the connect arrives later through the
            // onConnect callbacks, which set ConnectedState.
            this.m_SymeVio.WriteInfo("Init connection to Host with HostKey: {0}", hostKey);
        }

        /// <summary>
        /// Connect to Host
        /// </summary>
        /// <param name="gwyProtocol">string</param>
        /// <param name="gwyStationSpecifier">string</param>
        /// <param name="hostKey">string</param>
        /// <param name="accountName">string</param>
        /// <param name="password">string</param>
        /// <param name="hostUserName">string</param>
        /// <param name="hostUserPwd">string</param>
        public void ConnectToHost(string gwyProtocol, string gwyStationSpecifier, string hostKey, string accountName, string password, string hostUserName, string hostUserPwd)
        {
            // As in the simpler overload, cached data from a previous host is dropped first.
            this.ClearObjects();
            // Format slot {0} (accountName) is not used. The string is the token, "|", password,
            // newline, host user name, "|", host user password.
            this.m_ProxyHA.connectToHostViaGateway(gwyProtocol, gwyStationSpecifier, hostKey, string.Format("[<Token>]|{1}\n{2}|{3}", accountName, password, hostUserName, hostUserPwd), null);
            // The log marks this path as end-to-end authentication so the two connect forms can be
            // told apart.
            this.m_SymeVio.WriteInfo("Init connection to Host with HostKey: {0} with end to end auth", hostKey);
        }

        /// <summary>
        /// Disconnect from Host
        /// </summary>
        public void DisConnectFromHost()
        {
            // The state is set before disconnect so readers see Disconnecting while the call runs.
            // ClearObjects then sets it to NotConnected.
            this.m_ConnectedState = HostConnectedState.Disconnecting;
            // Any exception from disconnect propagates unwrapped and skips ClearObjects, leaving
            // the state at Disconnecting.
            this.m_ProxyHA.disconnect();
            //// Since connections could be reused, clear the settings
            this.ClearObjects();
        }

        /// <summary>
        /// Clear settings from cache
        /// </summary>
        public void ClearCache()
        {
            // Besides dropping the caches, this resets ConnectedState to NotConnected and clears
            // the stored error and template mode, though ProxyHA's connection itself is not
            // touched.
            this.ClearObjects();
        }

        /// <summary>
        /// Disconnect all Master connections
        /// </summary>
        public void DisconnectAllMasterConnections()
        {
            // On success the host's connections end, and CheckReloadHostSettings later reports it
            // once the host leaves stateRunningConnected.
            try
            {
                // The flag is set before the call, so CheckReloadHostSettings can report the
                // reload once the host leaves the connected state.
                this.m_TerminateConnectionCalled = true;
                // If this throws, m_TerminateConnectionCalled stays true, so a later state change
                // can still be reported as a reload.
                this.m_ProxyHA.terminateConnection();
            }
            catch (Exception ex)
            {
                // Marshal.GetHRForException gives the exception's HResult. The same pattern is
                // used throughout: wrap with the code and its readable text, keep the original as
                // the inner exception, log and rethrow.
                var code = Marshal.GetHRForException(ex);
                var eEx = new ProxySDKException("Error reading host settings.", ex, code, GatewayHelper.GetProxyErrorInfo(code));
                this.m_SymeVio.WriteException(eEx);
                throw eEx;
            }
        }

        public IProxySecurity GetSettingSecurity()
        {
            // Returns the security object from the cached settings, so it belongs to whichever
            // variant, normal or template, was read last.
            return this.ReadHostSettings().settingsSecurity;
        }

        public IProxySecurity GetServiceSecurity()
        {
            // Same cache rules as GetSettingSecurity.
            return this.ReadHostSettings().serviceSecurity;
        }

        public IProxySecurity GetAdminSecurity()
        {
            // Same cache rules as GetSettingSecurity.
            return this.ReadHostSettings().adminSecurity;
        }

        public IProxySecurity GetTSUsers()
        {
            // Returns the TS-users security object from the cached settings, with the same cache
            // rules as the other security getters.
            return this.ReadHostSettings().tsUsers;
        }

        /// <summary>
        /// Starts collecting system information on the host
        /// </summary>
        public void BeginSysInfoGeneration()
        {
            try
            {
                // Only starts the report. Completion is signalled when a report is added, through
                // onHostReportChanged and SysInfoCompleteEvent, which rely on the report
                // notifications enabled when the connect succeeded.
                this.m_ProxyHA.beginSysInfoReport();
            }
            catch (Exception ex)
            {
                var code = Marshal.GetHRForException(ex);
                var eEx = new ProxySDKException("Error starting host system information report.", ex, code, GatewayHelper.GetProxyErrorInfo(code));
                this.m_SymeVio.WriteException(eEx);
                throw eEx;
            }
        }

        /// <summary>
        /// Get host system information reports
        /// </summary>
        /// <param name="dateFormat">string</param>
        /// <param name="locale">string</param>
        /// <returns>ProxySysInfoCollection</returns>
        public ProxySysInfoCollection GetHostSysInfoReports(string dateFormat, string locale)
        {
            try
            {
                // A new collection is built on each call; nothing here is cached.
                var reports = new ProxySysInfoCollection();

                // Only system-information reports are requested; other report types are not
                // listed.
                IProxyHAHostReports hostReports = this.m_ProxyHA.getHostReports(HostReportType.hostreportSysInfo);

                ProxySysInfo sysInfoReport = null;
                foreach (IProxyHAHostReport report in hostReports)
                {
                    // Each report becomes a new entity carrying the caller's date format. The SDK
                    // report type is cast to the common enum by value.
                    sysInfoReport = new ProxySysInfo
                    {
                        FileName = report.filename,
                        Generated = (DateTime)report.dateTime,
                        ReportType = (Proxy.Common.Enums.HostReportType)report.reportType,
                        Status = report.status,
                        SizeBytes = report.sizeBytes,
                        DateTimeFormat = dateFormat
                    };

                    // Duplicate reports are left out, as decided by the collection's Contains.
                    if (!reports.Contains(sysInfoReport))
                    {
                        // The first report of each duplicate set is kept, so the count can be
                        // lower than the host's report count.
                        reports.Add(sysInfoReport);
                    }
                }

                // An empty collection is returned when the host has no sys-info reports.
                return reports;
            }
            catch (Exception ex)
            {
                var code = Marshal.GetHRForException(ex);
                var eEx = new ProxySDKException("Error reading host system information reports.", ex, code, GatewayHelper.GetProxyErrorInfo(code));
                this.m_SymeVio.WriteException(eEx);
                throw eEx;
            }
        }

        /// <summary>
        /// Get system information report content
        /// </summary>
        /// <param name="fileName">string</param>
        /// <returns>string</returns>
        public string GetSysInfoContent(string fileName)
        {
            try
            {
                // Stays empty when no report has the requested name.
                string content = string.Empty;

                // The report list is fetched again on each call, so a name returned earlier by
                // GetHostSysInfoReports may no longer exist.
                IProxyHAHostReports reports = this.m_ProxyHA.getHostReports(HostReportType.hostreportSysInfo);

                foreach (IProxyHAHostReport report in reports)
                {
                    // If several reports share a name, the content of the last match is returned.
                    // If none match, the result is empty.
                    if (report.filename.Equals(fileName))
                    {
                        // The name match is ordinal and case-sensitive, because string.Equals
                        // without a comparer compares ordinally.
                        content = report.getContents();
                    }
                }

                return content;
            }
            catch (Exception ex)
            {
                var code = Marshal.GetHRForException(ex);
                var eEx = new ProxySDKException("Error reading host system information report.", ex, code, GatewayHelper.GetProxyErrorInfo(code));
                this.m_SymeVio.WriteException(eEx);
                throw eEx;
            }
        }

        /// <summary>
        /// Delete system information report
        /// </summary>
        /// <param name="fileName">string</param>
        public void DeleteSysInfoReport(string fileName)
        {
            try
            {
                // Fresh report list per call, as in GetSysInfoContent.
                IProxyHAHostReports hostReports = this.m_ProxyHA.getHostReports(HostReportType.hostreportSysInfo);

                foreach (IProxyHAHostReport report in hostReports)
                {
                    // Every report with a matching name is deleted.
                    if (report.filename.Equals(fileName))
                    {
                        // A missing name deletes nothing and raises no error. If one delete
                        // throws, later matches are not attempted, because the catch is outside
                        // the loop.
                        report.deleteReport();
                    }
                }
            }
            catch (Exception ex)
            {
                var code = Marshal.GetHRForException(ex);
                var eEx = new ProxySDKException("Error deleting host system information report: " + fileName, ex, code, GatewayHelper.GetProxyErrorInfo(code));
                this.m_SymeVio.WriteException(eEx);
                throw eEx;
            }
        }

        /// <summary>
        /// Get host settings
        /// </summary>
        /// <param name="locale">string</param>
        /// <param name="brandName">string</param>
        /// <param name="hostKey">string</param>
        /// <param name="isTSTemplateMode">boolean</param>
        /// <param name="dateTimeFormat">string</param>
        /// <param name="timeFormat">string</param>
        /// <returns>HostSetting</returns>
        public HostSetting GetHostSettings(string locale, string brandName, string hostKey, bool isTSTemplateMode, string dateTimeFormat, string timeFormat)
        {
            try
            {
                // Parameters are logged first, so a failing read still leaves a trace of the
                // request.
                LogManager.SymeVio.WriteDebug("HostManager::GetHostSettings - locale: {0}, brandName: {1}, hostKey: {2}, isTSTemplateMode: {3}, dateTimeFormat: {4}, timeFormat: {5}", locale, brandName, hostKey, isTSTemplateMode, dateTimeFormat, timeFormat);

                // Switching between the normal and the terminal-services template settings forces
                // a reload of the settings, enumerations and gateway list. When the mode is
                // unchanged, cached data is reused.
                bool overWriteFlag = !(isTSTemplateMode == this.m_IsTSTemplateMode);
                // For example, a first call with true after a normal-mode read forces a
                // template-settings fetch; a second call with true reuses the cache.
                var hostSettings = this.ReadHostSettings(isTSTemplateMode, overWriteFlag);
                // The new mode is stored only after the read succeeds. A throwing read leaves the
                // previous mode in place.
                this.m_IsTSTemplateMode = isTSTemplateMode;

                if (overWriteFlag)
                {
                    // Permissions depend on the settings variant and on the template mode itself,
                    // so they are dropped here for ReadHostPermission to parse again.
                    this.m_ProxyHostPermission = null;
                    // Rebuilt from the newly read variant; ReadEnumerations clears the map first
                    // so no keys are duplicated.
                    this.ReadEnumerations(hostSettings);
                    if (hostSettings[SupportedSettings.supportTSSettings] != 0)
                    {
                        this.ReadTSUsersEnumerations(hostSettings);
                    }
                }

                // May parse permissions here when none are cached, which covers the reset just
                // above.
                var hostPermission = this.ReadHostPermission();
                if (hostPermission.HostsettingsReadGatewayConfigs)
                {
                    // The return value is discarded. The call only reloads the cached list, forced
                    // when the mode changed, so GetGatewayConfigs below reads the right variant.
                    this.ReadGatewayConfig(overWriteFlag);
                }

                // Translation receives the live ProxyHA status, so status fields reflect the host
                // at call time rather than the cache.
                LogManager.SymeVio.WriteDebug("HostManager::GetHostSettings - Translating settings");
                // m_IsTSTemplateMode is already updated here, so translation sees the mode just
                // requested.
                var setting = this.m_SettingHelper.TranslateSettings(hostSettings, hostPermission, this.m_ProxyHA.status, locale, this.m_Helper, hostKey, this.m_IsTSTemplateMode, dateTimeFormat, timeFormat);

                // The translated setting gets its gateway list only with read rights; otherwise it
                // is left as the translation set it.
                if (hostPermission.HostsettingsReadGatewayConfigs)
                {
                    LogManager.SymeVio.WriteDebug("HostManager::GetHostSettings - parsing gateway configs");
                    // Goes through the public overload, which reads permissions again; the cached
                    // instance makes that cheap.
                    setting.GatewayConfigs.Value = this.GetGatewayConfigs(locale, dateTimeFormat, timeFormat);
                }

                // Diagnostics need the read-configuration right.
                if (hostPermission.HostsettingsReadConfiguration)
                {
                    LogManager.SymeVio.WriteDebug("HostManager::GetHostSettings - host diagnostics");
                    // Diagnostic errors are handled inside SetHostDiagnostics, so they do not
                    // reach the catch below.
                    this.SetHostDiagnostics(ref setting);
                }

                // Any exception above, including from translation, is wrapped as ProxySDKException
                // by the catch.
                return setting;
            }
            catch (Exception ex)
            {
                var code = Marshal.GetHRForException(ex);
                var eEx = new ProxySDKException("Error reading host settings.", ex, code, GatewayHelper.GetProxyErrorInfo(code));
                this.m_SymeVio.WriteException(eEx);
                throw eEx;
            }
        }

        /// <summary>
        /// Get Gateway configs
        /// </summary>
        /// <param name="locale">string</param>
        /// <param name="dateTimeFormat">string</param>
        /// <param name="timeFormat">string</param>
        /// <returns>GatewayConfigCollection</returns>
        public GatewayConfigCollection GetGatewayConfigs(string locale, string dateTimeFormat, string timeFormat)
        {
            // Fetches the cached permission, which may trigger a parse, and passes it to the
            // private overload.
            return this.GetGatewayConfigs(locale, dateTimeFormat, timeFormat, this.ReadHostPermission());
        }

        /// <summary>
        /// Get Gateway configs
        /// </summary>
        /// <param name="locale">string</param>
        /// <param name="dateTimeFormat">string</param>
        /// <param name="timeFormat">string</param>
        /// <param name="hostPermission">ProxyHostPermission</param>
        /// <returns>GatewayConfigCollection</returns>
        private GatewayConfigCollection GetGatewayConfigs(string locale, string dateTimeFormat, string timeFormat, ProxyHostPermission hostPermission)
        {
            // Without the read right, an empty collection is returned rather than an error.
            var gatewayCollection = new GatewayConfigCollection();
            GatewayConfig gatewayEntity = null;
            if (hostPermission.HostsettingsReadGatewayConfigs)
            {
                // Uses the cache unless it is flagged stale; it is never forced here.
                foreach (IProxyGatewayConfig gatewayConfig in this.ReadGatewayConfig(false))
                {
                    try
                    {
                        // A key that is already collected is overwritten by the later entry, so
                        // the result holds one entry per gateway key.
                        gatewayEntity = gatewayCollection.Where(p => p.GatewayKey == gatewayConfig.gatewayKey).FirstOrDefault();
                        // A new entity is added only after it has been filled without throwing, so
                        // a failed gateway is left out.
                        if (gatewayEntity == null)
                        {
                            gatewayEntity = new GatewayConfig();
                            this.SetGatewayConfigProperties(gatewayEntity, gatewayConfig, locale, dateTimeFormat, timeFormat, hostPermission.GatewayConfigsEditable);
                            gatewayCollection.Add(gatewayEntity);
                        }
                        else
                        {
                            // For a repeated key, the existing entity is refilled from the later
                            // host entry, so its values win.
                            this.SetGatewayConfigProperties(gatewayEntity, gatewayConfig, locale, dateTimeFormat, timeFormat, hostPermission.GatewayConfigsEditable);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors are logged per gateway and the loop goes on, so one unreadable
                        // gateway does not empty the whole list.
                        LogManager.SymeVio.WriteWarning("HostManager::GetGatewayConfigs - Error in SetGatewayConfigProperties. ");
                        LogManager.SymeVio.WriteException(ex);
                    }
                }
            }

            // The returned entities carry DataState None, set in SetGatewayConfigProperties.
            return gatewayCollection;
        }

        /// <summary>
        /// Test gateway connection
        /// </summary>
        /// <param name="gwyProtocol">string</param>
        /// <param name="gwyStationSpecifier">string</param>
        public void TestGatewayConnection(string gwyProtocol, string gwyStationSpecifier)
        {
            try
            {
                // Only a failure of this call itself is caught here; the test outcome is not
                // returned by this method.
                this.m_ProxyHA.testGatewayConnection(gwyProtocol, gwyStationSpecifier);
            }
            catch (Exception ex)
            {
                var code = Marshal.GetHRForException(ex);
                var eEx = new ProxySDKException("Error reading host settings.", ex, code, GatewayHelper.GetProxyErrorInfo(code));
                this.m_SymeVio.WriteException(eEx);
                throw eEx;
            }
        }

        /// <summary>
        /// Resend host status to gateways
        /// </summary>
        public void ResendHostStatusToGateways()
        {
            try
            {
                // Asks ProxyHA to send the host status to its gateways again; exceptions are
                // wrapped like the other pass-throughs.
                this.m_ProxyHA.resendHostStatusToGateways();
            }
            catch (Exception ex)
            {
                var code = Marshal.GetHRForException(ex);
                var eEx = new ProxySDKException("Error reading host settings.", ex, code, GatewayHelper.GetProxyErrorInfo(code));
                this.m_SymeVio.WriteException(eEx);
                throw eEx;
            }
        }

        /// <summary>
        /// Add host license
        /// </summary>
        /// <param name="hostLicense">string</param>
        public void AddHostLicense(string hostLicense)
        {
            try
            {
                // Notifications are suppressed during the add so the license change does not flag
                // the cache as stale. If addLicense throws, the flag stays true until the next
                // SetHostSettings or ClearObjects.
                this.m_IgnoreUpdateNotifications = true;
                // Adds the license to the cached settings object's license summary; nothing else
                // is reread afterwards.
                this.ReadHostSettings().licenseSummary.addLicense(hostLicense);
                this.m_IgnoreUpdateNotifications = false;
            }
            catch (Exception ex)
            {
                var code = Marshal.GetHRForException(ex);
                var eEx = new ProxySDKException("Error adding host license.", ex, code, GatewayHelper.GetProxyErrorInfo(code));
                this.m_SymeVio.WriteException(eEx);
                throw eEx;
            }
        }

        /// <summary>
        /// Set host settings
        /// </summary>
        /// <param name="hostSetting">HostSetting</param>
        /// <param name="locale">string</param>
        /// <param name="isTSTemplateMode">boolean</param>
        /// <param name="settingGroup">HostSettingGroup</param>
        public void SetHostSettings(HostSetting hostSetting, string locale, bool isTSTemplateMode, HostSettingGroup settingGroup)
        {
            try
            {
                // The group selects which block of fields below is written; fields of other groups
                // in hostSetting are ignored, with one exception noted further down.
                LogManager.SymeVio.WriteDebug(@"SetHostSettings - Parameters - locale: {0}, isTSTemplateMode: {1}, settingGroup: {2}", locale, isTSTemplateMode, settingGroup.ToString());

                // Writes go to the cached settings object, so they target the variant, normal or
                // template, that was last read.
                var hostSettings = this.ReadHostSettings();
                // The cast throws InvalidCastException if the host settings object does not
                // implement IProxyHostSettings2. The catch below then rethrows it as a
                // ProxySDKException.
                var hostSettings2 = (IProxyHostSettings2)hostSettings;

                LogManager.SymeVio.WriteDebug("SetHostSettings - set IgnoreUpdateNotifications to true.");
                // Set after the settings read and cast, so a failed cast leaves notifications
                // enabled; the finally block resets the flag in all cases.
                this.m_IgnoreUpdateNotifications = true;

                // Write rights are checked through the entity's own HostPermission flags below,
                // while support and read rights come from this cached permission.
                var hostPermission = this.ReadHostPermission();
                // Most groups are written only when settings are readable. Values are written only
                // when they differ, to avoid needless host updates and change notifications.
                if (hostPermission.HostsettingsRead)
                {
                    // The connection-restriction fields are written only when the host does not
                    // report the no-connection-restrictions flag; the entity's bools are stored as
                    // 1 or 0.
                    if (settingGroup == HostSettingGroup.General)
                    {
                        if (!hostSetting.HostPermission.SupportNoConnectionRestrictions)
                        {
                            if (hostSetting.HostPermission.ConnectByGatewayEditable)
                            {
                                if (hostSettings.connectByGateway != (hostSetting.ConnectByGatewayOnly.Value ? 1 : 0))
                                {
                                    hostSettings.connectByGateway = hostSetting.ConnectByGatewayOnly.Value ? 1 : 0;
                                }
                            }

                            if (hostSetting.HostPermission.SupportConfigByGateway && hostSetting.HostPermission.ConfigByGatewayEditable)
                            {
                                if (hostSettings.configByGateway != (hostSetting.ConfigByGatewayOnly.Value ? 1 : 0))
                                {
                                    hostSettings.configByGateway = hostSetting.ConfigByGatewayOnly.Value ? 1 : 0;
                                }
                            }
                        }
                    }

                    // Station name, then the idle and connected appearance values, each written
                    // only when editable and different from the host.
                    if (settingGroup == HostSettingGroup.Appearance)
                    {
                        if (hostSetting.HostPermission.StationNameEditable)
                        {
                            if (hostSettings.stationName != hostSetting.StationName.Value)
                            {
                                hostSettings.stationName = hostSetting.StationName.Value;
                            }
                        }

                        if (!hostSetting.HostPermission.SupportNoAppearance)
                        {
                            if (hostSetting.HostPermission.IdleAppearanceEditable)
                            {
                                if (hostSettings.idleAppearance != hostSetting.IdleAppearance.Value)
                                {
                                    hostSettings.idleAppearance = hostSetting.IdleAppearance.Value;
                                }
                            }

                            if (hostSetting.HostPermission.ConnectedAppearanceEditable)
                            {
                                if (hostSettings.connectedAppearance != hostSetting.ConnectedAppearance.Value)
                                {
                                    hostSettings.connectedAppearance = hostSetting.ConnectedAppearance.Value;
                                }
                            }
                        }
                    }

                    // Beep settings are skipped when the host reports SupportNoBeep. The interval
                    // is compared and written as the entity's value without conversion.
                    if (settingGroup == HostSettingGroup.Appearance)
                    {
                        if (!hostSetting.HostPermission.SupportNoBeep)
                        {
                            if (hostSetting.HostPermission.BeepOnConnectEditable)
                            {
                                if (hostSettings.beepOnConnect != (hostSetting.BeepOnConnect.Value ? 1 : 0))
                                {
                                    hostSettings.beepOnConnect = hostSetting.BeepOnConnect.Value ? 1 : 0;
                                }
                            }

                            if (hostSetting.HostPermission.BeepEveryEditable)
                            {
                                if (hostSettings.beepEvery != hostSetting.BeepInterval.Value)
                                {
                                    hostSettings.beepEvery = hostSetting.BeepInterval.Value;
                                }
                            }
                        }
                    }

                    // Host support is taken from the cached permission here, while editability
                    // comes from the entity's permission flags.
                    if (settingGroup == HostSettingGroup.Appearance)
                    {
                        if (hostPermission.SupportHostNotifications)
                        {
                            if (hostSetting.HostPermission.HostNotificationsEditable)
                            {
                                // The host's flags are compared as an int, and the entity's int is
                                // cast back to HostNotificationFlags when written.
                                if ((int)hostSettings.hostNotifications != hostSetting.HostNotifications.Value)
                                {
                                    hostSettings.hostNotifications = (HostNotificationFlags)hostSetting.HostNotifications.Value;
                                }
                            }
                        }
                    }

                    // The bug-panel switch is written only when the host supports it and it is
                    // editable.
                    if (settingGroup == HostSettingGroup.Appearance)
                    {
                        if (hostSetting.HostPermission.SupportShowBugPanel)
                        {
                            if (hostSetting.HostPermission.ShowBugPanelEditable)
                            {
                                if (hostSettings.showBugPanel != (hostSetting.ShowBugPanel.Value ? 1 : 0))
                                {
                                    hostSettings.showBugPanel = hostSetting.ShowBugPanel.Value ? 1 : 0;
                                }
                            }
                        }
                    }

                    // Watermarks are set through the IProxyHostSettings2 view of the same settings
                    // object.
                    if (settingGroup == HostSettingGroup.Appearance)
                    {
                        if (hostSetting.HostPermission.SupportWatermarks)
                        {
                            // Monitor watermarks map to 0x2 and connection watermarks to 0x4. Both
                            // together give 0x6.
                            HostConsoleWatermarkFlags watermarkFlags =
                                (HostConsoleWatermarkFlags)(
                                    (hostSetting.WatermarkMonitors.Value ? 0x2 : 0) |
                                    (hostSetting.WatermarkConnections.Value ? 0x4 : 0));

                            if (hostSetting.HostPermission.WatermarksEditable)
                            {
                                // For example, monitors on and connections off give 0x2; if the
                                // host already holds 0x2, nothing is written.
                                if (hostSettings2.hostConsoleWatermark != watermarkFlags)
                                {
                                    hostSettings2.hostConsoleWatermark = watermarkFlags;
                                }
                            }
                        }
                    }

                    // !x ? 0 : 1 yields the same value as x ? 1 : 0, so the true-means-1 mapping
                    // holds here as elsewhere.
                    if (settingGroup == HostSettingGroup.Security)
                    {
                        if (hostSetting.HostPermission.SupportUseWindowsSecurity)
                        {
                            if (hostSetting.HostPermission.UseWindowsSecurityEditable)
                            {
                                if (hostSettings.useWindowsSecurity != (!hostSetting.UseWindowsSecurity.Value ? 0 : 1))
                                {
                                    hostSettings.useWindowsSecurity = !hostSetting.UseWindowsSecurity.Value ? 0 : 1;
                                }
                            }
                        }
                    }

                    // Password-related fields are skipped when the host reports
                    // SupportNoSimplePassword.
                    if (settingGroup == HostSettingGroup.Security)
                    {
                        if (!hostSetting.HostPermission.SupportNoSimplePassword)
                        {
                            if (hostSetting.HostPermission.AdminPasswordRequiredEditable)
                            {
                                if (hostSettings.adminPasswordRequired != hostSetting.RequireAdminPasword.Value)
                                {
                                    hostSettings.adminPasswordRequired = hostSetting.RequireAdminPasword.Value;
                                }
                            }

                            if (hostSetting.HostPermission.AllowRemoteAdminEditable)
                            {
                                if (hostSettings.allowRemoteAdmin != (!hostSetting.AllowRemoteAdmin.Value ? 0 : 1))
                                {
                                    hostSettings.allowRemoteAdmin = !hostSetting.AllowRemoteAdmin.Value ? 0 : 1;
                                }
                            }

                            if (hostSetting.HostPermission.PasswordEditable)
                            {
                                // Passwords are written whenever the entity marks a value as set,
                                // with no comparison to the host, so each set value is sent.
                                if (hostSetting.SimplePassword.ValueSet)
                                {
                                    hostSettings.password = hostSetting.SimplePassword.Value;
                                }
                            }

                            if (hostSetting.HostPermission.AdminPasswordEditable)
                            {
                                if (hostSetting.AdminPassword.ValueSet)
                                {
                                    // Same rule as the simple password: ValueSet, not a value
                                    // comparison, decides the write.
                                    hostSettings.adminPassword = hostSetting.AdminPassword.Value;
                                }
                            }
                        }
                    }

                    // Key suppression is written when the host supports either suppression mode.
                    if (settingGroup == HostSettingGroup.Session)
                    {
                        if (hostSetting.HostPermission.SuppressEnabledSupported ||
                            hostSetting.HostPermission.SuppressAlwaysSupported)
                        {
                            if (hostSetting.HostPermission.KeySuppressionEditable)
                            {
                                if (hostSettings.keySuppression != hostSetting.KeySuppression.Value)
                                {
                                    hostSettings.keySuppression = hostSetting.KeySuppression.Value;
                                }
                            }
                        }
                    }

                    // The three disconnect actions in the Session group each need host support and
                    // the editable flag, and write 1 or 0.
                    if (settingGroup == HostSettingGroup.Session)
                    {
                        if (hostSetting.HostPermission.SupportLockWorkstationOnDisconnect)
                        {
                            if (hostSetting.HostPermission.LockWorkstationOnDisconnectEditable)
                            {
                                if (hostSettings.lockWorkstationOnDisconnect != (hostSetting.LockWorkstationOnDisconnect.Value ? 1 : 0))
                                {
                                    hostSettings.lockWorkstationOnDisconnect = hostSetting.LockWorkstationOnDisconnect.Value ? 1 : 0;
                                }
                            }
                        }
                    }

                    if (settingGroup == HostSettingGroup.Session)
                    {
                        if (hostSetting.HostPermission.SupportRebootOnDisconnect)
                        {
                            if (hostSetting.HostPermission.RebootEditable)
                            {
                                if (hostSettings.reboot != (hostSetting.RebootComputerOnDisconnect.Value ? 1 : 0))
                                {
                                    hostSettings.reboot = hostSetting.RebootComputerOnDisconnect.Value ? 1 : 0;
                                }
                            }
                        }
                    }

                    if (settingGroup == HostSettingGroup.Session)
                    {
                        if (hostSetting.HostPermission.SupportLogoutOnDisconnect)
                        {
                            if (hostSetting.HostPermission.LogoutOnDisconnectEditable)
                            {
                                if (hostSettings.logoutOnDisconnect != (hostSetting.LogoutOnDisconnect.Value ? 1 : 0))
                                {
                                    hostSettings.logoutOnDisconnect = hostSetting.LogoutOnDisconnect.Value ? 1 : 0;
                                }
                            }
                        }
                    }

                    // Access mode is written first, so the access-times rule further down sees the
                    // new mode.
                    if (settingGroup == HostSettingGroup.Access)
                    {
                        if (!hostSetting.HostPermission.SupportNoAccess)
                        {
                            if (hostSetting.HostPermission.AccessEditable)
                            {
                                // An access mode of accessTime written here makes the access-times
                                // block below apply in this same call.
                                if (hostSettings.access != hostSetting.HostAccess.Value)
                                {
                                    hostSettings.access = hostSetting.HostAccess.Value;
                                }
                            }
                        }

                        // The permission written here is read back by the grant, request and
                        // lock-screen checks that follow.
                        if (hostSetting.HostPermission.PermissionEditable)
                        {
                            if (hostSettings.permission != hostSetting.HostConnectionPermission.Value)
                            {
                                hostSettings.permission = hostSetting.HostConnectionPermission.Value;
                            }
                        }

                        if (hostSetting.HostPermission.PermissionEditable)
                        {
                            // This tests the host's permission after the write above, so a grant
                            // time sent together with a switch to permitGrant is applied in the
                            // same call.
                            if (hostSettings.permission == ProxySDKv10.HostPermission.permitGrant)
                            {
                                if (hostSetting.HostPermission.GrantTimeEditable)
                                {
                                    if (hostSettings.grantTime != hostSetting.GrantTime.Value)
                                    {
                                        hostSettings.grantTime = hostSetting.GrantTime.Value;
                                    }
                                }
                            }
                        }

                        if (hostSetting.HostPermission.PermissionEditable)
                        {
                            // As with the grant time, this checks the permission just written, so
                            // the request time and lock-on-default are applied only when the host
                            // is now at permitRequest.
                            if (hostSettings.permission == ProxySDKv10.HostPermission.permitRequest)
                            {
                                if (hostSetting.HostPermission.RequestTimeEditable)
                                {
                                    if (hostSettings.requestTime != hostSetting.RequestTime.Value)
                                    {
                                        hostSettings.requestTime = hostSetting.RequestTime.Value;
                                    }
                                }

                                // Lock-on-default is only written under permitRequest, inside this
                                // block.
                                if (hostSetting.HostPermission.SupportLockWorkstationOnDefault)
                                {
                                    if (hostSetting.HostPermission.LockWorkstationOnDefaultEditable)
                                    {
                                        if (hostSettings.lockWorkstationOnDefault != (hostSetting.LockWorkstationOnDefault.Value ? 1 : 0))
                                        {
                                            hostSettings.lockWorkstationOnDefault = hostSetting.LockWorkstationOnDefault.Value ? 1 : 0;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (settingGroup == HostSettingGroup.Access)
                    {
                        // A permission value of 0 disables lock-screen sensitivity editing
                        // whatever the caller sent. The check reads the value as it stands after
                        // the writes above.
                        if (hostSetting.HostPermission.SupportSensitiveToLockScreen && hostSetting.HostPermission.PermissionEditable && hostSettings.permission != 0)
                        {
                            // Editability is checked again after the combined support, permission
                            // and value check above.
                            if (hostSetting.HostPermission.SensitiveToLockScreenEditable)
                            {
                                if (hostSettings.sensitiveToLockScreen != (hostSetting.SensitiveToLockScreen.Value ? 1 : 0))
                                {
                                    hostSettings.sensitiveToLockScreen = hostSetting.SensitiveToLockScreen.Value ? 1 : 0;
                                }
                            }
                        }
                    }

                    // Unlike the blocks around it, this is not limited to the Access group. It
                    // runs for every group once HostsettingsRead holds, and it applies only when
                    // the host's access mode is already accessTime.
                    if (!hostSetting.HostPermission.SupportNoAccessTimes && hostSetting.HostPermission.AccessTimesEditable)
                    {
                        if (hostSettings.access == HostAccess.accessTime)
                        {
                            // The bytes are written with no comparison, so every qualifying call
                            // resends the access times.
                            hostSettings.accessTimes = hostSetting.AccessTimesBytes;
                        }
                    }

                    // Host services flag, written when supported, editable and different.
                    if (settingGroup == HostSettingGroup.Access)
                    {
                        if (hostSetting.HostPermission.SupportHostServicesEnabled)
                        {
                            if (hostSetting.HostPermission.HostServicesEditable)
                            {
                                if (hostSettings.hostServicesEnabled != hostSetting.HostServicesEnabled.Value)
                                {
                                    hostSettings.hostServicesEnabled = hostSetting.HostServicesEnabled.Value;
                                }
                            }
                        }
                    }

                    // The manage flag and the visual-effects value are checked separately, so
                    // either can be written without the other.
                    if (settingGroup == HostSettingGroup.Compression)
                    {
                        if (hostSetting.HostPermission.SupportManageVisualEffects)
                        {
                            if (hostSetting.HostPermission.ManageVisualEffectsEditable)
                            {
                                if (hostSettings.manageVisualEffects != hostSetting.ManageVisualEffects.Value)
                                {
                                    hostSettings.manageVisualEffects = hostSetting.ManageVisualEffects.Value;
                                }
                            }

                            if (hostSetting.HostPermission.VisualEffectsEditable)
                            {
                                if (hostSettings.visualEffects != hostSetting.VisualEffects.Value)
                                {
                                    hostSettings.visualEffects = hostSetting.VisualEffects.Value;
                                }
                            }
                        }
                    }

                    // Protocols are edited only when peer-to-peer is supported and
                    // ProtocolsEditable holds, which is never true in template mode.
                    if (settingGroup == HostSettingGroup.Connection)
                    {
                        if (!hostSetting.HostPermission.SupportNoPeerToPeer)
                        {
                            if (hostSetting.HostPermission.ProtocolsEditable)
                            {
                                // Each protocol the host reports is matched by name; the matching
                                // entity protocol supplies the values.
                                foreach (IProxyProtocolDescriptor proto in hostSettings.getProtocols())
                                {
                                    switch (proto.protocolName)
                                    {
                                        // The host's "IP" protocol takes its values from the
                                        // entity's UDPProtocol.
                                        case "IP":
                                            // This reads the cached field rather than the local
                                            // hostPermission. The two are the same object, because
                                            // ReadHostPermission has already filled the field
                                            // earlier in this method.
                                            if (!m_ProxyHostPermission.SupportNoUDP)
                                            {
                                                if (proto.port != hostSetting.UDPProtocol.Value.Port)
                                                {
                                                    proto.port = hostSetting.UDPProtocol.Value.Port;
                                                }

                                                if (proto.isEnabled != (hostSetting.UDPProtocol.Value.IsEnabled ? 1 : 0))
                                                {
                                                    proto.isEnabled = hostSetting.UDPProtocol.Value.IsEnabled ? 1 : 0;
                                                }

                                                if ((int)proto.serverAccessMode != (int)hostSetting.UDPProtocol.Value.HostAccessMode)
                                                {
                                                    proto.serverAccessMode = hostSetting.UDPProtocol.Value.HostAccessMode;
                                                }

                                                if (proto.serverRestrictions != hostSetting.UDPProtocol.Value.HostRestrictionsList)
                                                {
                                                    proto.serverRestrictions = hostSetting.UDPProtocol.Value.HostRestrictionsList;
                                                }
                                            }

                                            break;
                                        // TCP has no support check here; port, enabled flag,
                                        // access mode and restrictions are each written when they
                                        // differ.
                                        case "TCP":
                                            if (proto.port != hostSetting.TCPProtocol.Value.Port)
                                            {
                                                proto.port = hostSetting.TCPProtocol.Value.Port;
                                            }

                                            if (proto.isEnabled != (hostSetting.TCPProtocol.Value.IsEnabled ? 1 : 0))
                                            {
                                                proto.isEnabled = hostSetting.TCPProtocol.Value.IsEnabled ? 1 : 0;
                                            }

                                            if ((int)proto.serverAccessMode != (int)hostSetting.TCPProtocol.Value.HostAccessMode)
                                            {
                                                proto.serverAccessMode = hostSetting.TCPProtocol.Value.HostAccessMode;
                                            }

                                            if (proto.serverRestrictions != hostSetting.TCPProtocol.Value.HostRestrictionsList)
                                            {
                                                proto.serverRestrictions = hostSetting.TCPProtocol.Value.HostRestrictionsList;
                                            }

                                            break;
                                        // IPX carries only port and enabled flag, and is skipped
                                        // when the host reports SupportDropProtocolIPX.
                                        case "IPX":
                                            if (!hostPermission.SupportDropProtocolIPX)
                                            {
                                                if (proto.port != hostSetting.IPXProtocol.Value.Port)
                                                {
                                                    proto.port = hostSetting.IPXProtocol.Value.Port;
                                                }

                                                if (proto.isEnabled != (hostSetting.IPXProtocol.Value.IsEnabled ? 1 : 0))
                                                {
                                                    proto.isEnabled = hostSetting.IPXProtocol.Value.IsEnabled ? 1 : 0;
                                                }
                                            }

                                            break;
                                        // Protocols with any other name are left unchanged.
                                        default:
                                            break;
                                    }
                                }
                            }
                        }
                    }

                    // Encryption settings are skipped when the host reports
                    // SupportNoConfigureEncryption.
                    if (settingGroup == HostSettingGroup.Connection)
                    {
                        if (!hostSetting.HostPermission.SupportNoConfigureEncryption)
                        {
                            if (hostSetting.HostPermission.UseEncryptionEditable)
                            {
                                if (hostSettings.useEncryption != (hostSetting.UseEncryption.Value ? 1 : 0))
                                {
                                    hostSettings.useEncryption = hostSetting.UseEncryption.Value ? 1 : 0;
                                }
                            }

                            if (hostSetting.HostPermission.PreferredCiphersEditable)
                            {
                                // The cipher list comes from the PreferredCiphers member of the
                                // entity's UseEncryption value.
                                if (hostSettings.preferredCiphers != hostSetting.UseEncryption.PreferredCiphers)
                                {
                                    hostSettings.preferredCiphers = hostSetting.UseEncryption.PreferredCiphers;
                                }
                            }
                        }
                    }

                    // This part of ScreenCapture runs inside the HostsettingsRead block; the
                    // remaining capture fields follow in a later block with the same check.
                    if (settingGroup == HostSettingGroup.ScreenCapture)
                    {
                        if (hostSetting.HostPermission.PreferUserModeEditable)
                        {
                            if (hostSettings.preferUserMode != (hostSetting.PreferUserMode.Value ? 1 : 0))
                            {
                                hostSettings.preferUserMode = hostSetting.PreferUserMode.Value ? 1 : 0;
                            }
                        }
                    }
                }

                // Gateway edits belong to the General group.
                if (settingGroup == HostSettingGroup.General)
                {
                    // Gateway changes need both read and write rights on gateway configs, and do
                    // not depend on HostsettingsRead.
                    if (hostPermission.HostsettingsReadGatewayConfigs && hostPermission.GatewayConfigsEditable)
                    {
                        // Fetched directly from the settings object rather than the cache, so Item
                        // lookups see the host's current list.
                        IProxyGatewayConfigs gwyConfig = hostSettings.getGatewayConfigs();
                        foreach (GatewayConfig cfg in hostSetting.GatewayConfigs.Value)
                        {
                            try
                            {
                                // Entities with DataState None are skipped, so only gateways
                                // marked New, Deleted or Modified cause host calls.
                                if (cfg.DataState == DataState.New)
                                {
                                    // Adds the gateway with the entity's protocol, station
                                    // specifier and control mode; a null result skips the
                                    // certificate and refill steps.
                                    IProxyGatewayConfig newGwy = hostSettings.addGatewayConfig(cfg.GatewayProtocol, cfg.GatewayStationSpecifier, cfg.GatewayControlMode, -1, 0x0);
                                    if (newGwy != null)
                                    {
                                        // Certificate details are attached only for SSL or WSS
                                        // gateways that arrive with a cert error.
                                        if (cfg.GatewayProtocol.StartsWith("SSL") || cfg.GatewayProtocol.StartsWith("WSS"))
                                        {
                                            if (cfg.ProxyCertError != null)
                                            {
                                                IProxyEncodedCert encodedCert = new ProxyEncodedCert();
                                                encodedCert.data = cfg.ProxyCertError.CertData;
                                                encodedCert.thumbprint = cfg.ProxyCertError.CertThumbprint;
                                                encodedCert.name = cfg.ProxyCertError.CertName;
                                                encodedCert.encoding = cfg.ProxyCertError.Encoding;

                                                IProxyCertError certError = new ProxySDKv10.ProxyCertError();
                                                certError.action = (CertErrorAction)cfg.ProxyCertError.CertAction;
                                                certError.cert = encodedCert;
                                                certError.error = cfg.ProxyCertError.CertErrorCode;
                                                newGwy.gatewayCertError = certError;
                                            }
                                        }

                                        // This copies the new host object's values back into the
                                        // caller's entity, giving it the host's key and DataState
                                        // None.
                                        this.SetGatewayConfigProperties(cfg, newGwy, locale, hostSetting.DateTimeFormat, hostSetting.TimeFormat, hostPermission.GatewayConfigsEditable);
                                    }

                                    LogManager.SymeVio.WriteDebug("SetHostSettings - added Gateway config, setting m_RefreshGatewayConfigs to true.");
                                    // Set even when addGatewayConfig returned null, so the next
                                    // read reloads the list either way.
                                    this.m_RefreshGatewayConfigs = true;
                                }
                                else if (cfg.DataState == DataState.Deleted)
                                {
                                    // The gateway is looked up by key in the host's list; a
                                    // failing lookup or delete is caught below for this entry
                                    // only.
                                    gwyConfig.Item(cfg.GatewayKey).deleteGatewayConfig();
                                    LogManager.SymeVio.WriteDebug("SetHostSettings - removed Gateway config, setting m_RefreshGatewayConfigs to true.");
                                    this.m_RefreshGatewayConfigs = true;
                                }
                                else if (cfg.DataState == DataState.Modified)
                                {
                                    // Each field is compared and written only when it differs; the
                                    // host object is updated in place.
                                    var updatedGwyCfg = gwyConfig.Item(cfg.GatewayKey);
                                    if (updatedGwyCfg.gatewayStationSpecifier != cfg.GatewayStationSpecifier)
                                    {
                                        updatedGwyCfg.gatewayStationSpecifier = cfg.GatewayStationSpecifier;
                                    }

                                    if (updatedGwyCfg.gatewayProtocol != cfg.GatewayProtocol)
                                    {
                                        updatedGwyCfg.gatewayProtocol = cfg.GatewayProtocol;
                                    }

                                    if (updatedGwyCfg.gatewayControlMode != cfg.GatewayControlMode)
                                    {
                                        updatedGwyCfg.gatewayControlMode = cfg.GatewayControlMode;
                                    }

                                    if (updatedGwyCfg.gatewaySecurityModel != cfg.GatewaySecurityModel)
                                    {
                                        updatedGwyCfg.gatewaySecurityModel = cfg.GatewaySecurityModel;
                                    }

                                    if (updatedGwyCfg.gatewayOrdinal != cfg.GatewayOrdinal)
                                    {
                                        updatedGwyCfg.gatewayOrdinal = cfg.GatewayOrdinal;
                                    }

                                    // Only the action is copied onto the host's existing cert
                                    // error. Without one on the host, nothing is set.
                                    if (cfg.ProxyCertError != null && updatedGwyCfg.gatewayCertError != null)
                                    {
                                        IProxyCertError certError = updatedGwyCfg.gatewayCertError;
                                        certError.action = (CertErrorAction)cfg.ProxyCertError.CertAction;
                                        updatedGwyCfg.gatewayCertError = certError;
                                    }

                                    LogManager.SymeVio.WriteDebug("SetHostSettings - updated Gateway config, setting m_RefreshGatewayConfigs to true.");
                                    this.m_RefreshGatewayConfigs = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                // Errors are logged per gateway and the loop goes on. The outer
                                // catch never sees them, so the method still returns normally when
                                // a gateway change failed.
                                LogManager.SymeVio.WriteError("Error setting Gateway Config... ", ex);
                            }
                        }
                    }
                }

                // TS settings are not gated by HostsettingsRead; they need only entity support and
                // the editable flag.
                if (settingGroup == HostSettingGroup.TSSettings)
                {
                    if (hostSetting.IsTSSettingSupported)
                    {
                        if (hostSetting.HostPermission.CitrixDesktopOnlyEditable)
                        {
                            if (hostSettings.citrixDesktopOnly != (hostSetting.CitrixDesktopOnly.Value ? 1 : 0))
                            {
                                hostSettings.citrixDesktopOnly = hostSetting.CitrixDesktopOnly.Value ? 1 : 0;
                            }
                        }
                    }
                }

                // The rest of the screen-capture settings, again limited to readable settings.
                if (settingGroup == HostSettingGroup.ScreenCapture)
                {
                    if (hostPermission.HostsettingsRead)
                    {
                        if (hostSetting.HostPermission.UserModeProfilesEditable)
                        {
                            // The profile is changed only when a profile with the requested key
                            // exists on the host. An unknown key is ignored without error.
                            if (hostSettings.currentUserModeProfile.profileKey != hostSetting.CurrentUserModeProfile.Value.ProfileId)
                            {
                                IProxyUserModeProfile profile = null;
                                // The first profile with the requested key is selected.
                                foreach (IProxyUserModeProfile proxyGwyProfile in hostSettings.getUserModeProfiles())
                                {
                                    if (proxyGwyProfile.profileKey == hostSetting.CurrentUserModeProfile.Value.ProfileId)
                                    {
                                        profile = proxyGwyProfile;
                                        break;
                                    }
                                }

                                if (profile != null)
                                {
                                    hostSettings.currentUserModeProfile = profile;
                                }
                            }
                        }

                        // The kernel-mode switches need host kernel-mode support and their own
                        // editable flags.
                        if (hostSetting.HostPermission.SupportKernelMode)
                        {
                            if (hostSetting.HostPermission.AllowKernelModeEditable)
                            {
                                if (hostSettings.allowKernelMode != (hostSetting.AllowKernelMode.Value ? 1 : 0))
                                {
                                    hostSettings.allowKernelMode = hostSetting.AllowKernelMode.Value ? 1 : 0;
                                }
                            }

                            if (hostSetting.HostPermission.AttachAtStartupEditable)
                            {
                                if (hostSettings.attachAtStartup != (hostSetting.AttachAtStartup.Value ? 1 : 0))
                                {
                                    hostSettings.attachAtStartup = hostSetting.AttachAtStartup.Value ? 1 : 0;
                                }
                            }
                        }

                        // Ring-buffer size and wait timeout are written only when the host
                        // supports the advanced kernel-mode settings.
                        if (hostSetting.HostPermission.SupportKernelModeAdvSettings)
                        {
                            if (hostSetting.HostPermission.KernelRingBufferSizeEditable)
                            {
                                if (hostSettings.kernelmodeRingBufferSizeKB != hostSetting.KernelmodeRingBufferSizeKB.Value)
                                {
                                    hostSettings.kernelmodeRingBufferSizeKB = hostSetting.KernelmodeRingBufferSizeKB.Value;
                                }
                            }

                            if (hostSetting.HostPermission.KernelWaitTimeoutEditable)
                            {
                                if (hostSettings.kernelmodeWaitTimeoutMS != hostSetting.KernelmodeWaitTimeoutMS.Value)
                                {
                                    hostSettings.kernelmodeWaitTimeoutMS = hostSetting.KernelmodeWaitTimeoutMS.Value;
                                }
                            }
                        }

                        // This runs after any profile switch above, so it edits the profile now
                        // current on the host.
                        if (hostSetting.HostPermission.UserModeProfilesEditable)
                        {
                            // Profile key "0" is the only profile whose fields are edited in
                            // place. Other profiles are only selected, as above.
                            if (hostSettings.currentUserModeProfile.profileKey == "0")
                            {
                                if (hostSettings.currentUserModeProfile.description != hostSetting.CurrentUserModeProfile.Value.Description)
                                {
                                    hostSettings.currentUserModeProfile.description = hostSetting.CurrentUserModeProfile.Value.Description;
                                }

                                if (hostSettings.currentUserModeProfile.bandwidthLimit != hostSetting.CurrentUserModeProfile.Value.GatewayBandWidthLimit)
                                {
                                    hostSettings.currentUserModeProfile.bandwidthLimit = hostSetting.CurrentUserModeProfile.Value.GatewayBandWidthLimit;
                                }

                                if (hostSettings.currentUserModeProfile.captureFrequency != hostSetting.CurrentUserModeProfile.Value.CaptureFrequency)
                                {
                                    hostSettings.currentUserModeProfile.captureFrequency = hostSetting.CurrentUserModeProfile.Value.CaptureFrequency;
                                }

                                // Polling frequencies are skipped when the host reports
                                // SupportNoAdvancedCaptureSettings; the other profile fields are
                                // still written.
                                if (!hostSetting.HostPermission.SupportNoAdvancedCaptureSettings)
                                {
                                    if (hostSettings.currentUserModeProfile.bgPollingFrequency != hostSetting.CurrentUserModeProfile.Value.BgPollingFrequency)
                                    {
                                        hostSettings.currentUserModeProfile.bgPollingFrequency = hostSetting.CurrentUserModeProfile.Value.BgPollingFrequency;
                                    }

                                    if (hostSettings.currentUserModeProfile.fgPollingFrequency != hostSetting.CurrentUserModeProfile.Value.FpPollingFrequency)
                                    {
                                        hostSettings.currentUserModeProfile.fgPollingFrequency = hostSetting.CurrentUserModeProfile.Value.FpPollingFrequency;
                                    }
                                }

                                if (hostSettings.currentUserModeProfile.imageQuality != hostSetting.CurrentUserModeProfile.Value.ImageQuality)
                                {
                                    hostSettings.currentUserModeProfile.imageQuality = hostSetting.CurrentUserModeProfile.Value.ImageQuality;
                                }

                                if (hostSettings.currentUserModeProfile.imageType != hostSetting.CurrentUserModeProfile.Value.ImageType)
                                {
                                    hostSettings.currentUserModeProfile.imageType = hostSetting.CurrentUserModeProfile.Value.ImageType;
                                }
                            }
                        }
                    }
                }

                // Extension tags need the read/write right on top of the group match, and are
                // checked again against the entity's editable flag and host support.
                if (settingGroup == HostSettingGroup.ExtensionTags && hostPermission.HostsettingsReadWriteExtensionTags)
                {
                    if (hostSetting.HostPermission.ExtensionTagsEditable && hostPermission.SupportExtensionTags)
                    {
                        IProxyNamedValuesEdit extensionTagsNamedValuesEdit = hostSettings.extensiontags;
                        foreach (ProxyNamedValue tag in hostSetting.ExtensionTags.Value)
                        {
                            if (tag.DataState == DataState.New)
                            {
                                // New tags are added by name and value; tags marked None are left
                                // untouched.
                                extensionTagsNamedValuesEdit.Add(tag.ItemName, tag.ItemValue);
                            }
                            else if (tag.DataState == DataState.Deleted)
                            {
                                // Deleted tags are removed by name.
                                extensionTagsNamedValuesEdit.Remove(tag.ItemName);
                            }
                            else if (tag.DataState == DataState.Modified)
                            {
                                // A modified tag is removed and then added again, so a changed
                                // value is written even though the name stays the same.
                                extensionTagsNamedValuesEdit.Remove(tag.ItemName);
                                extensionTagsNamedValuesEdit.Add(tag.ItemName, tag.ItemValue);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure outside the per-gateway loop ends the whole write. Fields written
                // before it stay on the host.
                var code = Marshal.GetHRForException(ex);
                var eEx = new ProxySDKException("Error updating host settings.", ex, code, GatewayHelper.GetProxyErrorInfo(code));
                this.m_SymeVio.WriteException(eEx);
                throw eEx;
            }
            finally
            {
                // The log marks where the notification suppression ends.
                LogManager.SymeVio.WriteDebug("SetHostSettings - reset IgnoreUpdateNotifications to false.");
                // Runs on success and on failure, so host notifications are never left suppressed
                // after a write.
                this.m_IgnoreUpdateNotifications = false;
            }
        }

        /// <summary>
        /// Clear objects
        /// </summary>
        private void ClearObjects()
        {
            // Runs under the shared lock so a concurrent read cannot repopulate a field halfway
            // through the reset.
            lock (syncObj)
            {
                //// Clear out connection status
                this.m_ConnectedState = HostConnectedState.NotConnected;
                // The stored error is cleared together with the state, so HostConnectError does
                // not outlive a new connection attempt.
                this.m_HostConnectError = string.Empty;
                this.m_HostConnectErrorCode = 0;

                // The next ReadHostPermission call parses permissions from the new settings.
                this.m_ProxyHostPermission = null;
                this.m_HostGatewayConfigs = null;
                this.m_HostSettings = null;
                // The rights map is emptied in place, so callers holding HostRightsList see it
                // empty.
                this.m_HostRightsEnum.Clear();

                // Resets to the normal settings variant; a later GetHostSettings with template
                // mode true will then force a reload.
                this.m_IsTSTemplateMode = false;
                this.m_IgnoreUpdateNotifications = false;
                this.m_RefreshSettings = false;
                this.m_RefreshGatewayConfigs = false;
                // All refresh and terminate flags are cleared, so CheckReloadHostSettings returns
                // false until something new happens.
                this.m_TerminateConnectionCalled = false;
            }
        }
        #endregion "Read, Initialize, and Clear Data"

        #region "Read Host Rights"

        /// <summary>
        /// Each security object must implement IProxySecurity_v9, or the cast throws and the rights
        /// map stays partly filled.
        /// </summary>
        private void ReadEnumerations(IProxyHostSettings settings)
        {
            // Clearing first lets ReadEnumerations run again on reconnect or a mode switch without
            // duplicate-key errors from AddHostRights.
            this.m_HostRightsEnum.Clear();

            LogManager.SymeVio.WriteDebug("ReadEnumerations - Begin");
            // Adds the settings, service and admin rights in that order; TS-user rights are added
            // separately by ReadTSUsersEnumerations.
            this.AddHostRights(((IProxySecurity_v9)settings.settingsSecurity).GetProxyAccessRights(), ProxySecurityType.sectypeHostSettings);
            this.AddHostRights(((IProxySecurity_v9)settings.serviceSecurity).GetProxyAccessRights(), ProxySecurityType.sectypeHostService);
            this.AddHostRights(((IProxySecurity_v9)settings.adminSecurity).GetProxyAccessRights(), ProxySecurityType.sectypeHostAdmin);

            LogManager.SymeVio.WriteDebug("ReadEnumerations - End");
        }

        /// <summary>
        /// Does not clear the map, so it must follow ReadEnumerations. Calling it twice without a
        /// clear throws from AddHostRights on the duplicate key.
        /// </summary>
        private void ReadTSUsersEnumerations(IProxyHostSettings settings)
        {
            LogManager.SymeVio.WriteDebug("ReadTSUsersEnumerations - Begin");
            this.AddHostRights(((IProxySecurity_v9)settings.tsUsers).GetProxyAccessRights(), ProxySecurityType.sectypeHostTSUsers);
            LogManager.SymeVio.WriteDebug("ReadTSUsersEnumerations - End");
        }

        /// <summary>
        /// Splits one security object's rights into three tables by right type, then adds the three
        /// tables to m_HostRightsEnum.
        /// </summary>
        private void AddHostRights(IProxyAccessRights accessRights, ProxySecurityType secType)
        {
            // Keyed by bitmask, so each mask maps to exactly one name.
            Dictionary<int, string> specificDict = new Dictionary<int, string>();
            Dictionary<int, string> generalDict = new Dictionary<int, string>();
            Dictionary<int, string> descriptionDict = new Dictionary<int, string>();
            foreach (IProxyAccessRight accessRight in accessRights)
            {
                // Rights are split into specific, general and type-0 (description) lists. A
                // duplicate bitmask keeps its first name.
                if (accessRight.rightType == ProxyAccessRightType.PROXY_ACCESS_SPECIFIC)
                {
                    if (!specificDict.ContainsKey(accessRight.bitmask))
                    {
                        specificDict.Add(accessRight.bitmask, accessRight.name);
                    }
                }
                else if (accessRight.rightType == ProxyAccessRightType.PROXY_ACCESS_GENERAL)
                {
                    if (!generalDict.ContainsKey(accessRight.bitmask))
                    {
                        generalDict.Add(accessRight.bitmask, accessRight.name);
                    }
                }
                else if ((int)accessRight.rightType == 0)
                {
                    if (!descriptionDict.ContainsKey(accessRight.bitmask))
                    {
                        descriptionDict.Add(accessRight.bitmask, accessRight.name);
                    }
                }
            }

            // Each security type adds three keys: its name, name + "General" and name +
            // "Description". Add throws if the same type is added twice without a Clear.
            this.m_HostRightsEnum.Add(secType.ToString(), specificDict);
            // For example, sectypeHostSettings adds the keys "sectypeHostSettings",
            // "sectypeHostSettingsGeneral" and "sectypeHostSettingsDescription", since ToString on
            // an enum gives its member name.
            this.m_HostRightsEnum.Add(secType.ToString() + "General", generalDict);
            // Empty tables are still added, so all three keys exist even when the object lists no
            // rights of a type.
            this.m_HostRightsEnum.Add(secType.ToString() + "Description", descriptionDict);
        }

        #endregion "Read Host Rights"

        #region "Parse Host Rights"
        /// <summary>
        /// Builds the permission set from three sources: maxAccess masks on the security objects,
        /// the host's support flags and the lock flags, combined into editable flags.
        /// </summary>
        private ProxyHostPermission ParseHostPermissions(IProxyHostSettings settings)
        {
            // The host version comes from live ProxyHA status, not from the settings object.
            IProxyVersion hostVersion = this.m_ProxyHA.status.hostVersion;
            // Builds up to 20 and from 1676 upward pass the kernel-mode check. For example 15 and
            // 1700 pass, 500 does not.
            bool supportKernelModeVersionCheck = (hostVersion.buildNo >= 1676 || hostVersion.buildNo <= 20) ? true : false;

            // The highest access the caller holds on the settings security object; each flag below
            // tests one bit of it.
            int rights = settings.settingsSecurity.maxAccess;
            var hostPermission = new ProxyHostPermission();

            ////ProxyHostPermission settings rights
            hostPermission.HostsettingsRead = Convert.ToBoolean(rights & 1);
            // For example, rights 0x63 (bits 0x1, 0x2, 0x20, 0x40) give read, write, read-gateways
            // and write-gateways true, and WriteAccess false, because 0x4 is clear.
            hostPermission.HostsettingsReadGatewayConfigs = Convert.ToBoolean(rights & 0x20);
            // Write access to gateway configs also requires read access, so 0x40 without 0x20
            // gives false.
            hostPermission.HostsettingsWriteGatewayConfigs = Convert.ToBoolean(rights & 0x40) && hostPermission.HostsettingsReadGatewayConfigs;
            hostPermission.HostsettingsWrite = Convert.ToBoolean(rights & 0x2);
            hostPermission.HostsettingsWriteEx = Convert.ToBoolean(rights & 0x100);
            hostPermission.HostsettingsWriteAccess = Convert.ToBoolean(rights & 0x4);
            hostPermission.HostsettingsReadLicenses = Convert.ToBoolean(rights & 0x8);
            hostPermission.HostsettingsWriteLicenses = Convert.ToBoolean(rights & 0x10);
            hostPermission.HostsettingsReadConfiguration = Convert.ToBoolean(rights & 0x80);
            hostPermission.HostsettingsReadPermissions = Convert.ToBoolean(rights & READ_DAC);
            hostPermission.HostsettingsWritePermissions = Convert.ToBoolean(rights & WRITE_DAC);
            hostPermission.HostsettingsTakeOwnership = Convert.ToBoolean(rights & WRITE_OWNER);
            hostPermission.HostsettingsReadWriteExtensionTags = Convert.ToBoolean(rights & 0x200);

            //// hostsettingsRunLocalAsUser should task into account for personal host administrator
            //// Not enough host access or owned by another user.
            //// User requires Hostsettings_Write Hostsettings_WriteAccess Hostsettings_WriteLicenses
            //// Host_Settings_WriteGatewayConfigs Hostsettings_WriteEx
            hostPermission.RunningLocalSettingsAsNormalUser =
                       hostPermission.HostsettingsWrite &&
                       hostPermission.HostsettingsWriteAccess &&
                       hostPermission.HostsettingsWriteLicenses &&
                       hostPermission.HostsettingsWriteGatewayConfigs &&
                       hostPermission.HostsettingsWriteEx;

            ////Host Admin rights
            rights = settings.adminSecurity.maxAccess;
            // The same mask variable now holds the admin security object's rights.
            hostPermission.HostadminReadHostStatus = Convert.ToBoolean(rights & 0x2);
            hostPermission.HostadminTerminateConnection = Convert.ToBoolean(rights & 0x4);
            hostPermission.HostadminPauseResumeScreenCap = Convert.ToBoolean(rights & 0x10);
            hostPermission.HostadminReadPermissions = Convert.ToBoolean(rights & READ_DAC);
            hostPermission.HostadminWritePermissions = Convert.ToBoolean(rights & WRITE_DAC);
            hostPermission.HostadminTakeOwnership = Convert.ToBoolean(rights & WRITE_OWNER);

            ////Host Service rights
            rights = settings.serviceSecurity.maxAccess;
            // Only the permission bits are read from the service security object.
            hostPermission.HostserviceReadPermissions = Convert.ToBoolean(rights & READ_DAC);
            hostPermission.HostserviceWritePermissions = Convert.ToBoolean(rights & WRITE_DAC);
            hostPermission.HostserviceTakeOwnership = Convert.ToBoolean(rights & WRITE_OWNER);

            // The TS flags stay false on hosts without terminal-services settings support, which
            // keeps TSSettingsEditable and TSUsersEditable false as well.
            if (settings[SupportedSettings.supportTSSettings] != 0)
            {
                // The settings mask is read again here with bit 0x1, the same bit as
                // HostsettingsRead.
                hostPermission.HostsettingsTSRead = Convert.ToBoolean(settings.settingsSecurity.maxAccess & 0x1);
                hostPermission.TSUsersReadPermissions = Convert.ToBoolean(settings.tsUsers.maxAccess & READ_DAC);
            }
            else
            {
                hostPermission.HostsettingsTSRead = false;
                hostPermission.TSUsersReadPermissions = false;
            }

            ////supported (host-wide) settings (IProxyHostSettings2 methods or not supported by Pre-apliance host)
            hostPermission.SuppressAlwaysSupported = settings[SupportedSettings.supportKeySuppressionOnStartup] != 0;
            // Support flags are true for any non-zero value the host reports for that setting.
            hostPermission.SuppressEnabledSupported = settings[SupportedSettings.supportFirst] != 0;
            hostPermission.SupportPermitScreenBlankingOnConnect = settings[SupportedSettings.supportPermitScreenBlankingOnConnect] != 0;
            hostPermission.SupportPermitScreenBlankingOnStartup = settings[SupportedSettings.supportPermitScreenBlankingOnStartup] != 0;
            hostPermission.SupportRebootOnDisconnect = settings[SupportedSettings.supportRebootOnDisconnect] != 0;
            hostPermission.SupportLogoutOnDisconnect = settings[SupportedSettings.supportLogoutOnDisconnect] != 0;
            hostPermission.SupportGatewayCapabilities = settings[SupportedSettings.supportGatewayCapabilities] != 0;
            hostPermission.SupportConfigByGateway = settings[SupportedSettings.supportConfigByGateway] != 0;
            hostPermission.SupportUseWindowsSecurity = settings[SupportedSettings.supportUseWindowsSecurity] != 0;
            hostPermission.SupportSecurityProxy = settings[SupportedSettings.supportSecurityProxy] != 0;
            hostPermission.SupportAllowRemoteAdmin = settings[SupportedSettings.supportAllowRemoteAdmin] != 0;
            hostPermission.SupportNormalizePerformance = settings[SupportedSettings.supportNormalizePerformance] != 0;
            hostPermission.SupportUseEncryption = settings[SupportedSettings.supportUseEncryption] != 0;
            hostPermission.SupportLockWorkstationOnDisconnect = settings[SupportedSettings.supportLockWorkstationOnDisconnect] != 0;
            hostPermission.SupportManageVisualEffects = settings[SupportedSettings.supportManageVisualEffects] != 0;
            hostPermission.SupportProtocolTCP = settings[SupportedSettings.supportProtocolTCP] != 0;
            hostPermission.SupportAltPorts = settings[SupportedSettings.supportAltPorts] != 0;
            hostPermission.SupportAddressRestrictionsTCP = settings[SupportedSettings.supportAddressRestrictionsTCP] != 0;
            hostPermission.SupportAddressRestrictionsIP = settings[SupportedSettings.supportAddressRestrictionsIP] != 0;
            hostPermission.SupportPreferredCiphers = settings[SupportedSettings.supportPreferredCiphers] != 0;
            hostPermission.SupportControlConnections = settings[SupportedSettings.supportControlConnections] != 0;
            hostPermission.SupportUserModeProfiles = settings[SupportedSettings.supportUserModeProfiles] != 0;
            hostPermission.SupportHostNotifications = settings[SupportedSettings.supportHostNotifications] != 0;
            hostPermission.SupportShowBugPanel = settings[SupportedSettings.supportShowBugPanel] != 0;
            hostPermission.SupportWatermarks = settings[SupportedSettings.supportHostConsoleWatermark] != 0;
            hostPermission.SupportLockWorkstationOnDefault = settings[SupportedSettings.supportLockWorkstationOnDefault] != 0;
            hostPermission.SupportKernelMode = settings[SupportedSettings.supportKernelMode] != 0;
            hostPermission.SupportKernelModeVersionCheck = supportKernelModeVersionCheck;
            hostPermission.SupportUserModeScreenCapture = settings[SupportedSettings.supportUserModeScreenCapture] != 0;
            hostPermission.SupportTSSettings = settings[SupportedSettings.supportTSSettings] != 0;
            hostPermission.SupportHextileEncoding = settings[SupportedSettings.supportHextileEncoding] != 0;
            hostPermission.SupportDropAllowAccessInControlPanel = settings[SupportedSettings.supportDropAllowAccessInControlPanel] != 0;
            hostPermission.SupportTerminalServices = settings[SupportedSettings.supportTerminalServices] != 0;
            hostPermission.SupportTSUsers = settings[SupportedSettings.supportTSUsers] != 0;
            hostPermission.SupportDisableAeroGlass = settings[SupportedSettings.supportDisableAeroGlass] != 0;
            hostPermission.SupportExtensionTags = settings[SupportedSettings.supportExtensionTags] != 0;
            hostPermission.SupportRunningAsRootInstance = settings[SupportedSettings.supportRunningAsRootInstance] != 0;
            hostPermission.SupportHostActiveUsers = settings[SupportedSettings.supportHostActiveUsers] != 0;
            hostPermission.SupportCitrixDesktopOnly = settings[SupportedSettings.supportCitrixDesktopOnly] != 0;
            hostPermission.SupportKernelModeAdvSettings = settings[SupportedSettings.supportKernelModeAdvSettings] != 0;
            hostPermission.SupportDropProtocolIPX = settings[SupportedSettings.supportDropProtocolIPX] != 0;
            hostPermission.SupportWebSocketProtocols = settings[SupportedSettings.supportWebsocketProtocols] != 0;
            hostPermission.SupportRemoteSecurity_v9 = settings[SupportedSettings.supportRemoteSecurity_v9] != 0;
            hostPermission.SupportHostServicesEnabled = settings[SupportedSettings.supportHostServicesEnabled] != 0;
            hostPermission.SupportSensitiveToLockScreen = settings[SupportedSettings.supportSensitiveToLockScreen] != 0;
            // Flags named SupportNo... are true when the host reports the feature as absent;
            // SetHostSettings skips the matching writes then.
            hostPermission.SupportNoSimplePassword = settings[SupportedSettings.supportFirstOldThing] != 0;
            hostPermission.SupportNoBeep = settings[SupportedSettings.supportNoBeep] != 0;
            hostPermission.SupportNoAppearance = settings[SupportedSettings.supportNoAppearance] != 0;
            hostPermission.SupportNoAccess = settings[SupportedSettings.supportNoAccess] != 0;
            hostPermission.SupportNoAccessTimes = settings[SupportedSettings.supportNoAccessTimes] != 0;
            hostPermission.SupportNoPermissionToConnect = settings[SupportedSettings.supportNoPermissionToConnect] != 0;
            hostPermission.SupportNoConfigureEncryption = settings[SupportedSettings.supportNoConfigureEncryption] != 0;
            hostPermission.SupportNoConnectionRestrictions = settings[SupportedSettings.supportNoConnectionRestrictions] != 0;
            hostPermission.SupportNoLicense = settings[SupportedSettings.supportNoLicense] != 0;
            hostPermission.SupportNoPeerToPeer = settings[SupportedSettings.supportNoPeerToPeer] != 0;
            hostPermission.SupportNoUDP = settings[SupportedSettings.supportNoUDP] != 0;
            hostPermission.SupportNoAdvancedCaptureSettings = settings[SupportedSettings.supportNoAdvancedCaptureSettings] != 0;
            hostPermission.SupportRemoteSysInfoReport = settings[SupportedSettings.supportRemoteSysInfoReport] != 0;

            ////settings editable
            //// Local Settings Editable
            hostPermission.StationNameEditable = settings.get_isSettingLocked(LockedSettings.lockFirst) == 0 && hostPermission.HostsettingsWrite;
            hostPermission.PasswordEditable = settings.get_isSettingLocked(LockedSettings.lockPassword) == 0 && hostPermission.HostsettingsWriteAccess;
            hostPermission.BeepOnConnectEditable = settings.get_isSettingLocked(LockedSettings.lockBeepOnConnect) == 0 && hostPermission.HostsettingsWrite;
            hostPermission.BeepEveryEditable = settings.get_isSettingLocked(LockedSettings.lockBeepEvery) == 0 && hostPermission.HostsettingsWrite;
            hostPermission.ShowBugPanelEditable = settings.get_isSettingLocked(LockedSettings.lockShowBugPanel) == 0 && hostPermission.HostsettingsWrite;
            hostPermission.WatermarksEditable = settings.get_isSettingLocked(LockedSettings.lockHostConsoleWatermark) == 0 && hostPermission.HostsettingsWrite;
            hostPermission.IdleAppearanceEditable = settings.get_isSettingLocked(LockedSettings.lockIdleAppearance) == 0 && hostPermission.HostsettingsWrite;
            hostPermission.ConnectedAppearanceEditable = settings.get_isSettingLocked(LockedSettings.lockConnectedAppearance) == 0 && hostPermission.HostsettingsWrite;
            // Access-related settings need HostsettingsWriteAccess rather than HostsettingsWrite.
            hostPermission.AccessEditable = settings.get_isSettingLocked(LockedSettings.lockAccess) == 0 && hostPermission.HostsettingsWriteAccess;
            hostPermission.AccessTimesEditable = settings.get_isSettingLocked(LockedSettings.lockAccessTimes) == 0 && hostPermission.HostsettingsWriteAccess;
            hostPermission.HostServicesEditable = settings.get_isSettingLocked(LockedSettings.lockHostServicesEnabled) == 0 && hostPermission.HostsettingsWriteAccess;
            hostPermission.PermissionEditable = settings.get_isSettingLocked(LockedSettings.lockPermission) == 0 && hostPermission.HostsettingsWriteAccess;
            hostPermission.GrantTimeEditable = settings.get_isSettingLocked(LockedSettings.lockGrantTime) == 0 && hostPermission.HostsettingsWriteAccess;
            hostPermission.RequestTimeEditable = settings.get_isSettingLocked(LockedSettings.lockRequestTime) == 0 && hostPermission.HostsettingsWriteAccess;
            hostPermission.KeySuppressionEditable = settings.get_isSettingLocked(LockedSettings.lockKeySuppression) == 0 && hostPermission.HostsettingsWrite;
            hostPermission.ScreenBlankingEditable = settings.get_isSettingLocked(LockedSettings.lockScreenBlanking) == 0 && hostPermission.HostsettingsWrite;
            hostPermission.RebootEditable = settings.get_isSettingLocked(LockedSettings.lockReboot) == 0 && hostPermission.HostsettingsWrite;
            hostPermission.NormalizePerformanceEditable = settings.get_isSettingLocked(LockedSettings.lockNormalizePerformance) == 0 && hostPermission.HostsettingsWrite;
            // Security-object settings depend on the write-permissions right of their own object.
            hostPermission.SettingsSecurityEditable = settings.get_isSettingLocked(LockedSettings.lockSettingsSecurity) == 0 && hostPermission.HostsettingsWritePermissions;
            hostPermission.AllowRemoteAdminEditable = settings.get_isSettingLocked(LockedSettings.lockAllowRemoteAdmin) == 0 && hostPermission.HostsettingsWriteAccess;
            hostPermission.ConfigByGatewayEditable = settings.get_isSettingLocked(LockedSettings.lockConfigByGateway) == 0 && hostPermission.HostsettingsWriteAccess;
            hostPermission.ConnectByGatewayEditable = settings.get_isSettingLocked(LockedSettings.lockConnectByGateway) == 0 && hostPermission.HostsettingsWriteAccess;
            hostPermission.AccessControlPanelEditable = settings.get_isSettingLocked(LockedSettings.lockAccessControlPanel) == 0 && hostPermission.HostsettingsWriteAccess;
            // License editing needs the write-licenses right.
            hostPermission.LicensesEditable = settings.get_isSettingLocked(LockedSettings.lockLicenses) == 0 && hostPermission.HostsettingsWriteLicenses;
            hostPermission.LogoutOnDisconnectEditable = settings.get_isSettingLocked(LockedSettings.lockLogoutOnDisconnect) == 0 && hostPermission.HostsettingsWrite;
            hostPermission.AdminPasswordEditable = settings.get_isSettingLocked(LockedSettings.lockAdminPassword) == 0 && hostPermission.HostsettingsWriteAccess;
            hostPermission.AdminPasswordRequiredEditable = settings.get_isSettingLocked(LockedSettings.lockAdminPasswordRequired) == 0 && hostPermission.HostsettingsWriteAccess;
            hostPermission.UseWindowsSecurityEditable = settings.get_isSettingLocked(LockedSettings.lockUseWindowsSecurity) == 0 && hostPermission.HostsettingsWriteAccess;
            hostPermission.SecurityProxyEditable = settings.get_isSettingLocked(LockedSettings.lockSecurityProxy) == 0 && hostPermission.HostsettingsWriteAccess;
            // Protocols are never editable in terminal-services template mode. This depends on
            // m_IsTSTemplateMode at parse time, and the result stays cached until ClearObjects or
            // a template-mode switch.
            hostPermission.ProtocolsEditable = settings.get_isSettingLocked(LockedSettings.lockProtocols) == 0 && hostPermission.HostsettingsWrite && !m_IsTSTemplateMode;
            // Depends on HostsettingsWriteGatewayConfigs, which already requires the read right,
            // so gateway editing implies gateway reading.
            hostPermission.GatewayConfigsEditable = settings.get_isSettingLocked(LockedSettings.lockGatewayConfigs) == 0 && hostPermission.HostsettingsWriteGatewayConfigs;
            hostPermission.ServiceSecurityEditable = settings.get_isSettingLocked(LockedSettings.lockServiceSecurity) == 0 && hostPermission.HostserviceWritePermissions;
            hostPermission.AdminSecurityEditable = settings.get_isSettingLocked(LockedSettings.lockAdminSecurity) == 0 && hostPermission.HostadminWritePermissions;
            hostPermission.EmergencyPasswordEditable = settings.get_isSettingLocked(LockedSettings.lockEmergencyPassword) == 0 && hostPermission.HostsettingsWriteAccess;
            hostPermission.UseEncryptionEditable = settings.get_isSettingLocked(LockedSettings.lockUseEncryption) == 0 && hostPermission.HostsettingsWrite;
            hostPermission.LockWorkstationOnDisconnectEditable = settings.get_isSettingLocked(LockedSettings.lockLockWorkstationOnDisconnect) == 0 && hostPermission.HostsettingsWrite;
            hostPermission.VisualEffectsEditable = settings.get_isSettingLocked(LockedSettings.lockVisualEffects) == 0 && hostPermission.HostsettingsWrite;
            hostPermission.ManageVisualEffectsEditable = settings.get_isSettingLocked(LockedSettings.lockManageVisualEffects) == 0 && hostPermission.HostsettingsWrite;
            hostPermission.PreferredCiphersEditable = settings.get_isSettingLocked(LockedSettings.lockPreferredCiphers) == 0 && hostPermission.HostsettingsWrite;
            hostPermission.LockWorkstationOnDefaultEditable = settings.get_isSettingLocked(LockedSettings.lockLockWorkstationOnDefault) == 0 && hostPermission.HostsettingsWriteAccess;
            hostPermission.SensitiveToLockScreenEditable = settings.get_isSettingLocked(LockedSettings.lockSensitiveToLockScreen) == 0 && hostPermission.HostsettingsWriteAccess;
            hostPermission.HostNotificationsEditable = settings.get_isSettingLocked(LockedSettings.lockHostNotifications) == 0 && hostPermission.HostsettingsWrite;
            hostPermission.PreferUserModeEditable = settings.get_isSettingLocked(LockedSettings.lockPreferUserMode) == 0 && hostPermission.HostsettingsWrite;
            hostPermission.UserModeProfilesEditable = settings.get_isSettingLocked(LockedSettings.lockUserModeProfiles) == 0 && hostPermission.HostsettingsWrite;
            hostPermission.ExtensionTagsEditable = settings.get_isSettingLocked(LockedSettings.lockExtensionTags) == 0 && hostPermission.HostsettingsReadWriteExtensionTags;
            hostPermission.AllowKernelModeEditable = settings.get_isSettingLocked(LockedSettings.lockAllowKernelMode) == 0 && hostPermission.HostsettingsWrite;
            hostPermission.AttachAtStartupEditable = settings.get_isSettingLocked(LockedSettings.lockAttachAtStartup) == 0 && hostPermission.HostsettingsWrite;
            hostPermission.CitrixDesktopOnlyEditable = settings.get_isSettingLocked(LockedSettings.lockCitrixDesktopOnly) == 0 && hostPermission.HostsettingsWrite;
            hostPermission.KernelWaitTimeoutEditable = settings.get_isSettingLocked(LockedSettings.lockKernelWaitTimeout) == 0 && hostPermission.HostsettingsWrite;
            hostPermission.KernelRingBufferSizeEditable = settings.get_isSettingLocked(LockedSettings.lockKernelRingBufferSize) == 0 && hostPermission.HostsettingsWrite;

            //// Terminal Services settings / User Editable
            hostPermission.TSSettingsEditable = settings.get_isSettingLocked(LockedSettings.lockTSSettings) == 0 && hostPermission.HostsettingsTSRead;
            // Tied to the TS-users read-permissions flag, which is false when TS settings are
            // unsupported.
            hostPermission.TSUsersEditable = settings.get_isSettingLocked(LockedSettings.lockTSUsers) == 0 && hostPermission.TSUsersReadPermissions;
            // True when any of the three objects' permissions can be read.
            hostPermission.HostReadAnyPermissions = hostPermission.HostsettingsReadPermissions || hostPermission.HostserviceReadPermissions || hostPermission.HostadminReadPermissions;
            // True when any of the three objects' permissions can be read or written.
            hostPermission.SetSecurityPermissions = hostPermission.HostReadAnyPermissions || hostPermission.HostsettingsWritePermissions || hostPermission.HostserviceWritePermissions || hostPermission.HostadminWritePermissions;

            return hostPermission;
        }

        #endregion "Parse Host Rights"

        /// <summary>
        /// Fills an SDK entity from a host gateway object, overwriting every mapped field. Used
        /// both to build list entries and to refresh the caller's entity after an add.
        /// </summary>
        private void SetGatewayConfigProperties(GatewayConfig cfg, IProxyGatewayConfig gatewayConfig, string locale, string dateTimeFormat, string timeFormat, bool gatewayConfigEditable)
        {
            // The formats are stored on the entity for later display; they are not used to convert
            // the dates here.
            cfg.DateTimeFormat = dateTimeFormat;
            cfg.TimeFormat = timeFormat;
            // Uses the cached permission field, so it must have been parsed before any config is
            // filled. All shown callers first go through ReadHostPermission.
            cfg.SupportNoUDP = this.m_ProxyHostPermission.SupportNoUDP;
            // Editability comes from the caller's parameter rather than the cached permission.
            cfg.GatewayConfigsEditable = gatewayConfigEditable;
            // A failing network-address read is turned into an empty string so one field does not
            // stop the whole config from being filled.
            try
            {
                cfg.GatewayNetworkAddress = gatewayConfig.gatewayNetworkAddress;
            }
            catch (Exception)
            {
                cfg.GatewayNetworkAddress = string.Empty;
            }

            // Set before the template check, so the numeric status is filled in both modes even
            // when its text stays empty.
            cfg.GatewayLastStatus = gatewayConfig.gatewayLastStatus;
            cfg.GatewayLastStatusStr = string.Empty;
            cfg.GatewayStationSpecifier = gatewayConfig.gatewayStationSpecifier;
            // Records the mode in which the entity was filled.
            cfg.IsTSTemplateMode = this.m_IsTSTemplateMode;
            cfg.GatewayDisplayName = gatewayConfig.gatewayDisplayName;
            cfg.GatewayAuthenticatedIdentity = gatewayConfig.gatewayAuthenticatedIdentity;
            cfg.GatewayControlMode = gatewayConfig.gatewayControlMode;
            cfg.GatewayGUID = gatewayConfig.gatewayGUID;
            cfg.GatewayIsConnectionActive = gatewayConfig.gatewayIsConnectionActive;
            cfg.GatewayIsControlConnection = gatewayConfig.gatewayIsControlConnection;
            cfg.GatewayIsDuplicate = gatewayConfig.gatewayIsDuplicate;
            cfg.GatewayKey = gatewayConfig.gatewayKey;
            // Last-connect and last-update dates are read only outside template mode and keep
            // their previous values otherwise.
            if (!this.m_IsTSTemplateMode)
            {
                cfg.GatewayLastConnect = (DateTime)gatewayConfig.gatewayLastConnect;
                cfg.GatewayLastUpdate = (DateTime)gatewayConfig.gatewayLastUpdate;

                // Status 0 is shown as "OK" and 1 as pending; any other value is looked up as an
                // error message. In template mode the text stays empty.
                cfg.GatewayLastStatusStr = gatewayConfig.gatewayLastStatus == 0 ? "OK" : gatewayConfig.gatewayLastStatus == 1 ? "Connection attempt pending" : this.GetProxyErrorInfo(gatewayConfig.gatewayLastStatus);
            }

            cfg.GatewayOrdinal = gatewayConfig.gatewayOrdinal;
            cfg.GatewayProtocol = gatewayConfig.gatewayProtocol;
            cfg.GatewaySecurityModel = gatewayConfig.gatewaySecurityModel;
            cfg.GatewaySharedSecret = gatewayConfig.gatewaySharedSecret;

            // Marks the entity unchanged, so a later SetHostSettings skips it unless the caller
            // changes its state.
            cfg.DataState = DataState.None;
            // Uses Contains, while the add path in SetHostSettings uses StartsWith, so here "SSL"
            // or "WSS" anywhere in the protocol name counts.
            if (gatewayConfig.gatewayProtocol.Contains("SSL") || gatewayConfig.gatewayProtocol.Contains("WSS"))
            {
                // A certificate error is copied only when the host reports one; otherwise any
                // earlier value on the entity is set to null.
                IProxyCertError certError = gatewayConfig.gatewayCertError;
                if (certError != null)
                {
                    cfg.ProxyCertError = new ProxyCertError()
                    {
                        GatewayName = gatewayConfig.gatewayStationSpecifier,
                        GatewayKey = gatewayConfig.gatewayKey,
                        Locale = locale,
                        CertName = certError.cert.name,
                        CertData = certError.cert.data,
                        CertThumbprint = certError.cert.thumbprint,
                        Encoding = certError.cert.encoding,
                        CertAction = (int)certError.action,
                        CertErrorCode = certError.error,
                        CertErrorDescription = GatewayHelper.GetProxyErrorInfo(certError.error),
                        CertificateData = this.m_SettingHelper.GetCertificateData(certError.cert.data)
                    };
                }
                else
                {
                    cfg.ProxyCertError = null;
                }
            }
            else
            {
                cfg.ProxyCertError = null;
            }
        }

        /// <summary>
        /// Replaces the diagnostics list on the given HostSetting with the host's current items.
        /// </summary>
        private void SetHostDiagnostics(ref HostSetting hostSettings)
        {
            // Created before the try, so the list assigned at the end exists even when reading
            // fails immediately.
            var diagnositcItems = new DiagnoticsItemCollection();

            try
            {
                // Read from live ProxyHA, not from the cached settings.
                var diagnotics = this.m_ProxyHA.getHostDiagnostics();
                DiagnoticsItem diagnoticsEntity = null;
                foreach (IProxyDiagnostic diagnostic in diagnotics)
                {
                    diagnoticsEntity = new DiagnoticsItem
                    {
                        Key = diagnostic.key,
                        Timestamp = (DateTime)diagnostic.timestamp,
                        Value = diagnostic.value
                    };

                    // Duplicates, as decided by the collection's Contains, are dropped.
                    if (!diagnositcItems.Contains(diagnoticsEntity))
                    {
                        diagnositcItems.Add(diagnoticsEntity);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors with this HResult are swallowed without logging. Any error leaves a
                // partial or empty diagnostics list instead of failing the whole settings read.
                if (ex.HResult != int.Parse("80040101", System.Globalization.NumberStyles.HexNumber))
                {
                    LogManager.SymeVio.WriteWarning("Error occured while reading Host Diagnostics.");
                    LogManager.SymeVio.WriteException(ex);
                }
            }

            // Always assigned, even after an error, so the property ends up holding whatever items
            // were read.
            hostSettings.HostDiagnoticsItem.Value = diagnositcItems;
        }

        /// <summary>
        /// Instance lookup used for gateway status text; unlike the GatewayHelper call used
        /// elsewhere, it falls back to "Unknown error".
        /// </summary>
        private string GetProxyErrorInfo(int code)
        {
            string errorInfo = "Unknown error";
            // Any failure while looking up the message keeps "Unknown error". Line breaks are
            // flattened so the text fits on one status line.
            try
            {
                ProxyErrorInfo proxyErrorInfo = new ProxyErrorInfo();
                // In the default unchecked context the cast keeps the bits, so -1 becomes
                // 4294967295.
                errorInfo = proxyErrorInfo.MessageForID((uint)code);
                errorInfo = errorInfo.Replace("\r\n", " ");
            }
            catch (Exception)
            {
            }

            // Returns either the flattened message or the fallback text; it never returns null
            // from a failed lookup.
            return errorInfo;
        }
    }
    #endregion "Private"
}
