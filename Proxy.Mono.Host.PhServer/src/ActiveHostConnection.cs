using System;
using System.Linq;

using Proxy.Mono.Transport.MsgServer;

namespace Proxy.Mono.Host.PhServer
{
/// <summary>Controlling status connection that computer needs open at all times. Typically one of these created per trusted gateway.</summary>
public class ActiveHostConnection
{
	private Guid   id_;
	private string appName_;

	private bool isControlConnection_;
	private bool isHostStatusProcessComplete_;

	private RpcClient exchangeIDs_;

	private MessageServer server_;

	/// <summary>
	/// Sends the ID exchange at construction without waiting for the reply.
	/// </summary>
	public ActiveHostConnection(MessageServer server)
	{
		this.id_ = System.Guid.NewGuid();

		var rpcClient = new RpcClient(server, RPCID.HOSTINTERFACE_SD_EXCHANGE_IDS_OUTPARAM);
		rpcClient.AddParam(this.id_.ToString());
		rpcClient.AddOutParam((byte)66);

		rpcClient.InvokeNoWait();

		// ClientID reads index 1 of this call's result params, so it has a value only after the
		// host has replied.
		this.exchangeIDs_ = rpcClient;
		this.server_ = server;
	}

	/// <summary>The computer has sent us a request to mark the connection as a gateway control connection.</summary>
	public void MarkAsGWSControlConnection()
	{

	}

	/// <summary>Mark the host connection so we can tell when all RPC response messages from the host have completed.</summary>
	public void MarkHostStatusProcessComplete(bool bMarkAsGWSControlConnection, int hrReason, int dwReportAgainTime)
	{

	}

	public void SetAppName(string s)
	{
		this.appName_ = s;
	}

	/// <summary>The computer has sent us a request to do a security evaluation</summary>
	public void ReEvaluateSecurityModel()
	{
	}

	/// <summary>ID passed from the host.</summary>
	public string ClientID  { get { return (string)(this.exchangeIDs_.ResultParams as object[])[1]; } }
}
}
