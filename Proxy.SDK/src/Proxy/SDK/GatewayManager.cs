/*
 * Wraps one gateway connection object from the ProxySDKv10 COM library for a web console:
 * connecting and signing in, reading and writing gateway settings and licenses, managing groups,
 * hosts, recordings, input control and system-information reports. ConnectToGatewayByName starts
 * the sign-in, and the outcome comes back through the onConnect handlers wired in the constructor.
 * On success, the handler records the account, builds the access-rights lists and turns on change
 * notifications, which keep the cached settings, license summary and group dictionary current.
 * Settings, license summary and groups are loaded lazily on first use, under the static syncObj
 * and syncGroup locks. Public operations look up the live COM object, act on it, and wrap any
 * failure in a ProxySDKException that is logged through m_SymeVio and rethrown, unless the method
 * says otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Proxy.Common.Enums;
using Proxy.Common.Utils;
using Proxy.Entity.Common;
using Proxy.Entity.Web;
using Proxy.Interface.Log;
using Proxy.Log;
using Proxy.PrxException;
using System.Text;
using System.Security.Cryptography;

namespace Proxy.SDK
{
	public sealed class GatewayManager
	{

		#region Event Handlers
		public delegate void LicenseModelHandler(object sender, EventArgs e);

		/// <summary>
		/// Raised with null sender and arguments after a license add or delete has refreshed the
		/// cached license summary.
		/// </summary>
		public event LicenseModelHandler LicenseModelEvent;

		public delegate void RecordingErrorHandler(object sender, SessionEventArgs e);
		/// <summary>
		/// Raised with this as sender when an active recording reports a status that is not in the
		/// accepted list in m_ProxyGW_onRecordingDataChanged.
		/// </summary>
		public event RecordingErrorHandler RecordingErrorEvent;

		public delegate void ProxyConnectSucceededHandler(object sender, EventArgs e);
		/// <summary>
		/// Raised with a null EventArgs only after the whole post-sign-in setup in
		/// m_ProxyGW_onConnectSucceeded has finished without an exception.
		/// </summary>
		public event ProxyConnectSucceededHandler ProxyConnectSucceededEvent;

		public delegate void ProxyConnectFailedHandler(object sender, ProxyEventArgs e);
		/// <summary>
		/// Raised both when the gateway reports a failed connect and when setup after a successful
		/// sign-in throws; in both cases it carries the HRESULT and the text stored in
		/// m_GatewayConnectError.
		/// </summary>
		public event ProxyConnectFailedHandler ProxyConnectFailedEvent;

		public delegate void ProxyDisconnectHandler(object sender, ProxyEventArgs e);
		/// <summary>
		/// Raised after m_ProxyGW_onDisconnect has set the state back to NotConnected and built the
		/// error text.
		/// </summary>
		public event ProxyDisconnectHandler ProxyDisconnectEvent;

		public delegate void SysInfoCompleteHandler(object sender, EventArgs e);
		/// <summary>
		/// Raised with null sender when a report is added; raised with a ProxySysInfo as the sender
		/// when a report's status changes to a failed value.
		/// </summary>
		public event SysInfoCompleteHandler SysInfoCompleteEvent;

		public delegate void RefreshGroupHandler(object sender, EventArgs e);
		/// <summary>
		/// Raised from the finally block of the group-change handler, so subscribers are told even
		/// when updating the cache threw.
		/// </summary>
		public event RefreshGroupHandler RefreshGroupEvent;

		#endregion Event Handlers

		#region Private Data

		private const int CLASS_E_NOTLICENSED = unchecked((int)0x80040112);
		/// <summary>
		/// Static, so every GatewayManager in the process serializes on it; it guards the
		/// connection fields, m_GatewaySettings and m_LicenseSummary.
		/// </summary>
		private static object syncObj = new object();
		private static object syncSysInfo = new object();
		/// <summary>
		/// Static lock that guards every read and write of m_Groups, including its lazy first load.
		/// </summary>
		private static object syncGroup = new object();
		/// <summary>
		/// Cached settings object: filled on first ReadSettings call and replaced whenever the
		/// gateway raises a settings change.
		/// </summary>
		private ProxySDKv10.IProxyGWSettings3 m_GatewaySettings;
		/// <summary>
		/// Cached license summary: filled lazily by ReadLicenseSummary and reloaded when a license
		/// is added or deleted.
		/// </summary>
		private ProxySDKv10.IProxyLicenseSummary m_LicenseSummary;
		/// <summary>
		/// Group cache keyed by parsed group ID; null until first needed, so change events that
		/// arrive earlier are ignored and the later full load picks up current data.
		/// </summary>
		private Dictionary<Guid, ProxySDKv10.IProxyGWGroup> m_Groups;
		private ProxySDKv10.ProxyGW m_ProxyGW;
		private ISymeVio m_SymeVio;
		private string m_GatewayName;
		private string m_GatewayDisplayName;
		/// <summary>
		/// Filled by AddGatewayRights during sign-in; for each security type there are three keys:
		/// the type name with specific rights, the name plus "General", and the name plus
		/// "Description", each mapping bitmask to right name.
		/// </summary>
		private Dictionary<string, Dictionary<int, string>> m_GatewayRightsList; //save the right lists for the gateway
		private string m_Protocol;
		private SettingHelper m_SettingHelper;
		/// <summary>
		/// Moves NotConnected to Connecting on progress events, then to Connected or ConnectError,
		/// and back to NotConnected on disconnect.
		/// </summary>
		private GateWayConnectedState m_ConnectedState;
		/// <summary>
		/// Reset to empty when a connect starts; set by the failure, setup-error and disconnect
		/// paths.
		/// </summary>
		private string m_GatewayConnectError;
		private GatewayHelper m_GWHelper;
		private CommonHelper m_Helper;

		/// <summary>
		/// Name of the group whose ID is m_AllHostGroupId, looked up during sign-in; null before
		/// that.
		/// </summary>
		public string m_AllHostGroupName;
		/// <summary>
		/// Parsed with Guid.Parse during sign-in and passed to GetGWGroup.
		/// </summary>
		public const string m_AllHostGroupId = "5C11BD82-CFAA-11DE-847B-005056C00008";
		#endregion Private Data

		/// <summary>
		/// Subscribes every gateway callback at construction, so the handlers can fire any time
		/// after the object exists, including before ConnectToGatewayByName has returned.
		/// </summary>
		public GatewayManager()
		{
			m_SymeVio = LogManager.SymeVio;
			m_ConnectedState = GateWayConnectedState.NotConnected;
			m_GatewayRightsList = new Dictionary<string, Dictionary<int, string>>();
			m_SettingHelper = new SettingHelper();
			m_GWHelper = new GatewayHelper();
			m_Helper = new CommonHelper();

			// The single gateway COM object used by every method; DisConnectFromGateway releases
			// it.
			m_ProxyGW = new ProxySDKv10.ProxyGW();
			m_ProxyGW.onConnectSucceeded += m_ProxyGW_onConnectSucceeded;
			m_ProxyGW.onConnectProgress += m_ProxyGW_onConnectProgress;
			m_ProxyGW.onConnectFailed += m_ProxyGW_onConnectFailed;
			m_ProxyGW.onDisconnect += m_ProxyGW_onDisconnect;
			m_ProxyGW.onGroupDataChanged += m_ProxyGW_onGroupDataChanged;
			m_ProxyGW.onRecordingDataChanged += m_ProxyGW_onRecordingDataChanged;
			m_ProxyGW.onSettingsDataChanged += m_ProxyGW_onSettingsDataChanged;
			m_ProxyGW.onLicenseDataChanged += m_ProxyGW_onLicenseDataChanged;
			m_ProxyGW.onGatewayReportDataChanged += m_ProxyGW_onGatewayReportDataChanged;
		}

		#region Public Properties

		/// <summary>
		/// Read from the gateway settings during sign-in; null until m_ProxyGW_onConnectSucceeded
		/// runs.
		/// </summary>
		public String GatewayName
		{
			get { return m_GatewayName; }
		}

		/// <summary>
		/// Comes from the current station's display name at sign-in, whereas GatewayName comes from
		/// the settings object.
		/// </summary>
		public String GatewayDisplayName
		{
			get { return m_GatewayDisplayName; }
		}

		public String Protocol
		{
			get { return m_Protocol; }
		}

		/// <summary>
		/// Written under syncObj by the connection handlers; read here without the lock.
		/// </summary>
		public GateWayConnectedState ConnectedState
		{
			get { return m_ConnectedState; }
		}

		public String GatewayConnectError
		{
			get { return m_GatewayConnectError; }
		}

		/// <summary>
		/// This field and the identity, token and account fields below are set together under
		/// syncObj in m_ProxyGW_onConnectSucceeded and keep their defaults until then.
		/// </summary>
		private ProxySDKv10.UserCategoryEnum m_UserCategory;
		public ProxySDKv10.UserCategoryEnum UserCategory
		{
			get { return m_UserCategory; }
		}

		private int m_identityId;
		/// <summary>
		/// Parsed with int.Parse from the authenticated user's identityID string; a non-numeric ID
		/// makes sign-in setup fail.
		/// </summary>
		public int IdentityId
		{
			get
			{
				return m_identityId;
			}
		}

		private int m_tokenId;
		public int TokenId
		{
			get
			{
				return m_tokenId;
			}
		}

		private string m_accountName;
		public string AccountName
		{
			get
			{
				return m_accountName;
			}
		}

		private string m_accountId;
		public string AccountId
		{
			get
			{
				return m_accountId;
			}
		}

		/// <summary>
		/// Returns the live dictionary rather than a copy, so callers see the entries
		/// ReadEnumerations adds during sign-in.
		/// </summary>
		public Dictionary<string, Dictionary<int, string>> GatewayRightsList
		{
			get
			{
				return m_GatewayRightsList;
			}
		}

		#endregion Public Properties

		#region Events to resfresh cache
		/// <summary>
		/// Keeps m_Groups in step with group add, delete and change notifications enabled after
		/// sign-in.
		/// </summary>
		void m_ProxyGW_onGroupDataChanged(ProxySDKv10.GroupProperty eFlags, ProxySDKv10.IProxyGWGroup pGroup)
		{
			try
			{
				m_SymeVio.WriteInfo("onGroupDataChanged eFlags={0}", eFlags);

				// Flags are tested in the order added, deleted, changed, and only the first match
				// acts: a notification carrying both added and changed is treated as an add.
				if (ProxySDKv10.GroupProperty.groupprop_added == (eFlags & ProxySDKv10.GroupProperty.groupprop_added))
				{
					lock (syncGroup)
					{
						Guid groupId;
						// A group ID that does not parse as a Guid is ignored, the same rule the
						// full load in GetAllGWGroups uses.
						if (m_Groups != null && Guid.TryParse(pGroup.groupID, out groupId))
						{
							// Dictionary.Add throws if the ID is already cached; the catch below
							// logs it and the finally still raises RefreshGroupEvent.
							m_Groups.Add(groupId, pGroup);
						}
					}
				}
				else if (ProxySDKv10.GroupProperty.groupprop_deleted == (eFlags & ProxySDKv10.GroupProperty.groupprop_deleted))
				{
					lock (syncGroup)
					{
						Guid groupId;
						if (m_Groups != null && Guid.TryParse(pGroup.groupID, out groupId))
						{
							m_Groups.Remove(groupId);
						}
					}
				}
				else if (ProxySDKv10.GroupProperty.groupprop_changed == (eFlags & ProxySDKv10.GroupProperty.groupprop_changed))
				{
					lock (syncGroup)
					{
						Guid groupId;
						if (m_Groups != null && Guid.TryParse(pGroup.groupID, out groupId))
						{
							// The indexer assignment also inserts a group that was not cached yet,
							// so a change for an unknown group acts as an add.
							m_Groups[groupId] = pGroup;
						}
					}
				}
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				m_SymeVio.WriteException(
					new ProxySDKException("Error in onGroupDataChanged event handler.", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr)));
			}
			finally
			{
				// Subscribers are told after every notification, whether or not the flags matched
				// and whether the cache update threw.
				if (RefreshGroupEvent != null)
				{
					RefreshGroupEvent(null, null);
				}
			}
		}

		// A listener's address list (a VARIANT holding a string array) holds the same entries.
		private static bool SameList(object current, string[] list)
		{
			// Null on either side counts as an empty array, and SequenceEqual compares in order,
			// so {"a","b"} and {"b","a"} differ and cause a write.
			return ((current as string[]) ?? new string[0]).SequenceEqual(list ?? new string[0]);
		}

		/// <summary>
		/// True only when every bit of enumMask is set in accessMask: mask 0x6 with access 0x7
		/// gives true, with access 0x5 gives false.
		/// </summary>
		private bool CheckPermission(int enumMask, int accessMask)
		{
			return (enumMask == (accessMask & enumMask) ? true : false);
		}

		/// <summary>
		/// Turns recording status changes into RecordingErrorEvent for statuses that are neither
		/// zero nor one of the accepted codes; any exception is logged and not rethrown.
		/// </summary>
		void m_ProxyGW_onRecordingDataChanged(ProxySDKv10.ActiveRecordingProperty eFlags, ProxySDKv10.IProxyGWActiveRecording pActiveRecording)
		{
			try
			{
				m_SymeVio.WriteInfo("onRecordingDataChanged eFlags={0}", eFlags);

				// Only status notifications with a non-zero status go on to the code check.
				if (ProxySDKv10.ActiveRecordingProperty.activerecordingpropStatus == (eFlags & ProxySDKv10.ActiveRecordingProperty.activerecordingpropStatus)&& pActiveRecording.status != 0)
				{
					// Formatting as hex and parsing back as Int64 makes a negative int status
					// positive: -1978920916 formats as "8a0c102c" and parses to 2316046380, which
					// can then equal the long literal 0x8a0c102c.
					Int64 _recordingStatus = Convert.ToInt64("0x" + pActiveRecording.status.ToString("x"), 16);
					m_SymeVio.WriteInfo("onRecordingDataChanged::activerecordingpropStatus status={0}", "0x" + _recordingStatus);
					// Statuses equal to any of these six codes do not raise the error event; every
					// other non-zero status does.
					if (_recordingStatus != 0x0a0c1012 && _recordingStatus != 0x0a0c1013 && _recordingStatus != 0x0a0c1014
						&& _recordingStatus != 0x0a0c1015 && _recordingStatus != 0x0a0c1016 && _recordingStatus != 0x8a0c102c)
					{
						m_SymeVio.WriteWarning("onRecordingDataChanged - Error:", "0x" + _recordingStatus.ToString("x"));
						if (RecordingErrorEvent != null)
						{
							// The error code string uses the raw int in hex, the same digits as
							// _recordingStatus, and the text comes from
							// GatewayHelper.GetProxyErrorInfo.
							SessionEventArgs _recordingEventArgs = new SessionEventArgs(
								new SessionError
								{
									WorkstationId = pActiveRecording.metadata.recordedSessionWorkstationID,
									ErrorCode = "0x" + pActiveRecording.status.ToString("x"),
									ErrorText = GatewayHelper.GetProxyErrorInfo(pActiveRecording.status),
									key = pActiveRecording.key
								});
							RecordingErrorEvent(this, _recordingEventArgs);
						}
					}
				}
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				m_SymeVio.WriteException(
					new ProxySDKException("Error in onRecordingDataChanged event handler.", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr)));
			}
		}

		void m_ProxyGW_onSettingsDataChanged(ProxySDKv10.SettingsProperty eFlags, ProxySDKv10.IProxyGWSettings pSettings)
		{
			lock (syncObj)
			{
				// Replaces the cached settings under syncObj so the next ReadSettings returns the
				// object from the notification; the cast throws if it does not implement
				// IProxyGWSettings3.
				m_GatewaySettings = (ProxySDKv10.IProxyGWSettings3)pSettings;
			}
		}

		#endregion Events to resfresh cache

		#region Connection Events
		// Signed in: who the account is, the gateway's name and rights lists, the all-hosts group,
		// and the change notifications the cache handlers above need. A gateway the account can
		// reach no group of fails the connection.
		void m_ProxyGW_onConnectSucceeded()
		{
			try
			{
				// The user and station are read before the lock, so the lock covers only the field
				// writes.
				ProxySDKv10.IProxyGWActiveConcurrentUser _user = m_ProxyGW.currentAuthenticatedUser;
				ProxySDKv10.IProxyStation _station = m_ProxyGW.currentStation;
				lock (syncObj)
				{
					m_ConnectedState = GateWayConnectedState.Connected;
					m_UserCategory = _user.userCategory;
					// int.Parse throws FormatException on a non-numeric identity or token ID,
					// which lands in the catch below and marks the connection as failed.
					m_identityId = int.Parse(_user.identityID);
					m_tokenId = int.Parse(_user.tokenID);
					m_accountId = _user.accountID;
					m_accountName = _user.authenticated;
					// ReadSettings takes syncObj again while it is held here; Monitor locks are
					// re-entrant, so this does not deadlock, and it also primes the settings
					// cache.
					m_GatewayName = ReadSettings().gatewayName;
					m_GatewayDisplayName = _station.displayName;
					m_Protocol = _station.protocol;
				}
				m_SymeVio.WriteInfo("Received onConnectSucceeded event: {0} signed in to {1}", m_accountName, m_GatewayName);

				// Must run after the fields above are set; it fills m_GatewayRightsList and loads
				// the group cache, and throws when the account sees no groups.
				ReadEnumerations();
				// Uses the group cache that ReadEnumerations just loaded; if the group is not
				// cached, GetGWGroup asks the gateway for it directly.
				m_AllHostGroupName = GetGWGroup(Guid.Parse(m_AllHostGroupId)).groupName;

				// Notifications are enabled last, after the caches they update exist, for groups,
				// active recordings, settings, licenses and gateway reports.
				foreach (ProxySDKv10.GatewayCollection _collection in new[] { ProxySDKv10.GatewayCollection.collectGroups, ProxySDKv10.GatewayCollection.collectActiveRecordings,
					ProxySDKv10.GatewayCollection.collectSettings, ProxySDKv10.GatewayCollection.collectLicenses, ProxySDKv10.GatewayCollection.collectGatewayReports })
				{
					m_ProxyGW.enableChangeNotifications(_collection, -1, string.Empty, 1);
				}
			}
			catch (Exception ex)
			{
				// Any failure in setup downgrades a reported success to ConnectError with the
				// exception message, and the early return stops ProxyConnectSucceededEvent from
				// being raised.
				int _hr = Marshal.GetHRForException(ex);
				lock (syncObj)
				{
					m_ConnectedState = GateWayConnectedState.ConnectError;
					m_GatewayConnectError = ex.Message;
				}
				m_SymeVio.WriteException(new ProxySDKException("Error in onConnectSucceeded event handler.", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr)));
				if (ProxyConnectFailedEvent != null)
				{
					ProxyConnectFailedEvent(this, new ProxyEventArgs(_hr, m_GatewayConnectError));
				}
				return;
			}

			if (ProxyConnectSucceededEvent != null)
			{
				ProxyConnectSucceededEvent(this, null);
			}
		}

		/// <summary>
		/// Each progress callback only marks the state as Connecting and logs the HRESULT; it
		/// raises no event.
		/// </summary>
		void m_ProxyGW_onConnectProgress(int hr)
		{
			lock (syncObj)
			{
				m_ConnectedState = GateWayConnectedState.Connecting;
			}
			m_SymeVio.WriteInfo("Received onConnectProgress event: {0}", hr);
		}

		/// <summary>
		/// Builds a readable message for the connect HRESULT under syncObj, then raises
		/// ProxyConnectFailedEvent outside the lock with that message.
		/// </summary>
		void m_ProxyGW_onConnectFailed(int hr)
		{
			lock (syncObj)
			{
				m_ConnectedState = GateWayConnectedState.ConnectError;
				// The message for this code says authentication worked but access was denied, then
				// appends the code in hex, e.g. " Error code: 0x80070005".
				if (hr == unchecked((int)0x80070005))
				{
					m_GatewayConnectError = "Authentication successful, but access to the system is denied. Make sure your account or a group your account belongs to has been imported into the system.";

					m_GatewayConnectError = m_GatewayConnectError + String.Format(" Error code: 0x{0:x}", hr);
				}
				else if (hr == unchecked((int)0xC004C066))
				{
					m_GatewayConnectError = "Web Console is unable to connect user to Gateway Server, possibly because Gateway Server is resynchronizing settings.  Please wait a minute, and try again.";
					m_GatewayConnectError = m_GatewayConnectError + String.Format(" Underlying error code: 0x{0:x}", hr);
				}
				else
				{
					// For codes without a special message, the hex code and GatewayHelper's text
					// are put into one general message.
					m_GatewayConnectError = string.Format("Web Console is unable to connect user to Gateway Server, possibly because Gateway Server is unavailable.  Underlying error code: 0x{0:x}. {1}", hr, GatewayHelper.GetProxyErrorInfo(hr));
				}
			}
			m_SymeVio.WriteError("Received onConnectFailed event: 0x{0:x}", hr);



			// m_GatewayConnectError is read after the lock is released; it holds the value just
			// written unless another handler replaced it in between.
			if (ProxyConnectFailedEvent != null)
			{
				ProxyEventArgs _peArgs = new ProxyEventArgs(hr, m_GatewayConnectError);
				ProxyConnectFailedEvent(this, _peArgs);
			}
		}

		/// <summary>
		/// Returns the state to NotConnected and stores the gateway's text for the code plus the
		/// code in hex before telling subscribers.
		/// </summary>
		void m_ProxyGW_onDisconnect(int hr)
		{
			lock (syncObj)
			{
				m_ConnectedState = GateWayConnectedState.NotConnected;
				m_GatewayConnectError = GatewayHelper.GetProxyErrorInfo(hr) + String.Format(" Error code: 0x{0:x}", hr);
			}
			m_SymeVio.WriteWarning("Received onDisconnect event: 0x{0:x}, Info: {1}", hr, GatewayHelper.GetProxyErrorInfo(hr));

			if (ProxyDisconnectEvent != null)
			{
				ProxyEventArgs _peArgs = new ProxyEventArgs(hr, m_GatewayConnectError);
				ProxyDisconnectEvent(this, _peArgs);
			}
		}
		#endregion Connection Events

		/// <summary>
		/// Relays report notifications: a new report means a sysinfo run completed; a status change
		/// to a failed value is reported as a ProxySysInfo with no file.
		/// </summary>
		void m_ProxyGW_onGatewayReportDataChanged(ProxySDKv10.GatewayReportProperty eFlags, ProxySDKv10.IProxyGWGatewayReport pReport)
		{
			// Added is checked first, so a notification carrying both Added and Status is handled
			// only as an addition.
			if ((eFlags & ProxySDKv10.GatewayReportProperty.gatewayreportpropAdded) == ProxySDKv10.GatewayReportProperty.gatewayreportpropAdded)
			{
				if (SysInfoCompleteEvent != null)
				{
					SysInfoCompleteEvent(null, null);
				}
			}

			else if ((eFlags & ProxySDKv10.GatewayReportProperty.gatewayreportpropStatus) != 0)
			{
				// A status notification without a report object is ignored.
				if (pReport != null)
				{
					int _status = pReport.status;
					dynamic _dt = pReport.dateTime;
					// Success statuses raise nothing here; only statuses that ProxyUtils.FAILED
					// accepts produce the placeholder report.
					if (ProxyUtils.FAILED(pReport.status))
					{
						// Placeholder report with empty file name and zero size; only the
						// generated time and status come from the gateway.
						ProxySysInfo _report = new ProxySysInfo
						{
							FileName = "",
							ReportType = HostReportType.hostreportSysInfo,
							SizeBytes = 0,
							Generated = _dt,
							Status = _status,
							DateTimeFormat = "",
						};
						if (SysInfoCompleteEvent != null)
						{
							SysInfoCompleteEvent(_report, null);
						}
					}
				}
			}
		}

		void m_ProxyGW_onLicenseDataChanged(ProxySDKv10.LicenseProperty eFlags, ProxySDKv10.IProxyLicense pLicense)
		{
			// Only add and delete notifications reload the summary; other license property changes
			// leave the cache as it is.
			if (((eFlags & ProxySDKv10.LicenseProperty.licensepropAdded) == ProxySDKv10.LicenseProperty.licensepropAdded)
				|| (((eFlags & ProxySDKv10.LicenseProperty.licensepropDeleted) == ProxySDKv10.LicenseProperty.licensepropDeleted)))
			{
				try
				{
					lock (syncObj)
					{
						// Reads the summary again through the settings object so GetLicenses and
						// GetLicenseString see current counts.
						m_LicenseSummary = ReadSettings().licenseSummary;
					}

					if (LicenseModelEvent != null)
					{
						LicenseModelEvent(null, null);
					}
				}
				catch (Exception ex)
				{
					// Failures here are logged as a warning plus the exception and not rethrown,
					// because this runs in a gateway callback.
					m_SymeVio.WriteWarning("GatewayManager::m_ProxyGW_onLicenseDataChanged, Error updating HOD Is Licensed flag based on license count.");
					m_SymeVio.WriteException(ex);
				}
			}
		}

		#region Proxy info
		/// <summary>
		/// Returns the cached settings object, fetching it from m_ProxyGW on first use; callers get
		/// the shared object, so writes through it go to the gateway's settings.
		/// </summary>
		private ProxySDKv10.IProxyGWSettings3 ReadSettings()
		{
			ProxySDKv10.IProxyGWSettings3 result = null;
			lock (syncObj)
			{
				// Null either before the first read or until the settings-change handler stores a
				// new object.
				if (m_GatewaySettings == null)
				{
					m_GatewaySettings = (ProxySDKv10.IProxyGWSettings3)m_ProxyGW.settings;
				}

				result = m_GatewaySettings;
			}

			return result;
		}

		/// <summary>
		/// Same lazy pattern as ReadSettings, for the license summary.
		/// </summary>
		private ProxySDKv10.IProxyLicenseSummary ReadLicenseSummary()
		{
			ProxySDKv10.IProxyLicenseSummary result = null;
			lock (syncObj)
			{
				if (m_LicenseSummary == null)
				{
					// Nested ReadSettings call takes syncObj again; re-entrant locking makes this
					// safe.
					m_LicenseSummary = ReadSettings().licenseSummary;
				}

				result = m_LicenseSummary;
			}

			return result;
		}

		/// <summary>
		/// Returns a snapshot list of the cached groups, loading the cache from the gateway on
		/// first call.
		/// </summary>
		private List<ProxySDKv10.IProxyGWGroup> GetAllGWGroups()
		{
			List<ProxySDKv10.IProxyGWGroup> result = null;
			lock (syncGroup)
			{
				// The first caller of this method or GetGWGroup builds the cache; entries whose
				// groupID does not parse as a Guid are skipped.
				if (m_Groups == null)
				{
					m_Groups = new Dictionary<Guid, ProxySDKv10.IProxyGWGroup>();

					Guid groupId;
					foreach (ProxySDKv10.IProxyGWGroup group in m_ProxyGW.getAllGroups())
					{
						if (Guid.TryParse(group.groupID, out groupId))
						{
							m_Groups.Add(groupId, group);
						}
					}
				}

				// A new list is returned, so callers can iterate it while change notifications
				// modify m_Groups.
				result = new List<ProxySDKv10.IProxyGWGroup>(m_Groups.Values);
			}

			return result;
		}

		/// <summary>
		/// Looks a group up by ID, loading the cache first if needed and fetching a missing group
		/// from the gateway directly.
		/// </summary>
		private ProxySDKv10.IProxyGWGroup GetGWGroup(Guid groupId)
		{
			ProxySDKv10.IProxyGWGroup result = null;
			lock (syncGroup)
			{
				if (m_Groups == null)
				{
					m_Groups = new Dictionary<Guid, ProxySDKv10.IProxyGWGroup>();

					Guid groupIdResult;
					foreach (ProxySDKv10.IProxyGWGroup group in m_ProxyGW.getAllGroups())
					{
						if (Guid.TryParse(group.groupID, out groupIdResult))
						{
							m_Groups.Add(groupIdResult, group);
						}
					}
				}

				// A cache miss asks the gateway's group collection by key and stores whatever
				// comes back, including null, which callers check for.
				if (!m_Groups.ContainsKey(groupId))
				{
					// The key is the braced, upper-case GUID: m_AllHostGroupId becomes
					// "{5C11BD82-CFAA-11DE-847B-005056C00008}".
					m_Groups.Add(groupId, m_ProxyGW.getAllGroups().Item(groupId.ToString("B").ToUpper()));
				}

				result = m_Groups[groupId];
			}

			return result;
		}		

		/// <summary>
		/// Starts a sign-in; the outcome is reported through the onConnect handlers, ConnectedState
		/// and the connect events rather than through a return value.
		/// </summary>
		public void ConnectToGatewayByName(string protocol, string gatewaySpecifier, string userName, string password, string clientIpAddress, string GWPIMAPIKey)
		{
			// Cleared so a message from an earlier attempt does not outlive this one.
			m_GatewayConnectError = String.Empty;
			m_ProxyGW.networkDisplayName = userName;

			// The API key is not sent as entered: "GWPIMAPIKey=" plus the key is hashed with
			// SHA-256 as UTF-8 and Base64-encoded, giving a 44-character string.
			string _appContext = "GWPIMAPIKey=" + GWPIMAPIKey;
			using (var _sha256 = SHA256.Create())
			{
				// The hash is then joined with the client address into
				// "PROXYClientAddress=<ip>|<hash>" and stored in the gateway object's indexed
				// property 1 before connecting.
				_appContext = Convert.ToBase64String(_sha256.ComputeHash(Encoding.UTF8.GetBytes(_appContext)));
			}

			((ProxySDKv10.IProxyGW)m_ProxyGW)[1] = "PROXYClientAddress=" + clientIpAddress + "|" + _appContext;

			ProxySDKv10.ProxyCertError _certError = new ProxySDKv10.ProxyCertError();
			// Certificate problems are answered with reject, so a gateway whose certificate raises
			// an error is not connected to.
			_certError.action = ProxySDKv10.CertErrorAction.certReject;
			// The password is passed with a fixed "[<Token>]|" prefix.
			m_ProxyGW.connectToGatewayByName(protocol, gatewaySpecifier, "[<Token>]|" + password, _certError);
		}

		/// <summary>
		/// Disconnects and then releases the COM wrapper even if disconnect throws; the exception
		/// from disconnect still propagates after the release.
		/// </summary>
		public void DisConnectFromGateway()
		{
			try
			{
				m_ProxyGW.disconnect();
			}
			finally
			{
				// After the release this manager should not be used for further gateway calls,
				// since every method goes through m_ProxyGW.
				if (Marshal.IsComObject(m_ProxyGW))
				{
					Marshal.ReleaseComObject(m_ProxyGW);
				}
			}
		}

		/// <summary>
		/// Returns the trial text for a valid trial license, a fixed sentence for a valid full
		/// license, and an empty string when the license is invalid or reading fails.
		/// </summary>
		public String GetLicenseString()
		{
			String ret = string.Empty;
			try
			{
				ProxySDKv10.IProxyLicenseSummary _pcLicSummary = ReadLicenseSummary();
				// The summary's flags are ints, so any non-zero value counts as true.
				if (_pcLicSummary.isLicenseValid != 0)
				{
					if (_pcLicSummary.isTrialLicense != 0)
					{
						ret = _pcLicSummary.trialInfo;

					}
					else
					{
						ret = "The license is valid.";
					}
				}
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Exception while reading license model. ", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
			}
			return ret;
		}

		/// <summary>
		/// Builds the version from its numeric parts: major 10, minor 2, build 345 give "10.2.345";
		/// returns empty and logs on error.
		/// </summary>
		public String GetGatewayInternalVersionString()
		{
			String ret = string.Empty;
			try
			{
				ProxySDKv10.IProxyVersion _pcGatewayVersion = ReadSettings().gatewayVersion;
				ret = _pcGatewayVersion.major + "." + _pcGatewayVersion.minor + "." + _pcGatewayVersion.buildNo;
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Exception while reading license model. ", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				return String.Empty;
			}
			return ret;
		}

		/// <summary>
		/// Returns the gateway's own version text rather than building it from parts; empty on
		/// error.
		/// </summary>
		public String GetGatewayDisplayVersionString()
		{
			String ret = string.Empty;
			try
			{
				ProxySDKv10.IProxyVersion _pcGatewayVersion = ReadSettings().gatewayVersion;
				ret = _pcGatewayVersion.version;
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Exception while reading license model. ", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				return String.Empty;
			}
			return ret;
		}

		#endregion Proxy Info

		/// <summary>
		/// Renames, re-describes and sets or clears the sticky flag of a group, writing only
		/// properties that differ; a missing group throws and surfaces as ProxySDKException.
		/// </summary>
		public void UpdateGroup(Guid groupId, string groupName, string groupDescription, bool bGroupSticky)
		{
			try
			{
				ProxySDKv10.IProxyGWGroup _pcGroup = GetGWGroup(groupId);
				if (_pcGroup != null)
				{
					// Each property is compared first so unchanged values are not written back to
					// the gateway.
					if (!_pcGroup.groupName.Equals(groupName))
					{
						_pcGroup.groupName = groupName;
					}

					if (!_pcGroup.description.Equals(groupDescription))
					{
						_pcGroup.description = groupDescription;
					}

					// The sticky bit is set with OR and cleared with AND NOT, leaving every other
					// type bit unchanged; the type is written on every call, whether or not the
					// bit was already as requested.
					if (bGroupSticky)
					{
						_pcGroup.GroupType = _pcGroup.GroupType | ProxySDKv10.GroupType.groupTypeSticky;
					}
					else
					{
						_pcGroup.GroupType = _pcGroup.GroupType & ~ProxySDKv10.GroupType.groupTypeSticky;
					}
				}
				else
				{
					LogManager.SymeVio.WriteWarning("HostsController::UpdateGroup, The group with id:{0} returned from m_ProxyGW is NULL.", groupId.ToString());
					throw new ApplicationException("Error reading group from Gateway.");
				}
			}
			catch (Exception ex)
			{
				// The ApplicationException thrown above is also caught here and rethrown wrapped,
				// so callers only see ProxySDKException.
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Error updating group with name: " + groupName + ".", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Creates a child group under the given parent and returns the new group's ID.
		/// </summary>
		public Guid AddGroup(string groupName, string groupDescription, Guid parentGroupId, Proxy.Common.Enums.GroupType groupType)
		{	
			try
			{
				ProxySDKv10.IProxyGWGroup _pcParentGroup = GetGWGroup(parentGroupId);
				if (_pcParentGroup != null)
				{
					// The common GroupType is cast to the SDK enum by its numeric value, so the
					// two enums must keep matching values.
					return Guid.Parse(_pcParentGroup.addGroup(groupName, groupDescription, (ProxySDKv10.GroupType)groupType).groupID);
				}
				else
				{
					throw new ApplicationException(string.Format("Incorrect parent group id {0} passed. No group was found with this id.", parentGroupId.ToString()));
				}
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Error inserting new group with name: " + groupName + ".", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// A group ID that resolves to null does nothing.
		/// </summary>
		public void DeleteGroup(Guid groupId)
		{
			try
			{
				ProxySDKv10.IProxyGWGroup _proxyGroup = GetGWGroup(groupId);
				if (_proxyGroup != null)
				{
					_proxyGroup.deleteGroup();
				}
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Error deleting group.", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Adds a host to a group; if the group or the host lookup comes back null the call does
		/// nothing.
		/// </summary>
		public void AddGroupMember(string hostKey, Guid groupId)
		{
			try
			{
				ProxySDKv10.IProxyGWGroup _pcGroup = GetGWGroup(groupId);

				if (_pcGroup != null)
				{
					ProxySDKv10.IProxyGWHost _pcProxyGWHost = m_ProxyGW.lookupHost(hostKey);
					if (_pcProxyGWHost != null)
					{
						_pcGroup.addHost(_pcProxyGWHost);
					}

				}
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Error adding group member.", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Moves a host between two groups; both groups must resolve, and the host must be found,
		/// otherwise nothing happens.
		/// </summary>
		public void MoveGroupMember(string hostKey, Guid fromGroupId, Guid toGroupId)
		{
			try
			{
				ProxySDKv10.IProxyGWGroup _pcGroup = GetGWGroup(fromGroupId);
				ProxySDKv10.IProxyGWGroup _toGroup = GetGWGroup(toGroupId);

				if (_toGroup != null)
				{
					if (_pcGroup != null)
					{
						ProxySDKv10.IProxyGWHost2 _pcProxyGWHost = (ProxySDKv10.IProxyGWHost2)m_ProxyGW.lookupHost(hostKey);
						if (_pcProxyGWHost != null)
						{
							// The move takes the group IDs as braced GUID strings in the default
							// lower case, unlike the upper-case keys used for group lookup.
							_pcProxyGWHost.moveHost(fromGroupId.ToString("B"), toGroupId.ToString("B"));
						}

					}
				}
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Error moving group member.", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Mirror of AddGroupMember: a missing group or host leaves membership unchanged.
		/// </summary>
		public void RemoveGroupMember(string hostKey, Guid groupId)
		{
			try
			{
				ProxySDKv10.IProxyGWGroup _pcGroup = GetGWGroup(groupId);

				if (_pcGroup != null)
				{
					ProxySDKv10.IProxyGWHost _pcProxyGWHost = m_ProxyGW.lookupHost(hostKey);
					if (_pcProxyGWHost != null)
					{
						_pcGroup.removeHost(_pcProxyGWHost);
					}

				}
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Error removing group member.", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Sets a host managed; hosts with a non-zero transience are left as they are.
		/// </summary>
		public void MoveHostToManaged(string hostKey)
		{
			try
			{
				ProxySDKv10.IProxyGWHost _pcGWHost = m_ProxyGW.lookupHost(hostKey);
				if (_pcGWHost != null)
				{
					if (_pcGWHost.transience == 0)
					{
						_pcGWHost.isManaged = 1;
					}
				}
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Error moving host to Managed group.", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Sets a host unmanaged under the same transience rule as MoveHostToManaged.
		/// </summary>
		public void MoveHostToUnmanaged(string hostKey)
		{
			try
			{
				ProxySDKv10.IProxyGWHost _pcGWHost = m_ProxyGW.lookupHost(hostKey);
				if (_pcGWHost != null)
				{
					if (_pcGWHost.transience == 0)
					{
						_pcGWHost.isManaged = 0;
					}
				}
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Error moving host to unmanaged group.", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Sends a wake signal only to hosts whose transience is zero.
		/// </summary>
		public void SendWOL(string hostKey)
		{
			try
			{
				ProxySDKv10.IProxyGWHost _pcGWHost = m_ProxyGW.lookupHost(hostKey);
				if (_pcGWHost != null)
				{
					if (_pcGWHost.transience == 0)
					{
						_pcGWHost.sendWOLSignal();
					}
				}
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Error sending WOL signal.", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Queues a status update only for hosts whose transience is zero.
		/// </summary>
		public void QueueHostStatusUpdate(string hostKey)
		{
			try
			{
				ProxySDKv10.IProxyGWHost _pcGWHost = m_ProxyGW.lookupHost(hostKey);
				if (_pcGWHost != null)
				{
					if (_pcGWHost.transience == 0)
					{
						_pcGWHost.updateHostStatus();
					}
				}
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Error queueing status update.", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Stops the host instance for any host found, with no transience check.
		/// </summary>
		public void StopHostInstance(string hostKey)
		{
			try
			{
				ProxySDKv10.IProxyGWHost _pcGWHost = m_ProxyGW.lookupHost(hostKey);
				if (_pcGWHost != null)
				{
					_pcGWHost.stopHostInstance();
				}

			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Error stopping Host on Demand instance.", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Finds the active host by clientId in the active hosts collection; hostkey plays no part
		/// in the lookup.
		/// </summary>
		public void DisconnectHostService(string hostkey, string clientId)
		{
			try
			{
				ProxySDKv10.IProxyGWActiveHost _activeHost = null;

				_activeHost = m_ProxyGW.getActiveHosts().Item(clientId);

				if (_activeHost != null)
				{
					_activeHost.disconnectHost();
				}

			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Error disconnecting host service.", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}


		/// <summary>
		/// Disconnects the first active client whose key matches case-insensitively; no match means
		/// nothing happens.
		/// </summary>
		public void DisconnectActiveConnection(string connectionId)
		{
			try
			{
				foreach (ProxySDKv10.IProxyGWActiveClient _ac in m_ProxyGW.getActiveClients())
				{
					if (_ac.key.Equals(connectionId, StringComparison.CurrentCultureIgnoreCase))
					{
						_ac.disconnectClient();
						break;
					}
				}

			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Error disconnecting client connection.", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Gives input control to the matching master; the break stops after the first key match
		/// even when that master already holds control.
		/// </summary>
		public void GiveInputControl(string activeMasterId)
		{
			try
			{
				foreach (ProxySDKv10.IProxyGWActiveMaster _am in m_ProxyGW.getActiveMasters())
				{
					if (_am.key.Equals(activeMasterId, StringComparison.CurrentCultureIgnoreCase))
					{
						// takeInputControl is called only when the master does not hold control
						// yet.
						if (_am.hasInputControl == 0)
						{
							_am.takeInputControl(1);
						}
						break;
					}
				}
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Error giving input control to master.", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Releases input control from the matching master only if it currently holds it.
		/// </summary>
		public void ReleaseInputControl(string activeMasterId)
		{
			try
			{
				foreach (ProxySDKv10.IProxyGWActiveMaster _am in m_ProxyGW.getActiveMasters())
				{
					if (_am.key.Equals(activeMasterId, StringComparison.CurrentCultureIgnoreCase))
					{
						if (_am.hasInputControl != 0)
						{
							_am.releaseInputControl();
						}
						break;
					}
				}
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);

				// This code returns without logging or rethrowing; every other failure is logged
				// and thrown.
				if (_hr == Int32.Parse("8a0c0113", System.Globalization.NumberStyles.HexNumber))//server already removed the connection.
				{
					return;
				}
				ProxySDKException _e = new ProxySDKException("Error releasing input control from master.", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Disconnects the first host control connection whose workstation ID matches
		/// case-insensitively.
		/// </summary>
		public void DisconnectHostControlConnection(string workstationId)
		{
			try
			{
				foreach (ProxySDKv10.IProxyGWHostCtrlConnection _hcc in m_ProxyGW.getActiveHostCtrlConnections())
				{
					if (_hcc.workstationID.Equals(workstationId, StringComparison.CurrentCultureIgnoreCase))
					{
						_hcc.disconnectHost();
						break;
					}
				}
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Error disconnecting host control connection.", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Starts a recording on the host and returns the key of the new active recording, which
		/// StopRecording and AdjustRecording take.
		/// </summary>
		public string StartRecording(Int32 timeInMinutes, string hostKey, string extensionTag)
		{
			try
			{
				//Convert minutes to seconds
				Double _stopTime = (Double)(timeInMinutes * 60m);
				// Multiplying by the decimal 60m avoids int overflow: 15 minutes become 900.0
				// seconds of stop time.
				return m_ProxyGW.beginRecording(hostKey, _stopTime, null, 0, extensionTag).key;
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Exception starting recording for host with key: " + hostKey, ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Ends the first active recording whose key matches case-insensitively; an unknown key
		/// does nothing.
		/// </summary>
		public void StopRecording(string recordingId)
		{
			try
			{
				foreach (ProxySDKv10.IProxyGWActiveRecording _ar in m_ProxyGW.getActiveRecordings())
				{
					if (_ar.key.Equals(recordingId, StringComparison.CurrentCultureIgnoreCase))
					{
						_ar.endRecording();
						break;
					}
				}
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Exception stopping recording with id: " + recordingId, ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Replaces the relative stop time of the matching recording with timeInMinutes converted
		/// to seconds, e.g. 30 gives 1800.0.
		/// </summary>
		public void AdjustRecording(Int32 timeInMinutes, string recordingId)
		{
			try
			{
				//Convert minutes to seconds
				Double _stopTime = (Double)(timeInMinutes * 60m);

				foreach (ProxySDKv10.IProxyGWActiveRecording _ar in m_ProxyGW.getActiveRecordings())
				{
					if (_ar.key.Equals(recordingId, StringComparison.CurrentCultureIgnoreCase))
					{
						_ar.relativeStopTime = _stopTime;
						break;
					}
				}
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Exception starting recording with id: " + recordingId, ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Deletes a recorded session by key; a lookup returning null does nothing.
		/// </summary>
		public void DeleteRecording(string sessionKey)
		{
			try
			{
				ProxySDKv10.IProxyGWSession _session = m_ProxyGW.lookupSession(sessionKey);
				if (_session != null)
				{
					_session.deleteSession();
				}

			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Exception deleting recorded session with key: " + sessionKey, ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Deletes a host only if its transience is zero or negative; positive values are left
		/// alone.
		/// </summary>
		public void DeleteHost(string hostkey)
		{
			try
			{
				ProxySDKv10.IProxyGWHost _host = m_ProxyGW.lookupHost(hostkey);
				if (_host != null)
				{
					if (_host.transience <= 0)
					{
						_host.deleteHost();
					}
				}

			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Exception deleting host with key: " + hostkey, ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}


		/// <summary>
		/// Starts report generation; completion arrives later as a gateway report notification and
		/// SysInfoCompleteEvent.
		/// </summary>
		public void BeginSysInfoGeneration()
		{
			try
			{
				m_ProxyGW.beginSysInfoReport();
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Error starting gateway system information report.", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Lists the system-information reports as ProxySysInfo items with dateFormat attached;
		/// locale is not used here.
		/// </summary>
		public ProxySysInfoCollection GetGatewaySysInfoReports(string dateFormat, string locale)
		{
			try
			{
				ProxySysInfoCollection _reports = new ProxySysInfoCollection();
				ProxySDKv10.IProxyGWGatewayReports _gatewayReports = m_ProxyGW.getGatewayReports(ProxySDKv10.GatewayReportType.gatewayreportSysInfo);
				ProxySysInfo _report = null;
				foreach (ProxySDKv10.IProxyGWGatewayReport _gatewayReport in _gatewayReports)
				{
					_report = new ProxySysInfo
					{
						FileName = _gatewayReport.filename,
						ReportType = (HostReportType)_gatewayReport.reportType,
						SizeBytes = _gatewayReport.sizeBytes,
						Generated = (DateTime)_gatewayReport.dateTime,
						Status = _gatewayReport.status,
						DateTimeFormat = dateFormat
					};
					// Duplicates are dropped using whatever equality
					// ProxySysInfoCollection.Contains applies.
					if (!_reports.Contains(_report))
					{
						_reports.Add(_report);
					}
				}

				return _reports;
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Error reading gateway system information reports.", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Returns the contents of the report with this file name, or an empty string when none
		/// matches.
		/// </summary>
		public string GetSysInfoContent(string fileName)
		{
			try
			{
				string _content = string.Empty;
				ProxySDKv10.IProxyGWGatewayReports _gatewayReports = m_ProxyGW.getGatewayReports(ProxySDKv10.GatewayReportType.gatewayreportSysInfo);
				foreach (ProxySDKv10.IProxyGWGatewayReport _gatewayReport in _gatewayReports)
				{
					// The match is exact and case-sensitive, and every match is read, so with
					// several matches the last one's contents are returned.
					if (_gatewayReport.filename.Equals(fileName))
					{
						_content = _gatewayReport.getContents();
					}
				}

				return _content;
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Error reading gateway system information reports.", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Deletes every report whose file name matches exactly, without stopping at the first.
		/// </summary>
		public void DeleteSysInfoReport(string fileName)
		{
			try
			{
				ProxySDKv10.IProxyGWGatewayReports _gatewayReports = m_ProxyGW.getGatewayReports(ProxySDKv10.GatewayReportType.gatewayreportSysInfo);
				foreach (ProxySDKv10.IProxyGWGatewayReport _gatewayReport in _gatewayReports)
				{
					if (_gatewayReport.filename.Equals(fileName))
					{
						_gatewayReport.deleteReport();
					}
				}

			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Error deleting gateway system information report: " + fileName, ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Gathers feature flags and license limits and counts into a GatewayLicense; limits only
		/// some gateways support are filled only when the settings say so.
		/// </summary>
		public GatewayLicense GetLicenses(bool includeLicenses)
		{
			GatewayLicense _proxyLicense = null;

			try
			{
				_proxyLicense = new GatewayLicense();

				ProxySDKv10.IProxyGWSettings _settings = ReadSettings();
				// The settings indexer returns an int per supported feature; non-zero means
				// supported.
				bool bReqActiveConcurrentUsers = (_settings[ProxySDKv10.SupportedGWSettings.gwsupportActiveConcurrentUsers] != 0);
				bool bSupportTransientVDIHosts = (_settings[ProxySDKv10.SupportedGWSettings.gwsupportTransientVDIHosts] != 0);
				bool bLicenseModelV802 = (_settings[ProxySDKv10.SupportedGWSettings.gwsupportLicenseModelv802] != 0);

				_proxyLicense.SupportHostOnDemand = (_settings[ProxySDKv10.SupportedGWSettings.gwsupportHostOnDemand] != 0);
				_proxyLicense.AutoRecordingSupported = (_settings[ProxySDKv10.SupportedGWSettings.gwsupportAutoRecording] != 0);
				_proxyLicense.RecordingSupported = (_settings[ProxySDKv10.SupportedGWSettings.gwsupportFirst] != 0);

				ProxySDKv10.IProxyLicenseSummary _licenseSummary = ReadLicenseSummary();
				_proxyLicense.Company = _licenseSummary.company;
				_proxyLicense.IsFIPSMode = ((_licenseSummary.isFIPSMode == 0) ? false : true);
				_proxyLicense.IsLicenseValid = ((_licenseSummary.isLicenseValid == 0) ? false : true);
				_proxyLicense.IsTrialLicense = ((_licenseSummary.isTrialLicense == 0) ? false : true);
				_proxyLicense.TrialExpiration = _licenseSummary.trialExpiration;
				_proxyLicense.TrialInfo = _licenseSummary.trialInfo;
				_proxyLicense.UserName = _licenseSummary.userName;

				// The PRO host limit is used when non-zero; otherwise the ADV limit is read, so a
				// PRO limit of 0 and an ADV limit of 50 give 50.
				Int64 _numManagedHosts = _licenseSummary.checkCapability(ProxySDKv10.LimitedCapability.limited_MAX_MANAGED_HOSTS_PRO);
				if (_numManagedHosts == 0)
				{
					_numManagedHosts = _licenseSummary.checkCapability(ProxySDKv10.LimitedCapability.limited_MAX_MANAGED_HOSTS_ADV);
				}

				// Gateways with active concurrent users also report separate session and
				// remote-control host limits; otherwise only the total is set.
				if (bReqActiveConcurrentUsers)
				{
					_proxyLicense.MaxManagedHostsCount = (int)_numManagedHosts;
					_proxyLicense.MaxManagedHostsTSCount = (Int64)_licenseSummary.checkCapability(ProxySDKv10.LimitedCapability.limited_MAX_MANAGED_HOSTS_PRO_TSSESSION);
					_proxyLicense.MaxManagedHostsHDCount = (Int64)_licenseSummary.checkCapability(ProxySDKv10.LimitedCapability.limited_MAX_MANAGED_HOSTS_PRO_REMOTE_CONTROL);
				}
				else
				{
					_proxyLicense.MaxManagedHostsCount = (int)_numManagedHosts;
				}

				if (bSupportTransientVDIHosts)
				{
					_proxyLicense.MaxManagedHostsVDICount = (Int64)_licenseSummary.checkCapability(ProxySDKv10.LimitedCapability.limited_MAX_MANAGED_HOSTS_PRO_VIRTUAL_DESKTOP);
				}

				if (bReqActiveConcurrentUsers)
				{
					_proxyLicense.MaxConcurrentAdminsCount = (int)_licenseSummary.checkCapability(ProxySDKv10.LimitedCapability.limited_MAX_CONCURRENT_ADMINS_PRO);
					_proxyLicense.MaxConcurrentMastersCount = (int)_licenseSummary.checkCapability(ProxySDKv10.LimitedCapability.limited_MAX_CONCURRENT_MASTERS_PRO);
					_proxyLicense.MaxConcurrentUsersCount = (int)_licenseSummary.checkCapability(ProxySDKv10.LimitedCapability.limited_MAX_CONCURRENT_USERS_PRO);
				}

				// Current usage counts are stored as strings from the summary's capability values.
				if (bReqActiveConcurrentUsers)
				{
					_proxyLicense.CurrentManagedHosts = (_licenseSummary.checkCapability(ProxySDKv10.LimitedCapability.limited_USED_MANAGED_HOSTS)).ToString();
					_proxyLicense.CurrentManagedHostsTS = (_licenseSummary.checkCapability(ProxySDKv10.LimitedCapability.limited_USED_MANAGED_HOSTS_TSSESSION)).ToString();
					_proxyLicense.CurrentManagedHostsHDSession = (_licenseSummary.checkCapability(ProxySDKv10.LimitedCapability.limited_USED_MANAGED_HOSTS_REMOTE_CONTROL)).ToString();
					_proxyLicense.CurrentManagedHostsHDPinned = (_licenseSummary.checkCapability(ProxySDKv10.LimitedCapability.limited_USED_MANAGED_HOSTS_REMOTE_CONTROL_PINNED)).ToString();
				}
				else
				{
					_proxyLicense.CurrentManagedHosts = (_licenseSummary.checkCapability(ProxySDKv10.LimitedCapability.limited_USED_MANAGED_HOSTS)).ToString();
				}

				if (bSupportTransientVDIHosts)
				{
					_proxyLicense.CurrentManagedHostsVDI = (_licenseSummary.checkCapability(ProxySDKv10.LimitedCapability.limited_USED_MANAGED_HOSTS_VIRTUAL_DESKTOP)).ToString();
				}

				if (bReqActiveConcurrentUsers)
				{
					_proxyLicense.CurrentConcurrentAdmins = (_licenseSummary.checkCapability(ProxySDKv10.LimitedCapability.limited_USED_CONCURRENT_ADMINS)).ToString();
					_proxyLicense.CurrentConcurrentMasters = (_licenseSummary.checkCapability(ProxySDKv10.LimitedCapability.limited_USED_CONCURRENT_MASTERS)).ToString();
					_proxyLicense.CurrentConcurrentUsers = (_licenseSummary.checkCapability(ProxySDKv10.LimitedCapability.limited_USED_CONCURRENT_USERS)).ToString();
					_proxyLicense.CurrentConcurrentLimitedAdmins = (_licenseSummary.checkCapability(ProxySDKv10.LimitedCapability.limited_USED_CONCURRENT_LIMITEDADMINS)).ToString();
				}

				// Without active concurrent user support the license model is fixed at 1 instead
				// of being read from the summary.
				if (bReqActiveConcurrentUsers)
				{
					_proxyLicense.LicenseModel = (int)_licenseSummary.checkCapability(ProxySDKv10.LimitedCapability.limited_LICENSE_MODEL);
				}
				else
				{
					_proxyLicense.LicenseModel = 1;
				}

				// License keys are listed only on request; each key gets an MD5 hash from m_Helper
				// and an empty remove permission.
				if (includeLicenses)
				{
					ProxyLicenseKeyCollection _licenseKeys = new ProxyLicenseKeyCollection();
					foreach (ProxySDKv10.IProxyLicense _license in _licenseSummary.getLicenses())
					{
						_licenseKeys.Add(new ProxyLicenseKey
						{
							ProxyKeyHash = m_Helper.GetMd5Hash(_license.license),
							ProxyKey = _license.license,
							Description = _license.description,
							RemovePermission = string.Empty
						});
					}
					_proxyLicense.LicenseKeys = _licenseKeys;
				}
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Error reading license.", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}

			return _proxyLicense;
		}

		/// <summary>
		/// Adds the key through the cached summary; the license-change notification then reloads
		/// the summary.
		/// </summary>
		public void AddLicense(string licenseKey)
		{
			try
			{
				ProxySDKv10.IProxyLicenseSummary _licenseSummary = ReadLicenseSummary();
				_licenseSummary.addLicense(licenseKey);
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Error adding license key.", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Deletes the first license whose key matches case-insensitively; a key not found does
		/// nothing.
		/// </summary>
		public void RemoveLicense(string licenseKey)
		{
			try
			{
				ProxySDKv10.IProxyLicenseSummary _licenseSummary = ReadLicenseSummary();
				foreach (ProxySDKv10.IProxyLicense _license in _licenseSummary.getLicenses())
				{
					if (_license.license.Equals(licenseKey, StringComparison.CurrentCultureIgnoreCase))
					{
						_license.deleteLicense();
						break;
					}
				}

			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Error removing license key.", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Delegates translation of the gateway's poll schedules to SettingHelper, passing the
		/// cached settings and locale.
		/// </summary>
		public GatewayPollScheduleCollection GetPollingSchedules(string locale)
		{
			try
			{
				return m_SettingHelper.GetPollSchedules(ReadSettings(), locale);
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Error reading gateway polling schedules.", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Looks up one schedule by key through SettingHelper.
		/// </summary>
		public GatewayPollSchedule GetPollingSchedule(string key, string locale)
		{
			try
			{
				return m_SettingHelper.GetPollSchedule(ReadSettings(), key, locale);
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Error reading gateway polling schedules.", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// A null schedule is ignored; otherwise protocol, address and each schedule field are
		/// passed straight to the gateway.
		/// </summary>
		public void AddPollingSchedule(GatewayPollSchedule pollSchedule)
		{
			try
			{
				if (pollSchedule != null)
				{
					ReadSettings().addPollSchedule(pollSchedule.Protocol, pollSchedule.Address,
							pollSchedule.PollSchedule.Months, pollSchedule.PollSchedule.DaysOfMonth,
							pollSchedule.PollSchedule.DaysOfWeek, pollSchedule.PollSchedule.Hours, pollSchedule.PollSchedule.Minutes);
				}
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Error adding polling schedule.", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Fetches the gateway's schedule by Key and writes only the fields that differ; a null
		/// argument does nothing.
		/// </summary>
		public void UpdatePollingSchedule(GatewayPollSchedule pollSchedule)
		{
			try
			{
				if (pollSchedule != null)
				{
					ProxySDKv10.IProxyGWPollSchedule _pollSchedule = ReadSettings().getPollSchedules().Item(pollSchedule.Key);
					if (_pollSchedule.protocol != pollSchedule.Protocol)
					{
						_pollSchedule.protocol = pollSchedule.Protocol;
					}

					if (_pollSchedule.address != pollSchedule.Address)
					{
						_pollSchedule.address = pollSchedule.Address;
					}

					if (_pollSchedule.schedule.months != pollSchedule.PollSchedule.Months)
					{
						_pollSchedule.schedule.months = pollSchedule.PollSchedule.Months;
					}

					if (_pollSchedule.schedule.daysofmonth != pollSchedule.PollSchedule.DaysOfMonth)
					{
						_pollSchedule.schedule.daysofmonth = pollSchedule.PollSchedule.DaysOfMonth;
					}

					if (_pollSchedule.schedule.daysofweek != pollSchedule.PollSchedule.DaysOfWeek)
					{
						_pollSchedule.schedule.daysofweek = pollSchedule.PollSchedule.DaysOfWeek;
					}

					if (_pollSchedule.schedule.hours != pollSchedule.PollSchedule.Hours)
					{
						_pollSchedule.schedule.hours = pollSchedule.PollSchedule.Hours;
					}

					if (_pollSchedule.schedule.minutes != pollSchedule.PollSchedule.Minutes)
					{
						_pollSchedule.schedule.minutes = pollSchedule.PollSchedule.Minutes;
					}
				}
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Error updating polling schedule.", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Deletes the schedule with this key if the collection returns one.
		/// </summary>
		public void RemovePollingSchedule(string key)
		{
			try
			{
				ProxySDKv10.IProxyGWPollSchedule _pollSchedule = ReadSettings().getPollSchedules().Item(key);
				if (_pollSchedule != null)
				{
					_pollSchedule.deleteSchedule();
				}

			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Error deleteing polling schedule.", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Triggers an immediate poll for the schedule with this key, if found.
		/// </summary>
		public void PollNow(string key)
		{
			try
			{
				ProxySDKv10.IProxyGWPollSchedule _pollSchedule = ReadSettings().getPollSchedules().Item(key);
				if (_pollSchedule != null)
				{
					_pollSchedule.pollNow();
				}

			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Error starting poll now for polling schedule.", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Returns the cached settings translated for the given locale and brand name.
		/// </summary>
		public ProxySetting GetSettings(string locale, string brandName)
		{
			try
			{
				// This call only primes the cache; the next line's call returns the same cached
				// object.
				ReadSettings();
				return m_SettingHelper.TranslateSettings(ReadSettings(), locale, brandName);
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Error reading gateway settings.", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Returns the auto-logout timings in minutes, falling back to 45, 15 and 180 when reading
		/// fails; errors are logged and not thrown.
		/// </summary>
		public void GetCheckInitializationSettings(out int warningTimeout, out int suspendPastWarning, out int logoutPastSuspend)
		{
			// Defaults are set before the try, so any value not yet read when an exception hits
			// keeps its default.
			warningTimeout = 45;
			suspendPastWarning = 15;
			logoutPastSuspend = 180;

			try
			{
				ProxySDKv10.IProxyGWSettings _iGwSettings = ReadSettings();

				// Integer division turns seconds into whole minutes: 2700 gives 45, and 90 gives
				// 1.
				warningTimeout = _iGwSettings.autoLogoutWarningSeconds / 60;
				suspendPastWarning = _iGwSettings.autoLogoutAdditionalSeconds / 60;
				logoutPastSuspend = _iGwSettings.autoLogoutReconnectSeconds / 60;
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Error reading gateway settings.", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
			}
		}

		/// <summary>
		/// Tells the gateway settings to drop their trigger rules through the cached settings
		/// object.
		/// </summary>
		public void InvalidateTriggerRules()
		{
			try
			{
				ReadSettings().InvalidateTriggerRules();
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				string _errInfo = GatewayHelper.GetProxyErrorInfo(_hr);

				ProxySDKException _e = new ProxySDKException("Error calling InvalidateTriggerRules.", ex, _hr, _errInfo);
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Writes one group of settings back to the gateway, changing only values that differ from
		/// the live settings; settingGroup picks the branch, and unknown groups change nothing.
		/// </summary>
		public void SetGatewaysettings(ProxySetting gwSetting, SettingGroup settingGroup)
		{
			// Holds the name of the field being written in the few cases with a specific
			// invalid-argument message; reset to empty right after, so other failures get the
			// general text.
			string _gwsetting = string.Empty;

			try
			{
				ProxySDKv10.IProxyGWSettings3 _iGwSettings = ReadSettings();
				// The cast happens for every setting group, so settings that do not implement
				// IProxyGWSettings4 throw here before anything is written.
				ProxySDKv10.IProxyGWSettings4 _iGwSettings4 = (ProxySDKv10.IProxyGWSettings4)_iGwSettings;
				if (settingGroup == SettingGroup.PublicSettings)
				{
					_gwsetting = "gatewayName";
					if (_iGwSettings.gatewayName != gwSetting.GatewayName.Value)
					{
						_iGwSettings.gatewayName = gwSetting.GatewayName.Value;
					}

					_gwsetting = String.Empty;
					if (_iGwSettings.HostManagementPolicy != (ProxySDKv10.HostManagementPolicy)((int)gwSetting.HostManagement.Value))
					{
						_iGwSettings.HostManagementPolicy = (ProxySDKv10.HostManagementPolicy)((int)gwSetting.HostManagement.Value);
					}

					if (_iGwSettings.globalHostGroupingGroup != gwSetting.DefaultManagedGroupId.Value)
					{
						_iGwSettings.globalHostGroupingGroup = gwSetting.DefaultManagedGroupId.Value;
					}

					// Stored inverted: a UI value of true is written as 0 and false as 1.
					if (_iGwSettings.reportUserAuthority != ((gwSetting.ReportUserAuthority.Value == true) ? 0 : 1))
					{
						_iGwSettings.reportUserAuthority = (gwSetting.ReportUserAuthority.Value == true) ? 0 : 1;
					}

					// The UI value is in minutes and the gateway holds seconds: 5 is compared and
					// written as 300.
					if (_iGwSettings.maxHostStatusAge != (gwSetting.MaxHostStatusAge.Value * 60))
					{
						_iGwSettings.maxHostStatusAge = gwSetting.MaxHostStatusAge.Value * 60;
					}

					if (_iGwSettings.maxHostAge != gwSetting.MaxHostAge.Value)
					{
						_iGwSettings.maxHostAge = gwSetting.MaxHostAge.Value;
					}

					// False maps to 0 and true to 1, the opposite of reportUserAuthority.
					if (_iGwSettings.cleanEmptyADGroups != ((gwSetting.CleanEmptyADGroups.Value == false) ? 0 : 1))
					{
						_iGwSettings.cleanEmptyADGroups = (gwSetting.CleanEmptyADGroups.Value == false) ? 0 : 1;
					}

					// The input timeout and the three auto-logout values below are also minutes in
					// the UI and seconds on the gateway.
					if (_iGwSettings.autoInputTimeoutSeconds != gwSetting.AutoInputTimeoutSeconds.Value * 60)
					{
						_iGwSettings.autoInputTimeoutSeconds = gwSetting.AutoInputTimeoutSeconds.Value * 60;
					}

					if (_iGwSettings.autoLogoutAdditionalSeconds != gwSetting.AutoLogoutAdditionalSeconds.Value * 60)
					{
						_iGwSettings.autoLogoutAdditionalSeconds = gwSetting.AutoLogoutAdditionalSeconds.Value * 60;
					}

					if (_iGwSettings.autoLogoutWarningSeconds != gwSetting.AutoLogoutWarningSeconds.Value * 60)
					{
						_iGwSettings.autoLogoutWarningSeconds = gwSetting.AutoLogoutWarningSeconds.Value * 60;
					}

					if (_iGwSettings.autoLogoutReconnectSeconds != gwSetting.AutoLogoutReconnectSeconds.Value * 60)
					{
						_iGwSettings.autoLogoutReconnectSeconds = gwSetting.AutoLogoutReconnectSeconds.Value * 60;
					}
				}

				else if (settingGroup == SettingGroup.GatewaySchedule)
				{
					// Cleanup schedule fields are written to the schedule object taken from the
					// settings.
					ProxySDKv10.IProxyGWSchedule _schedule = _iGwSettings.cleanupSchedule;

					if (_schedule.hours != gwSetting.GatewaySchedule.Hours)
					{
						_schedule.hours = gwSetting.GatewaySchedule.Hours;
					}

					// An empty or null minutes value leaves the gateway's minutes unchanged
					// instead of clearing them.
					if (!String.IsNullOrEmpty(gwSetting.GatewaySchedule.Minutes))
					{
						if (_schedule.minutes != gwSetting.GatewaySchedule.Minutes)
						{
							_schedule.minutes = gwSetting.GatewaySchedule.Minutes;
						}
					}

					if (_schedule.daysofmonth != gwSetting.GatewaySchedule.DaysOfMonth)
					{
						_schedule.daysofmonth = gwSetting.GatewaySchedule.DaysOfMonth;
					}

					if (_schedule.daysofweek != gwSetting.GatewaySchedule.DaysOfWeek)
					{
						_schedule.daysofweek = gwSetting.GatewaySchedule.DaysOfWeek;
					}

					if (_schedule.months != gwSetting.GatewaySchedule.Months)
					{
						_schedule.months = gwSetting.GatewaySchedule.Months;
					}
				}

				else if (settingGroup == SettingGroup.AuditLog)
				{
					if (_iGwSettings.auditLogToEventLog != ((gwSetting.AuditLogToEventLog.Value == true) ? 1 : 0))
					{
						_iGwSettings.auditLogToEventLog = (gwSetting.AuditLogToEventLog.Value == true) ? 1 : 0;
					}

					if (_iGwSettings.auditLogToTextFile != ((gwSetting.AuditLogToTextFile.Value == true) ? 1 : 0))
					{
						_iGwSettings.auditLogToTextFile = (gwSetting.AuditLogToTextFile.Value == true) ? 1 : 0;
					}

					_gwsetting = "auditOutputFileName";
					if (_iGwSettings.auditOutputFileName != gwSetting.AuditOutputFileName.Value)
					{
						_iGwSettings.auditOutputFileName = gwSetting.AuditOutputFileName.Value;
					}

					_gwsetting = String.Empty;
					if (_iGwSettings.auditFileRollover != (ProxySDKv10.AuditRollover)((int)gwSetting.AuditFileRollover.Value))
					{
						_iGwSettings.auditFileRollover = (ProxySDKv10.AuditRollover)((int)gwSetting.AuditFileRollover.Value);
					}

					if (_iGwSettings.auditOnlyLogFailures != ((gwSetting.AuditOnlyLogFailures.Value == true) ? 1 : 0))
					{
						_iGwSettings.auditOnlyLogFailures = (gwSetting.AuditOnlyLogFailures.Value == true) ? 1 : 0;
					}

					if (_iGwSettings.auditMaxFileAge != gwSetting.AuditMaxFileAge.Value)
					{
						_iGwSettings.auditMaxFileAge = gwSetting.AuditMaxFileAge.Value;
					}

					if (_iGwSettings.auditTransformInterval != gwSetting.AuditTransformInterval.Value)
					{
						_iGwSettings.auditTransformInterval = gwSetting.AuditTransformInterval.Value;
					}
				}

				else if (settingGroup == SettingGroup.SMTP)
				{
					_gwsetting = "smtpFrom";
					if (_iGwSettings.smtpFrom != gwSetting.SMTPFrom.Value)
					{
						_iGwSettings.smtpFrom = gwSetting.SMTPFrom.Value;
					}

					_gwsetting = String.Empty;

					_gwsetting = "smtpHost";
					if (_iGwSettings.smtpHost != gwSetting.SMTPHost.Value)
					{
						_iGwSettings.smtpHost = gwSetting.SMTPHost.Value;
					}

					_gwsetting = String.Empty;

					// SMTP user credentials
					_gwsetting = "smtpCredentials";
					if (_iGwSettings.smtpUsername != gwSetting.SMTPUsername.Value) // A change (including possibly deleting the user credentials) occurred. set both the user credentials
					{
						// The password is written only when the username changed, so a new
						// password with an unchanged username is not sent.
						_iGwSettings.smtpUsername = gwSetting.SMTPUsername.Value;
						_iGwSettings.smtpPassword = gwSetting.SMTPUserPassword.Value;
					}

					_gwsetting = String.Empty;
				}

				else if (settingGroup == SettingGroup.DataCollectionDatabase)
				{
					// Age is in hours in the UI and seconds on the gateway: 24 becomes 86400.
					if (_iGwSettings.maxRecordedSessionAge != (3600 * gwSetting.MaxRecordedSessionAge.Value))
					{
						_iGwSettings.maxRecordedSessionAge = 3600 * gwSetting.MaxRecordedSessionAge.Value;
					}

					if (_iGwSettings.preventDeleteRecordings != ((gwSetting.PreventDeleteRecordings.Value == true) ? 1 : 0))
					{
						_iGwSettings.preventDeleteRecordings = (gwSetting.PreventDeleteRecordings.Value == true) ? 1 : 0;
					}
				}

				else if (settingGroup == SettingGroup.DataCollectionPolicies)
				{
					_gwsetting = "recordingDirectory";
					if (_iGwSettings.recordingDirectory != gwSetting.RecordingFileDirectory.Value)
					{
						_iGwSettings.recordingDirectory = gwSetting.RecordingFileDirectory.Value;
					}

					_gwsetting = String.Empty;

					if (_iGwSettings.checkpointSeconds != gwSetting.CheckpointSeconds.Value)
					{
						_iGwSettings.checkpointSeconds = gwSetting.CheckpointSeconds.Value;
					}

					// Checkpoint sizes are KB in the UI and bytes on the gateway: 64 becomes
					// 65536.
					if (_iGwSettings.checkpointBytes != (1024 * gwSetting.CheckpointBytes.Value))
					{
						_iGwSettings.checkpointBytes = 1024 * gwSetting.CheckpointBytes.Value;
					}

					if (_iGwSettings.minCheckpointBytes != (1024 * gwSetting.MinCheckpointBytes.Value))
					{
						_iGwSettings.minCheckpointBytes = 1024 * gwSetting.MinCheckpointBytes.Value;
					}

					// Duration is in hours in the UI and seconds on the gateway, like the session
					// age above.
					if (_iGwSettings.maxRecordedSessionDuration != (3600 * gwSetting.MaxRecordedSessionDuration.Value))
					{
						_iGwSettings.maxRecordedSessionDuration = 3600 * gwSetting.MaxRecordedSessionDuration.Value;
					}

					if (_iGwSettings.maxRecordedSessionSize != gwSetting.MaxRecordedSessionSize.Value)
					{
						_iGwSettings.maxRecordedSessionSize = gwSetting.MaxRecordedSessionSize.Value;
					}

					if (_iGwSettings.preferUserModeScrCap != ((gwSetting.PreferUserModeScrCap.Value == true) ? 1 : 0))
					{
						_iGwSettings.preferUserModeScrCap = (gwSetting.PreferUserModeScrCap.Value == true) ? 1 : 0;
					}

					if (_iGwSettings.overrideHostScrCapSettings != ((gwSetting.OverrideHostScrCapSettings.Value == true) ? 1 : 0))
					{
						_iGwSettings.overrideHostScrCapSettings = (gwSetting.OverrideHostScrCapSettings.Value == true) ? 1 : 0;
					}

					// Switching profiles searches the available ones case-insensitively; if no
					// profile matches the ID, the current one stays.
					if (_iGwSettings.currentUserModeProfile.profileKey != (string)gwSetting.CurrentUserModeProfile.Value.ProfileId)
					{
						ProxySDKv10.IProxyUserModeProfile _profile = null;
						foreach (ProxySDKv10.IProxyUserModeProfile _profileAvailable in _iGwSettings.getUserModeProfiles())
						{
							if (_profileAvailable.profileKey.Equals(gwSetting.CurrentUserModeProfile.Value.ProfileId, StringComparison.CurrentCultureIgnoreCase))
							{
								_profile = _profileAvailable;
								break;
							}
						}

						if (_profile != null)
						{
							_iGwSettings.currentUserModeProfile = _profile;
						}
					}

					// Only the profile with key "0" has its fields edited here; for any other
					// profile only the choice of profile is changed.
					if (_iGwSettings.currentUserModeProfile.profileKey == "0")
					{
						if (_iGwSettings.currentUserModeProfile.description != gwSetting.CurrentUserModeProfile.Value.Description)
						{
							_iGwSettings.currentUserModeProfile.description = gwSetting.CurrentUserModeProfile.Value.Description;
						}

						if (_iGwSettings.currentUserModeProfile.bandwidthLimit != gwSetting.CurrentUserModeProfile.Value.GatewayBandWidthLimit)
						{
							_iGwSettings.currentUserModeProfile.bandwidthLimit = gwSetting.CurrentUserModeProfile.Value.GatewayBandWidthLimit;
						}

						if (_iGwSettings.currentUserModeProfile.bgPollingFrequency != gwSetting.CurrentUserModeProfile.Value.BgPollingFrequency)
						{
							_iGwSettings.currentUserModeProfile.bgPollingFrequency = gwSetting.CurrentUserModeProfile.Value.BgPollingFrequency;
						}

						if (_iGwSettings.currentUserModeProfile.captureFrequency != gwSetting.CurrentUserModeProfile.Value.CaptureFrequency)
						{
							_iGwSettings.currentUserModeProfile.captureFrequency = gwSetting.CurrentUserModeProfile.Value.CaptureFrequency;
						}

						if (_iGwSettings.currentUserModeProfile.fgPollingFrequency != gwSetting.CurrentUserModeProfile.Value.FgPollingFrequency)
						{
							_iGwSettings.currentUserModeProfile.fgPollingFrequency = gwSetting.CurrentUserModeProfile.Value.FgPollingFrequency;
						}

						if (_iGwSettings.currentUserModeProfile.imageQuality != gwSetting.CurrentUserModeProfile.Value.ImageQuality)
						{
							_iGwSettings.currentUserModeProfile.imageQuality = gwSetting.CurrentUserModeProfile.Value.ImageQuality;
						}

						if (_iGwSettings.currentUserModeProfile.imageType != (ProxySDKv10.UserModeImageType)(int)gwSetting.CurrentUserModeProfile.Value.ImageType)
						{
							_iGwSettings.currentUserModeProfile.imageType = (ProxySDKv10.UserModeImageType)(int)gwSetting.CurrentUserModeProfile.Value.ImageType;
						}
					}
				}

				else if (settingGroup == SettingGroup.LocalNetworkAddresses)
				{
					if (_iGwSettings.localNetworkAddresses != gwSetting.LocalNetworkAddresses.Value)
					{
						_iGwSettings.localNetworkAddresses = gwSetting.LocalNetworkAddresses.Value;
					}

					if (_iGwSettings.localNetworkAddressExceptions != gwSetting.LocalNetworkAddressExceptions.Value)
					{
						_iGwSettings.localNetworkAddressExceptions = gwSetting.LocalNetworkAddressExceptions.Value;
					}

					if (_iGwSettings.trustedDeviceList != gwSetting.TrustedDeviceList.Value)
					{
						_iGwSettings.trustedDeviceList = gwSetting.TrustedDeviceList.Value;
					}
				}


				else if (settingGroup == SettingGroup.GatewayProtocols)
				{

					// Protocols are matched by their exact names; a descriptor with any other name
					// is left untouched.
					foreach (ProxySDKv10.IProxyProtocolDescriptor _prod in _iGwSettings.getProtocols())
					{
						// The IP protocol takes port, enable flag, access modes and restriction
						// lists, but no listener bindings.
						if (_prod.protocolName == "IP")
						{
							if (_prod.port != gwSetting.UDPProtocol.Value.Port)
							{
								_prod.port = gwSetting.UDPProtocol.Value.Port;
							}

							if (_prod.isEnabled != ((gwSetting.UDPProtocol.Value.IsEnabled == true) ? 1 : 0))
							{
								_prod.isEnabled = (gwSetting.UDPProtocol.Value.IsEnabled == true) ? 1 : 0;
							}

							if (_prod.serverAccessMode != (ProxySDKv10.AccessMode)((int)gwSetting.UDPProtocol.Value.ServerAccessMode))
							{
								_prod.serverAccessMode = (ProxySDKv10.AccessMode)((int)gwSetting.UDPProtocol.Value.ServerAccessMode);
							}

							// Arrays go through SameList so an unchanged list with a new array
							// instance is not written back.
							if (!SameList(_prod.serverRestrictions, gwSetting.UDPProtocol.Value.ServerRestrictionsList))
							{
								_prod.serverRestrictions = gwSetting.UDPProtocol.Value.ServerRestrictionsList;
							}

							if (_prod.serverAccessModeHost != (ProxySDKv10.AccessMode)((int)gwSetting.UDPProtocol.Value.ServerAccessModeHost))
							{
								_prod.serverAccessModeHost = (ProxySDKv10.AccessMode)((int)gwSetting.UDPProtocol.Value.ServerAccessModeHost);
							}

							if (!SameList(_prod.serverRestrictionsHost, gwSetting.UDPProtocol.Value.ServerRestrictionsHostList))
							{
								_prod.serverRestrictionsHost = gwSetting.UDPProtocol.Value.ServerRestrictionsHostList;
							}


						}
						else if (_prod.protocolName == "SSL")
						{
							if (_prod.port != gwSetting.SSLProtocol.Value.Port)
							{
								_prod.port = gwSetting.SSLProtocol.Value.Port;
							}

							if (_prod.isEnabled != ((gwSetting.SSLProtocol.Value.IsEnabled == true) ? 1 : 0))
							{
								_prod.isEnabled = (gwSetting.SSLProtocol.Value.IsEnabled == true) ? 1 : 0;
							}

							if (_prod.serverAccessMode != (ProxySDKv10.AccessMode)((int)gwSetting.SSLProtocol.Value.ServerAccessMode))
							{
								_prod.serverAccessMode = (ProxySDKv10.AccessMode)((int)gwSetting.SSLProtocol.Value.ServerAccessMode);
							}

							if (!SameList(_prod.serverRestrictions, gwSetting.SSLProtocol.Value.ServerRestrictionsList))
							{
								_prod.serverRestrictions = gwSetting.SSLProtocol.Value.ServerRestrictionsList;
							}

							if (_prod.serverAccessModeHost != (ProxySDKv10.AccessMode)((int)gwSetting.SSLProtocol.Value.ServerAccessModeHost))
							{
								_prod.serverAccessModeHost = (ProxySDKv10.AccessMode)((int)gwSetting.SSLProtocol.Value.ServerAccessModeHost);
							}

							if (!SameList(_prod.serverRestrictionsHost, gwSetting.SSLProtocol.Value.ServerRestrictionsHostList))
							{
								_prod.serverRestrictionsHost = gwSetting.SSLProtocol.Value.ServerRestrictionsHostList;
							}

							// SSL and TCP also carry listener address bindings.
							if (!SameList(_prod.listenerAddressBindings, gwSetting.SSLProtocol.Value.AddressBindingList))
							{
								_prod.listenerAddressBindings = gwSetting.SSLProtocol.Value.AddressBindingList;
							}
						}

						else if (_prod.protocolName == "TCP")
						{
							if (_prod.port != gwSetting.TCPProtocol.Value.Port)
							{
								_prod.port = gwSetting.TCPProtocol.Value.Port;
							}

							if (_prod.isEnabled != ((gwSetting.TCPProtocol.Value.IsEnabled == true) ? 1 : 0))
							{
								_prod.isEnabled = (gwSetting.TCPProtocol.Value.IsEnabled == true) ? 1 : 0;
							}

							if (_prod.serverAccessMode != (ProxySDKv10.AccessMode)((int)gwSetting.TCPProtocol.Value.ServerAccessMode))
							{
								_prod.serverAccessMode = (ProxySDKv10.AccessMode)((int)gwSetting.TCPProtocol.Value.ServerAccessMode);
							}

							if (!SameList(_prod.serverRestrictions, gwSetting.TCPProtocol.Value.ServerRestrictionsList))
							{
								_prod.serverRestrictions = gwSetting.TCPProtocol.Value.ServerRestrictionsList;
							}

							if (_prod.serverAccessModeHost != (ProxySDKv10.AccessMode)((int)gwSetting.TCPProtocol.Value.ServerAccessModeHost))
							{
								_prod.serverAccessModeHost = (ProxySDKv10.AccessMode)((int)gwSetting.TCPProtocol.Value.ServerAccessModeHost);
							}

							if (!SameList(_prod.serverRestrictionsHost, gwSetting.TCPProtocol.Value.ServerRestrictionsHostList))
							{
								_prod.serverRestrictionsHost = gwSetting.TCPProtocol.Value.ServerRestrictionsHostList;
							}

							if (!SameList(_prod.listenerAddressBindings, gwSetting.TCPProtocol.Value.AddressBindingList))
							{
								_prod.listenerAddressBindings = gwSetting.TCPProtocol.Value.AddressBindingList;
							}
						}

						else if (_prod.protocolName == "HTTPSYS")
						{
							// For HTTPSYS only the enable flag is written.
							if (_prod.isEnabled != ((gwSetting.HTTPSYSProtocol.Value.IsEnabled == true) ? 1 : 0))
							{
								_prod.isEnabled = (gwSetting.HTTPSYSProtocol.Value.IsEnabled == true) ? 1 : 0;
							}

						}
					}
				}

				else if (settingGroup == SettingGroup.HostGroupingRules)
				{
					// Each rule's DataState picks add, update or delete; rules in any other state
					// are skipped.
					foreach (HostGroupingRule hostGroupingRule in gwSetting.HostGroupingRules.Value)
					{
						if (hostGroupingRule.DataState == DataState.New)
						{
							_iGwSettings.addHostGroupingRule(hostGroupingRule.RuleType, hostGroupingRule.Content, hostGroupingRule.Group);
						}
						else if (hostGroupingRule.DataState == DataState.Modified)
						{
							// A modified rule is fetched by Key and its content, group and type
							// are written only where they differ.
							ProxySDKv10.IProxyGWHostGroupingRule _tmpHostGroupingRule = _iGwSettings.getHostGroupingRules().Item(hostGroupingRule.Key);
							if (_tmpHostGroupingRule.content != hostGroupingRule.Content)
							{
								_tmpHostGroupingRule.content = hostGroupingRule.Content;
							}

							if (_tmpHostGroupingRule.group != hostGroupingRule.Group)
							{
								_tmpHostGroupingRule.group = hostGroupingRule.Group;
							}

							if (_tmpHostGroupingRule.ruleType != (ProxySDKv10.HostGroupingRuleType)((int)hostGroupingRule.RuleType))
							{
								_tmpHostGroupingRule.ruleType = (ProxySDKv10.HostGroupingRuleType)((int)hostGroupingRule.RuleType);
							}
						}

						else if (hostGroupingRule.DataState == DataState.Removed)
						{
							// A removed rule whose key the gateway does not return is skipped.
							ProxySDKv10.IProxyGWHostGroupingRule _tmpHostGroupingRule = _iGwSettings.getHostGroupingRules().Item(hostGroupingRule.Key);
							if (_tmpHostGroupingRule != null)
							{
								_tmpHostGroupingRule.deleteRule();
							}
						}
					}

					// The global grouping policy is applied after the per-rule changes.
					if (_iGwSettings.globalHostGroupingPolicy != (ProxySDKv10.HostGroupingPolicy)((int)gwSetting.HostGroupingRules.GlobalHostGroupingPolicy))
					{
						_iGwSettings.globalHostGroupingPolicy = (ProxySDKv10.HostGroupingPolicy)((int)gwSetting.HostGroupingRules.GlobalHostGroupingPolicy);
					}
				}

				else if (settingGroup == SettingGroup.DataCollectionRecordHodTab)
				{
					// Any non-zero gateway value counts as 1 so it compares correctly with the
					// UI's true or false.
					if (((_iGwSettings.autoRecordingEnabled == 0) ? 0 : 1) != ((gwSetting.AutoRecordingEnabled.Value == true) ? 1 : 0))
					{
						_iGwSettings.autoRecordingEnabled = (gwSetting.AutoRecordingEnabled.Value == true) ? 1 : 0;
					}

					if (_iGwSettings.autoRecordingGroups != (string)gwSetting.AutoRecordingGroups.Value)
					{
						_iGwSettings.autoRecordingGroups = gwSetting.AutoRecordingGroups.Value;
					}

					// When the user list is marked modified, a new account collection is built
					// from every listed user and replaces the gateway's list.
					if (gwSetting.AutoRecordingUsers.DataState == DataState.Modified)
					{
						ProxySDKv10.ProxyUserAccounts _users = new ProxySDKv10.ProxyUserAccounts();
						foreach (ProxyAccount user in gwSetting.AutoRecordingUsers.Value)
						{
							_users.addItemByName(user.AccountName, user.AccountId, user.AccountAuthority, (ProxySDKv10.ProxyAccountType)user.AccountType, user.EmailAddress, user.DisplayName);
						}

						_iGwSettings.autoRecordingUsers = _users;
					}
				}

				else if (settingGroup == SettingGroup.WebConsole)
				{
					if (((_iGwSettings.webConsoleHideInactiveTab == 0) ? 0 : 1) != ((gwSetting.WebConsoleHideInactiveTab.Value == true) ? 1 : 0))
					{
						_iGwSettings.webConsoleHideInactiveTab = (gwSetting.WebConsoleHideInactiveTab.Value == true) ? 1 : 0;
					}

					if (_iGwSettings.webConsoleGatewayMessage != (string)gwSetting.WebConsoleGatewayMessage.Value)
					{
						_iGwSettings.webConsoleGatewayMessage = gwSetting.WebConsoleGatewayMessage.Value;
					}

					if (_iGwSettings.webConsoleDefaultTableSize != gwSetting.WebConsoleDefaultTableSize.Value)
					{
						_iGwSettings.webConsoleDefaultTableSize = gwSetting.WebConsoleDefaultTableSize.Value;
					}

					if (((_iGwSettings.webConsoleDisplayCustomStyle == 0) ? 0 : 1) != ((gwSetting.WebConsoleDisplayCustomStyle.Value == true) ? 1 : 0))
					{
						_iGwSettings.webConsoleDisplayCustomStyle = (gwSetting.WebConsoleDisplayCustomStyle.Value == true) ? 1 : 0;
					}
				}

				else if (settingGroup == SettingGroup.ConnectionInternal)
				{
					if (_iGwSettings.gatewayProtocolInternal != (string)gwSetting.GatewayProtocolInternal.Value)
					{
						_iGwSettings.gatewayProtocolInternal = gwSetting.GatewayProtocolInternal.Value;
					}

					if (_iGwSettings.gatewaySpecifierInternal != (string)gwSetting.GatewaySpecifierInternal.Value)
					{
						_iGwSettings.gatewaySpecifierInternal = gwSetting.GatewaySpecifierInternal.Value;
					}
				}

				else if (settingGroup == SettingGroup.ConnectionExternal)
				{
					if (_iGwSettings.gatewayProtocolExternal != (string)gwSetting.GatewayProtocolExternal.Value)
					{
						_iGwSettings.gatewayProtocolExternal = gwSetting.GatewayProtocolExternal.Value;
					}

					if (_iGwSettings.gatewaySpecifierExternal != (string)gwSetting.GatewaySpecifierExternal.Value)
					{
						_iGwSettings.gatewaySpecifierExternal = gwSetting.GatewaySpecifierExternal.Value;
					}
				}

				else if (settingGroup == SettingGroup.OnDemandApps)
				{
					if (_iGwSettings.onDemandAppsCustomURL != (string)gwSetting.OnDemandAppsCustomURL.Value)
					{
						_iGwSettings.onDemandAppsCustomURL = gwSetting.OnDemandAppsCustomURL.Value;
					}

					if (_iGwSettings.onDemandAppsMode != (ProxySDKv10.OnDemandAppsModeEnum)((int)gwSetting.OnDemandAppsUrlMode.Value))
					{
						_iGwSettings.onDemandAppsMode = (ProxySDKv10.OnDemandAppsModeEnum)((int)gwSetting.OnDemandAppsUrlMode.Value);
					}
				}

				else if (settingGroup == SettingGroup.OnDemand)
				{
					if (_iGwSettings.hodStationName != (string)gwSetting.HodStationName.Value)
					{
						_iGwSettings.hodStationName = gwSetting.HodStationName.Value;
					}

					if (_iGwSettings.hodPermissionToConnect != (ProxySDKv10.HostPermission)((int)gwSetting.HodPermissionToConnect.Value))
					{
						_iGwSettings.hodPermissionToConnect = (ProxySDKv10.HostPermission)((int)gwSetting.HodPermissionToConnect.Value);
					}

					if (_iGwSettings.hodPermissionToConnectTimeout != gwSetting.HodPermissionToConnectTimeout.Value)
					{
						_iGwSettings.hodPermissionToConnectTimeout = gwSetting.HodPermissionToConnectTimeout.Value;
					}

					if (((_iGwSettings.hodLockWorkstationOnDefault == 0) ? 0 : 1) != ((gwSetting.HodLockWorkstationOnDefault.Value == true) ? 1 : 0))
					{
						_iGwSettings.hodLockWorkstationOnDefault = ((gwSetting.HodLockWorkstationOnDefault.Value == true) ? 1 : 0);
					}

					if (_iGwSettings.hodJsonDeliveryMode != (ProxySDKv10.JsonDeliveryMode)((int)gwSetting.HodJsonDeliveryMode.Value))
					{
						_iGwSettings.hodJsonDeliveryMode = (ProxySDKv10.JsonDeliveryMode)((int)gwSetting.HodJsonDeliveryMode.Value);
					}

					if (_iGwSettings.hodExtensionTag != gwSetting.HodExtensionTag.Value)
					{
						_iGwSettings.hodExtensionTag = gwSetting.HodExtensionTag.Value;
					}

					if (_iGwSettings.hodHostServicesEnabled != (ProxySDKv10.HostServicesEnabledEnum)((int)gwSetting.HodHostServicesEnabled.Value))
					{
						_iGwSettings.hodHostServicesEnabled = (ProxySDKv10.HostServicesEnabledEnum)((int)gwSetting.HodHostServicesEnabled.Value);
					}

					// The on-demand profile is stored by ID string; a custom profile is ID "0".
					if (_iGwSettings.hodUserModeProfile != gwSetting.HodCurrentUserModeProfile.Value.ProfileId)
					{
						_iGwSettings.hodUserModeProfile = gwSetting.HodCurrentUserModeProfile.Value.ProfileId;
					}

					// Only the custom profile "0" has its JSON form written, and only when it
					// differs.
					if (gwSetting.HodCurrentUserModeProfile.Value.ProfileId.Equals("0"))
					{
						string _setting = gwSetting.HodCustomProfile.Value.ToJson();
						if (_iGwSettings.hodCustomProfile != _setting)
						{
							_iGwSettings.hodCustomProfile = _setting;
						}
					}

					// The only setting written through the IProxyGWSettings4 interface.
					if (_iGwSettings4.hodAdditionalGateways != gwSetting.HodAdditionalGateways.Value)
					{
						_iGwSettings4.hodAdditionalGateways = gwSetting.HodAdditionalGateways.Value;
					}
				}
			}

			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				string _errInfo = GatewayHelper.GetProxyErrorInfo(_hr);
				// An invalid-argument error gets field-specific help text when _gwsetting still
				// names the field being written; otherwise the gateway's own text is kept.
				if (_hr == Int32.Parse("80070057", System.Globalization.NumberStyles.HexNumber))//E_INVALIDARG
				{
					// The help text is chosen only when both the setting group and the recorded
					// field name match.
					if ((settingGroup == SettingGroup.PublicSettings) && (_gwsetting.Equals("gatewayName")))
					{
						_errInfo = @"Station name specified is invalid and could not be set.  Station name must be 1 to 31 characters, and must contain only letters, numbers, and other characters valid in a filename.";
					}
					else if ((settingGroup == SettingGroup.DataCollectionPolicies) && (_gwsetting.Equals("recordingDirectory")))
					{
						_errInfo = "Recording directory specified is invalid and could not be set.  This must be a valid path that the Gateway Server can read and write, and should be relative to the Gateway Server “Data” directory, a full path to a local drive and directory, or a UNC path.";
					}
					else if ((settingGroup == SettingGroup.AuditLog) && (_gwsetting.Equals("auditOutputFileName")))
					{
						_errInfo = "Audit log directory specified is invalid and could not be set.  This must be a valid path that the Gateway Server can read and write, and should be relative to the Gateway Server “Data” directory, a full path to a local drive and directory, or a UNC path.";
					}
				}

				ProxySDKException _e = new ProxySDKException("Error updating gateway settings.", ex, _hr, _errInfo);
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Asks the gateway to send a test mail with the stored SMTP settings; errors are wrapped
		/// and rethrown.
		/// </summary>
		public void TestSMTPSettings(string emailto, string emailSubject, string emailBody)
		{
			try
			{
				ReadSettings().TestSMTPSettings(emailto, emailSubject, emailBody);
			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				string _errInfo = GatewayHelper.GetProxyErrorInfo(_hr);

				ProxySDKException _e = new ProxySDKException("Error sending test email.", ex, _hr, _errInfo);
				m_SymeVio.WriteException(_e);
				throw _e;
			}
		}

		/// <summary>
		/// Makes the gateway recompute maximum access for its three gateway-level security types;
		/// failures are logged, not thrown.
		/// </summary>
		public void InvalidateGatewayMaxAccess()
		{
			try
			{
				m_ProxyGW.InvalidateMaxAccess(ProxySDKv10.ProxySecurityType.sectypeGatewayDataServices, string.Empty);

				m_ProxyGW.InvalidateMaxAccess(ProxySDKv10.ProxySecurityType.sectypeGatewayOperations, string.Empty);

				m_ProxyGW.InvalidateMaxAccess(ProxySDKv10.ProxySecurityType.sectypeGatewaySettings, string.Empty);

			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);

				ProxySDKException _e = new ProxySDKException("Exception in InvalidateGatewayMaxAccess", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
			}
		}

		/// <summary>
		/// Same as InvalidateGatewayMaxAccess for the group, host and session rights of one group,
		/// keyed by braced upper-case GUID.
		/// </summary>
		public void InvalidateGroupMaxAccess(Guid groupId)
		{
			try
			{
				m_ProxyGW.InvalidateMaxAccess(ProxySDKv10.ProxySecurityType.sectypeGroupGroupAccess, groupId.ToString("B").ToUpper());

				m_ProxyGW.InvalidateMaxAccess(ProxySDKv10.ProxySecurityType.sectypeGroupHostAccess, groupId.ToString("B").ToUpper());

				m_ProxyGW.InvalidateMaxAccess(ProxySDKv10.ProxySecurityType.sectypeGroupSessionAccess, groupId.ToString("B").ToUpper());

			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);
				ProxySDKException _e = new ProxySDKException("Exception in InvalidateGroupMaxAccess", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
			}
		}

		/// <summary>
		/// Invalidates host and session access for one host; errors are logged only.
		/// </summary>
		public void InvalidateHostMaxAccess(Guid hostId)
		{
			try
			{
				m_ProxyGW.InvalidateMaxAccess(ProxySDKv10.ProxySecurityType.sectypeWorkstationHostAccess, hostId.ToString("B").ToUpper());

				m_ProxyGW.InvalidateMaxAccess(ProxySDKv10.ProxySecurityType.sectypeWorkstationSessionAccess, hostId.ToString("B").ToUpper());

			}
			catch (Exception ex)
			{
				int _hr = Marshal.GetHRForException(ex);

				ProxySDKException _e = new ProxySDKException("Exception in InvalidateHostMaxAccess", ex, _hr, GatewayHelper.GetProxyErrorInfo(_hr));
				m_SymeVio.WriteException(_e);
			}

		}

		/// <summary>
		/// Called during sign-in; fills m_GatewayRightsList from the settings' security descriptors
		/// and from the first group's rights.
		/// </summary>
		private void ReadEnumerations()
		{
			ProxySDKv10.IProxyGWSettings _proxyGwSettings = ReadSettings();

			// Init access maks
			// Gateway
			AddGatewayRights(_proxyGwSettings.gatewaySecurity.GetProxyAccessRights(), ProxySDKv10.ProxySecurityType.sectypeGatewayDataServices);
			// Gateway operations (gateway settings)
			AddGatewayRights(_proxyGwSettings.operationSecurity.GetProxyAccessRights(), ProxySDKv10.ProxySecurityType.sectypeGatewayOperations);
			// Gateway settings
			AddGatewayRights(_proxyGwSettings.settingsSecurity.GetProxyAccessRights(), ProxySDKv10.ProxySecurityType.sectypeGatewaySettings);
			// Group
			List<ProxySDKv10.IProxyGWGroup> _proxyGwGroups = GetAllGWGroups();
			// The first group from the cache stands for all groups; the dictionary has no defined
			// order, so which group comes first is not fixed.
			if (_proxyGwGroups.Count > 0)
			{
				ProxySDKv10.IProxyGWGroup _proxyGwGroup = _proxyGwGroups[0];
				AddGatewayRights(_proxyGwGroup.groupSecurity.GetProxyAccessRights(), ProxySDKv10.ProxySecurityType.sectypeGroupGroupAccess);
				// Host
				AddGatewayRights(_proxyGwGroup.hostSecurity.GetProxyAccessRights(), ProxySDKv10.ProxySecurityType.sectypeGroupHostAccess);
				// Session
				AddGatewayRights(_proxyGwGroup.sessionSecurity.GetProxyAccessRights(), ProxySDKv10.ProxySecurityType.sectypeGroupSessionAccess);
			}
			else
			{
				// This exception reaches m_ProxyGW_onConnectSucceeded's catch, which turns it into
				// ConnectError with this message.
				throw new Exception("A connection to the server was completed, but user has no access to any group.");
			}
		}

		/// <summary>
		/// Splits one security type's rights into specific, general and description maps keyed by
		/// bitmask and stores them under three keys.
		/// </summary>
		private void AddGatewayRights(ProxySDKv10.IProxyAccessRights accessRights, ProxySDKv10.ProxySecurityType secType)
		{
			Dictionary<int, string> _generalMasks = new Dictionary<int, string>();
			Dictionary<int, string> _allMasks = new Dictionary<int, string>();
			Dictionary<int, string> _descriptionMasks = new Dictionary<int, string>();

			foreach (ProxySDKv10.IProxyAccessRight right in accessRights)
			{
				// A bitmask that appears more than once keeps the first name seen in each map.
				if (right.rightType == ProxySDKv10.ProxyAccessRightType.PROXY_ACCESS_SPECIFIC)
				{
					if (!_allMasks.ContainsKey(right.bitmask))
					{
						_allMasks.Add(right.bitmask, right.name);
					}
				}
				else if (right.rightType == ProxySDKv10.ProxyAccessRightType.PROXY_ACCESS_GENERAL)
				{
					if (!_generalMasks.ContainsKey(right.bitmask))
					{
						_generalMasks.Add(right.bitmask, right.name);
					}
				}
				else if (right.rightType == 0)
				{
					// Rights whose rightType is 0 go into the description map.
					if (!_descriptionMasks.ContainsKey(right.bitmask))
					{
						_descriptionMasks.Add(right.bitmask, right.name);
					}
				}
			}

			// Keys are built from the enum name, e.g. sectypeGatewaySettings,
			// sectypeGatewaySettingsGeneral and sectypeGatewaySettingsDescription; Add throws if a
			// type is added a second time to the same dictionary.
			m_GatewayRightsList.Add(secType.ToString(), _allMasks);
			m_GatewayRightsList.Add(secType.ToString() + "General", _generalMasks);
			m_GatewayRightsList.Add(secType.ToString() + "Description", _descriptionMasks);
		}

		/// <summary>
		/// Public pass-through so callers can turn an HRESULT into the gateway's error text without
		/// using GatewayHelper directly.
		/// </summary>
		public string GetProxyErrorInfo(int code)
		{
			return GatewayHelper.GetProxyErrorInfo(code);
		}
	}
}
