/*
 * A message server for one host connection that records the peer's details at start, routes RPC
 * and SQL requests to servers built over the Server singleton's directories, and reports the
 * connection's open and close to the StatRpt singleton. Start fills the peer fields before
 * starting the base server. CloseData does its status reporting once, guarded by an interlocked
 * flag, and fills the fields itself if Start did not. The two Mark methods set the flags that
 * decide whether the status report keeps the connection when it closes.
 */
using System;
using System.Threading;
using Proxy.Mono.Transport.MsgServer;
using Proxy.Mono.Utility.SymeVio;
using Proxy.Mono.Utility.PrxCom;

namespace Proxy.Mono.Host.PhServer
{
public class HostMessageServer : MessageServer
{
	private int                 m_eNotify;
	private int                 m_dwReportAgainTime;
	/// <summary>
	/// Set by either Mark method; until it is set, a closing ordinary connection is reported with
	/// bKeep true.
	/// </summary>
	private bool                m_bHostStatusProcessComplete;

	/// <summary>
	/// A 0/1 flag swapped with Interlocked, so the peer fields are filled and the open is reported
	/// at most once between Start and CloseData.
	/// </summary>
	private int					m_dwStartProcessed;
	/// <summary>
	/// A 0/1 flag that makes the close-time status reporting in CloseData run once, even if
	/// CloseData is called again or from another thread.
	/// </summary>
	private int					m_dwCloseDataProcessed;

	private DateTime			m_ftStart;

	private string m_bstrName;
	private string m_sAuthPackageName;
	private string m_sClientDisplayName;
	private string m_sProtocol;
	private string m_sAddress;
	private string m_sWorkstationID;
	private bool m_bIsEncrypted;
	private string m_bstrEncryptionDescription;	// not set
	private string m_bstrAppName;
	private bool m_bIsGatewayControlConnection;
	private bool m_bIsInbound;
	private string m_bstrReference;

	private InstanceLogger instanceLogger;
	private InstanceLogger Log
	{
		get
		{
			if (instanceLogger == null)
				instanceLogger = new InstanceLogger(Debug.Log, this);
			return instanceLogger;
		}
	}

	public HostMessageServer() : base()
	{
		this.m_bIsGatewayControlConnection = false;
		this.m_bIsInbound = true;
		this.m_dwReportAgainTime = 0;
		this.m_bHostStatusProcessComplete = false;
		this.m_dwStartProcessed = 0;
		this.m_dwCloseDataProcessed = 0;
		// Each instance gets a fresh Guid, which the logs and HostMessageServerManager's lookup by
		// ID use.
		this.ID = Guid.NewGuid();

		// Requests carrying these RPC IDs are passed to server objects built over the Server
		// singleton's RPC and database directories.
		RegisterRequestTarget(RPCID.HOSTINTERFACE_RPC, new RpcServer(Server.Instance.RpcDirectory));
		RegisterRequestTarget(RPCID.HOSTINTERFACE_SQL, new DbServer(Server.Instance.DbDirectory));
	}

	public Guid ID { get; set; }

	public bool IsGatewayControlConnection
	{
		get
		{
			return m_bIsGatewayControlConnection;
		}
	}

	private void PopulateMembersFromNetSessionMgr()
	{
		// The start time is stamped even with no current connection, and in that case the peer
		// fields keep their defaults.
		m_ftStart = DateTime.UtcNow;
		if (this.CurrentConnection != null)
		{
			this.m_bstrName = this.CurrentConnection.Peer.UserName;
			this.m_sAuthPackageName = this.CurrentConnection.Peer.AuthPackageName;
			this.m_sProtocol = this.CurrentConnection.Protocol;
			this.m_sAddress = this.CurrentConnection.Peer.Address;
			this.m_sWorkstationID = StatRpt.EnsureWorkstationIDPrefix(this.CurrentConnection.Peer.WorkstationID);
			this.m_bIsEncrypted = this.CurrentConnection.Peer.IsEncrypted;
			this.m_bstrReference = this.CurrentConnection.Reference;
			this.m_sClientDisplayName = this.CurrentConnection.Peer.DisplayName;
		}
		// CloseData swaps this flag to learn whether the fields were already filled.
		Interlocked.Exchange(ref m_dwStartProcessed, 1);
	}

	public override int Start()
	{
		// The fields are filled before base.Start, so they are in place before the server starts
		// running.
		PopulateMembersFromNetSessionMgr();
		return base.Start();
	}

	protected override void CloseData(Int32 ErrorCode)
	{
		Log.WriteDebug(Debug.LOG_TRACE_MSGSVR_SUB, "CloseData ID({0}), ErrorCode(0x{1:X})", ID, ErrorCode);

		// Exchange returns the old value, so only the first call sees 0 and does the reporting.
		if (Interlocked.Exchange(ref m_dwCloseDataProcessed, 1) == 0)
		{
			// If Start never filled the fields, they are filled here and an open is reported with
			// this close's error code before the close is reported.
			if (Interlocked.Exchange(ref m_dwStartProcessed, 1) == 0)
			{
				PopulateMembersFromNetSessionMgr();
				StatRpt.Instance.StatusReportProcessOpenAdminConnection(this, false, ErrorCode, false);
			}

			bool bGatewayv704 = true;
			bool bKeep = false;

			if (bGatewayv704)
			{
				// A gateway control connection gives true. An ordinary connection gives true until
				// MarkHostStatusProcessComplete sets the complete flag, and false after that.
				bKeep = m_bIsGatewayControlConnection || (!this.m_bHostStatusProcessComplete);
			}
			else
			{
				bKeep = m_bIsGatewayControlConnection || (m_lPutMessageDbRowCounter == 0);
			}

			// The detailed log line is written only when StatRpt returns true for the closed
			// report.
			if (StatRpt.Instance.StatusReportProcessClosedAdminConnection(this, bKeep, 0))
			{
				Log.WriteInfo(Debug.LOG_TRACE_STAT_REPORT, "CloseData ID({0}) on status connection: bGatewayv704={1}, m_bIsGatewayControlConnection = {2}, m_bHostStatusProcessComplete = {3}, m_lPutMessageCounter = {4}, m_lPutMessageDbRowCounter = {5}", ID, bGatewayv704, m_bIsGatewayControlConnection, m_bHostStatusProcessComplete, m_lPutMessageCounter, m_lPutMessageDbRowCounter);
			}
		}

		// The base close runs on every call, including repeat calls that skipped the reporting
		// above.
		base.CloseData(ErrorCode);
	}

	public void SetAppName(string lpszAppName)
	{
		Log.WriteInfo(Debug.LOG_TRACE_MSGSVR, "SetAppName ID({0}), AppName({1})", this.ID, lpszAppName);
		this.m_bstrAppName = lpszAppName;
	}

	public void MarkAsGWSControlConnection()
	{
		Log.WriteInfo(Debug.LOG_TRACE_STAT_REPORT, "MarkAsGWSControlConnection ID({0}) for Gateway {1} at {2})", this.ID, this.m_sClientDisplayName, this.m_sAddress);
		m_bIsGatewayControlConnection = true;
		// Both flags are set, so when this connection closes it is reported with bKeep true.
		m_bHostStatusProcessComplete = true;
		this.m_eNotify = 0;
		StatRpt.Instance.StatusReportProcessOpenAdminConnection(this, m_bIsGatewayControlConnection, 0, false);
	}

	public void MarkHostStatusProcessComplete(bool bMarkAsGWSControlConnection, int hrCtrlConnReason, int dwReportAgainTime)
	{
		Log.WriteInfo(Debug.LOG_TRACE_STAT_REPORT, "MarkHostStatusProcessComplete ID({0}) (bKeep={1}, hrCtrlConnReason=0x{2:X}, dwReportAgain={3}) (for GWS {4} at {5})", this.ID, bMarkAsGWSControlConnection, hrCtrlConnReason, dwReportAgainTime, this.m_sClientDisplayName, this.m_sAddress);

		if (bMarkAsGWSControlConnection)
		{
			m_bIsGatewayControlConnection = true;
			this.m_eNotify = 0;
		}

		// Passing false leaves an earlier control-connection mark as it was; this method never
		// clears it.
		this.m_dwReportAgainTime = dwReportAgainTime;
		m_bHostStatusProcessComplete = true;
		// The open is reported again, now with the caller's reason code and the current control
		// flag.
		StatRpt.Instance.StatusReportProcessOpenAdminConnection(this, m_bIsGatewayControlConnection, hrCtrlConnReason, false);
	}

	public void ReEvaluateSecurityModel()
	{
		StatRpt.Instance.StatusReportReEvaluateSecurityModel(this);
	}
}
}
