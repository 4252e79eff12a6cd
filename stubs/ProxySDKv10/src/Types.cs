// Stand-in for the gateway's ProxySDKv10 COM type library: declarations the gateway SDK (047) and its
// security library (048) carried, moved here so one copy serves every part.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ProxySDKv10
{
	/// <summary cref="ProxySDKv10.AccessMode">
	/// Enumeration for access modes.
	/// </summary>
	public enum AccessMode
	{
		/// <summary cref="ProxySDKv10.AccessMode.modeGrantAllExcept">
		/// Grant access to all currently available objects except those specified.
		/// <para>Computed as objects specifically granted or not specifically denied</para>
		/// </summary>
		modeGrantAllExcept,
		/// <summary cref="ProxySDKv10.AccessMode.modeDenyAllExcept">
		/// Deny access to all currently available objects except those specified.
		/// <para>Computed as objects specifically denied or not specifically granted</para>
		/// </summary>
		modeDenyAllExcept,
		/// <summary>The restriction list holds the granted objects.</summary>
		ACCESS_GRANTED = modeDenyAllExcept,
		/// <summary>The restriction list holds the denied objects.</summary>
		ACCESS_NOT_GRANTED = modeGrantAllExcept,
	}

	/// <summary cref="ProxySDKv10.ActiveRecordingProperty">
	/// Enumeration of properties of active recording objects.
	/// </summary>
	public enum ActiveRecordingProperty
	{
		/// <summary cref="ProxySDKv10.ActiveRecordingProperty.activerecordingpropStartTime">
		/// Time recording was initiated
		/// </summary>
		activerecordingpropStartTime = 1,
		/// <summary cref="ProxySDKv10.ActiveRecordingProperty.activerecordingpropRelativeStopTime">
		/// Time recording is scheduled to automatically stop, relative to start or recording
		/// </summary>
		activerecordingpropRelativeStopTime = 2,
		/// <summary cref="ProxySDKv10.ActiveRecordingProperty.activerecordingpropStatus">
		/// State of the recording (might contain string text as appropriate)
		/// </summary>
		activerecordingpropStatus = 4,
		/// <summary cref="ProxySDKv10.ActiveRecordingProperty.activerecordingpropHostKey">
		/// Endpoint GUID of the recorded host
		/// </summary>
		activerecordingpropHostKey = 8,
		/// <summary cref="ProxySDKv10.ActiveRecordingProperty.activerecordingpropSessionKey">
		/// Key of active session that produced recording
		/// </summary>
		activerecordingpropSessionKey = 16,
		/// <summary cref="ProxySDKv10.ActiveRecordingProperty.activerecordingpropAll">
		/// All properties
		/// </summary>
		activerecordingpropAll = 31,
		activerecordingpropAdded = 1073741824,
		activerecordingpropDeleted = -2147483648,
	}

	/// <summary cref="ProxySDKv10.AuditCategoryName">
	/// Event classification for messages written into the audit log
	/// </summary>
	public enum AuditCategoryName
	{
		/// <summary cref="ProxySDKv10.AuditCategoryName.General">
		/// General Policy Proxy message
		/// </summary>
		General = 1,
		Host_Access_Check = 2,
		Gateway_Access_Check = 3,
		Settings_Access_Check = 4,
		Group_Access_Check = 5,
		Recorded_Session_Access_Check = 6,
		Operation_Access_Check = 7,
	}

	/// <summary cref="ProxySDKv10.AuditEventID">
	/// Event identifier code for messages written into the audit log
	/// </summary>
	public enum AuditEventID
	{
		GatewayServiceStarted = 1107427428,
		GatewayServiceStopping = 1107427429,
		GatewayServiceStopped = 1107427430,
		GatewayServiceAbort = -1040056217,
		GatewayServiceDemoExpired = 1107427434,
		GatewayDatabaseError = -1040056206,
		GatewayDatabaseReconnect = -1040056205,
		GatewayHostDuplicateGUID = 1107427538,
		GatewayInfoAddressChanged = 1107427633,
		GatewayInfoBadPasswordThrottle = -2113797830,
		GatewayLicenseAdminDenied = 1107428028,
		GatewayLicenseInputControlDenied = -2113797443,
		GatewayLicenseAdminLmited = 1107428030,
		GatewayLicenseCategoryUnknown = 1107428031,
		GatewaySubscriptionNoSubscription = 1107428032,
		GatewaySubscriptionAdminDenied = 1107428033,
	}

	/// <summary cref="ProxySDKv10.AuditRollover">
	/// Policy Gateway restricts the minimum time between audit file log rollovers
	/// </summary>
	public enum AuditRollover
	{
		auditFileRolloverMin = 6,
		auditFileRolloverDaily = 24,
		auditFileRolloverWeekly = 7*24,
		auditFileRolloverDefault = auditFileRolloverWeekly,
	}

	/// <summary cref="ProxySDKv10.AuditSeverityName">
	/// Event severity for log messages written into the audit log
	/// </summary>
	public enum AuditSeverityName
	{
		/// <summary cref="ProxySDKv10.AuditSeverityName.Success">
		/// Event resulted in a successful operation.
		/// </summary>
		Success = 0,
		/// <summary cref="ProxySDKv10.AuditSeverityName.Informational">
		/// Event is informational in nature.
		/// </summary>
		Informational = 1,
		/// <summary cref="ProxySDKv10.AuditSeverityName.Warning">
		/// Event was unexpected or out of context, but resulted in a successfull operation.
		/// </summary>
		Warning = 2,
		/// <summary cref="ProxySDKv10.AuditSeverityName.Error">
		/// Event resulted in failed operation, unexpected results, or initiated an error code path.
		/// </summary>
		Error = 3,
	}

	/// <summary cref="ProxySDKv10.CertErrorAction">
	/// Settings.App security certificate failure action
	/// </summary>
	public enum CertErrorAction
	{
		/// <summary cref="ProxySDKv10.CertErrorAction.certReject">
		/// Reject the certificate and fail the connection and throw an error
		/// </summary>
		certReject = 0,
		/// <summary cref="ProxySDKv10.CertErrorAction.certAcceptCertWithError">
		/// Accept the reported error code and the certificate and connect.
		/// <para>Ignore the error code and accept the certificate and connect anyway.</para>
		/// </summary>
		certAcceptCertWithError,
		/// <summary cref="ProxySDKv10.CertErrorAction.certAcceptAny">
		/// Ignore any errors and accept the certificate with no errors.
		/// </summary>
		certAcceptAny,
		/// <summary cref="ProxySDKv10.CertErrorAction.certEvaluateAndAcceptAny">
		/// Ignore all pending errors for the connection, and capture the real error code and accept the certificate.
		/// </summary>
		certEvaluateAndAcceptAny,
	}

	/// <summary cref="ProxySDKv10.GatewayCollection">
	/// Policy Proxy sample request collections
	/// </summary>
	public enum GatewayCollection
	{
		collectFirst = collectHosts,
		collectHosts = 0,
		collectAccounts,
		collectSessions,
		collectActiveRecordings,
		collectActiveMasters,
		collectActiveClients,
		collectLicenses,
		collectPollSchedules,
		collectGroups = 9,
		collectHostConnections = 12,
		collectApplications,
		collectProtocols,
		collectPlaybacks,
		collectSettings,
		collectGroupMemberships,
		collectUnmanagedHosts,
		collectSessionSecurity = 21,
		collectGateway,
		collectOperations,
		collectActiveHostCtrlConnections,
		collectActiveConcurrentUsers,
		collectHostGroupingRules,
		collectGatewayReports,
		v10_collectLast = collectGatewayReports,
		collectAuditEvents,
		collectLast = collectAuditEvents,
		collectNothing = -1,
	}

	/// <summary cref="ProxySDKv10.GatewayConfigControlMode">
	/// Endpoint multi-host configuration control mode.
	/// </summary>
	public enum GatewayConfigControlMode
	{
		/// <summary cref="ProxySDKv10.GatewayConfigControlMode.controlmodeAuto">
		/// When in configure mode, determine automatically whether or not control should be taken.
		/// </summary>
		controlmodeAuto = -1,
		/// <summary cref="ProxySDKv10.GatewayConfigControlMode.controlmodeNever">
		/// Never take control; control attempts are rejected.
		/// </summary>
		controlmodeNever = 0,
		/// <summary cref="ProxySDKv10.GatewayConfigControlMode.controlmodeAlways">
		/// Always take control of the host; control attempts from other Gateways are rejected.
		/// </summary>
		controlmodeAlways = 1,
	}
}
