using System;
using System.Collections.Generic;
using Proxy.Mono.Utility.PrxCom;
using Proxy.Mono.Transport.MsgServer;
using Proxy.Mono.Utility.SymeVio;
using Proxy.Mono.Host.PhSettings;

namespace Proxy.Mono.Host.PhServer
{
/// <summary>
/// Keeps track of all host<->port message server connections. Delegates messages to individual connections.
/// </summary>
public class HostMessageServerManager
{
	// singleton:

	/// <summary>Private manager instance.</summary>
	private static HostMessageServerManager instance = null;

	/// <summary>
	/// CritSec_ guards ServerList_, and every access to the list takes it.
	/// </summary>
	private PrxCriticalSection CritSec_;
	private List<HostMessageServer> ServerList_;

    /// <summary>Private constructor creates the message server instances.</summary>
	private HostMessageServerManager()
	{
		this.CritSec_ = new PrxCriticalSection();
		this.ServerList_ = new List<HostMessageServer>();
	}

    /// <summary>Instance accessor.</summary>
	public static HostMessageServerManager Instance
	{
		get
		{
			if (instance == null)
				instance = new HostMessageServerManager();
			return instance;
		}
	}

	/// <summary>Called by the message server to add server.</summary>
	/// <param name="server">Server to be added.</param>
	public void RegisterMessageServer(HostMessageServer server)
	{
		using (SimpleLock l = new SimpleLock(ref this.CritSec_, true))
		{
			// Duplicates are not checked. Remove takes out only the first occurrence.
			ServerList_.Add(server);
		}
	}

	/// <summary>Called by the message server to remove itself.</summary>
	/// <param name="server">Server to be removed.</param>
	public void UnregisterMessageServer(HostMessageServer server)
	{
		using (SimpleLock l = new SimpleLock(ref this.CritSec_, true))
		{
			ServerList_.Remove(server);
		}
	}

	public void onHostStatusReportProgress(int eventCode, String wszInfo)
	{
		HostMessageServer[] serverCopy = null;

		// The list is copied under the lock and the RPCs are queued outside it. Registration is
		// therefore not blocked, and a server removed meanwhile may still get this message.
		using (SimpleLock l = new SimpleLock(ref this.CritSec_, true))
		{
			// Create a local temp copy of the server list
			serverCopy = new HostMessageServer[this.ServerList_.Count];
			ServerList_.CopyTo(serverCopy);
		}

		foreach(HostMessageServer server in serverCopy)
		{
			var rpcClient = new RpcClient(server, RPCID.HOSTINTERFACE_NSM_ON_STATUS_REPORT_PROGRESS);

			rpcClient.AddParam(eventCode);
			rpcClient.AddParam(wszInfo);

			// The result is ignored, so a failing connection does not stop the others.
			rpcClient.InvokeNoWait();
		}
	}

	/// <summary>Called by service manager whenever the settings change. Pass that message to individual connections.</summary>
	public void onSettingsChanged(int ID)
	{
		HostMessageServer[] serverCopy = null;

		using (SimpleLock l = new SimpleLock(ref this.CritSec_, true))
		{
			// Create a local temp copy of the server list
			serverCopy = new HostMessageServer[this.ServerList_.Count];
			ServerList_.CopyTo(serverCopy);
		}

		foreach(HostMessageServer server in serverCopy)
		{
			var rpcClient = new RpcClient(server, RPCID.HOSTINTERFACE_SETTINGS_CHANGED);

			rpcClient.AddParam(ID);

			rpcClient.InvokeNoWait();
		}
	}

	public void onStatusChanged()
	{
		HostMessageServer[] serverCopy = null;

		using (SimpleLock l = new SimpleLock(ref this.CritSec_, true))
		{
			// Create a local temp copy of the server list
			serverCopy = new HostMessageServer[this.ServerList_.Count];
			ServerList_.CopyTo(serverCopy);
		}

		foreach(HostMessageServer server in serverCopy)
		{
			var rpcClient = new RpcClient(server, RPCID.HOSTINTERFACE_RPC);

			rpcClient.InvokeNoWait();
		}
	}

	/// <summary>Exchange IDs with the host.</summary>
	public async void ExchangeIDs()
	{
		HostMessageServer[] serverCopy = null;

		using (SimpleLock l = new SimpleLock(ref this.CritSec_, true))
		{
			// Create a local temp copy of the server list
			serverCopy = new HostMessageServer[this.ServerList_.Count];
			ServerList_.CopyTo(serverCopy);
		}

		foreach(HostMessageServer server in serverCopy)
		{
			var rpcClient = new RpcClient(server, RPCID.HOSTINTERFACE_SD_EXCHANGE_IDS_OUTPARAM);

			rpcClient.AddParam(server.ID.ToString());
			rpcClient.AddOutParam((byte)66);

			var hr = await rpcClient.InvokeAsync().ConfigureAwait(false);
			if (HRESULT.SUCCEEDED(hr))
			{
				// On success, result params index 1 is read as the host's name.
				var CurrentHostName = (string)((object[])rpcClient.ResultParams)[1];
			}
		}
	}

	/// <summary>Stop any server with matching server ID.</summary>
	public void StopMatchingControlConnectionsById(Guid ID)
	{
		using (SimpleLock l = new SimpleLock(ref this.CritSec_, true))
		{
			// Only the first server with this ID is stopped, and Stop runs while the lock is held.
			HostMessageServer server = this.ServerList_.Find(s => s.ID == ID);

			if (server != null)
				server.Stop();
		}
	}

	/// <summary>Returns the server with matching server Session ID.</summary>
	/// <returns>Connection found or null if no match.</returns>
	public HostMessageServer FindControlConnectionByReference(string ID)
	{
		using (SimpleLock l = new SimpleLock(ref this.CritSec_, true))
		{
			// Returns the first match. Every listed server must have a CurrentConnection when this
			// runs.
			return this.ServerList_.Find(s => s.CurrentConnection.Reference == ID);
		}
	}
}
}
