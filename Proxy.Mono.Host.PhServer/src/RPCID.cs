using Proxy.Mono.Transport.MsgServer;
using Proxy.Mono.Utility.PrxCom;

namespace Proxy.Mono.Host.PhServer
{
	/// <summary>
	/// The host interface: HOSTINTERFACE_RPC and HOSTINTERFACE_SQL are the message slots of a host
	/// control connection; the others are the functions the host invokes on the gateway's RPC
	/// interface.
	/// </summary>
	public static class RPCID
	{
		public const int HOSTINTERFACE_SQL = Const.MSG_SLOT_DB;
		public const int HOSTINTERFACE_RPC = Const.MSG_SLOT_RPC;

		public const int HOSTINTERFACE_SD_EXCHANGE_IDS_OUTPARAM = 5;
		public const int HOSTINTERFACE_NSM_ON_STATUS_REPORT_PROGRESS = 15;
		public const int HOSTINTERFACE_SETTINGS_CHANGED = 16;
		public const int HOSTINTERFACE_NSM_ON_GATEWAY_LOG_WRITTEN_NORESULT = 17;
	}

	/// <summary>
	/// Status report triggers, as StatusReportEventFlags bits: a minimal report waits out the
	/// usual minute, a state or urgent one reports at once.
	/// </summary>
	public static class StatusReportType
	{
		public const uint STATUS_REPORT_MINIMAL = (uint)StatusReportEventFlags.user;
		public const uint STATUS_REPORT_STATE = (uint)StatusReportEventFlags.statuschange;
		public const uint STATUS_REPORT_URGENT = (uint)StatusReportEventFlags.resend;
	}

	/// <summary>
	/// Errors the host sends to a hosted application it drops.
	/// </summary>
	public enum ErrorCodes
	{
		HostShuttingDown = HRESULT.E_HOST_TERMINATECONNECTION_SHUTTINGDOWN,
		HostSuspended = HRESULT.E_NETSESSION_SERVER_SLEEPING,
		TooManyConnections = HRESULT.E_NETSESSION_SERVER_INUSE,
	}
}
