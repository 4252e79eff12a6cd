namespace Proxy.SDK
{
	/// <summary cref="Proxy.SDK.GateWayConnectedState">
	/// Enumeration of connection state.
	/// </summary>
	public enum GateWayConnectedState
	{
		Connecting = 0,
		Connected,
		NotConnected,
		ConnectError,
	}

	/// <summary cref="Proxy.SDK.HostConnectedState">
	/// Enumeration of Host connection state.
	/// </summary>
	public enum HostConnectedState
	{
		Connecting = 0,
		Connected,
		NotConnected,
		ConnectError,
		Disconnecting,
	}

	/// <summary cref="Proxy.SDK.WCReportProperty">
	/// Properties of enumerated objects in a workstation query.
	/// </summary>
	public enum WCReportProperty
	{
		wcreportpropStatus = 1,
		wcreportpropAvailableReports = 2,
		wcreportpropAll = wcreportpropStatus,
		wcreportAdded = 1 << 30,
		wcreportDeleted = 1 << 31,
	}

	/// <summary cref="Proxy.SDK.WCReportType">
	/// Type of workstation query for this request.
	/// </summary>
	public enum WCReportType
	{
		wcreportSysInfo = 1,
	}

}
