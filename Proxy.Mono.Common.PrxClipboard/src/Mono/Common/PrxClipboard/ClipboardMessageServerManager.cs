/*
 * Keeps one shared, lock-guarded list of clipboard message servers and turns the host's
 * contents-changed events on when the list goes from empty to one entry and off when it becomes
 * empty again. When the host clipboard changes, DrawHostClipboard copies the list under the lock
 * and then walks the copy outside it. Server-side entries get a fire-and-forget RPC, and
 * client-side entries with auto-sharing on await PutClipboard. Lookups by ID or by connection
 * reference also hold the same lock.
 */
using System;
using System.Collections.Generic;
using Proxy.Mono.Utility.SymeVio;
using Proxy.Mono.Utility.PrxCom;

namespace Proxy.Mono.Common.PrxClipboard
{ 
  public class ClipboardMessageServerManager
  {
    // Fields
    private static ClipboardMessageServerManager instance = null;
    private PrxCriticalSection CritSec_;
    private List<ClipboardMessageServer> ServerList_;
    
    
    // Constructor
    private ClipboardMessageServerManager()
    {
      this.CritSec_ = new PrxCriticalSection();
      this.ServerList_ = new List<ClipboardMessageServer>();
    }
    
    // Properties
    public static ClipboardMessageServerManager Instance
    {
      get
      {
        // Built on first read and then reused for every later caller.
        if (instance == null)
        {
          instance = new ClipboardMessageServerManager();
          
        }
        return instance;
      }
    }

    public void RegisterMessageServer(ClipboardMessageServer server)
    {
      using(SimpleLock lck = new SimpleLock (ref CritSec_, true))
      {
        this.ServerList_.Add(server);
        // Only the step from zero to one entry enables events. List.Add keeps duplicates, so a
        // server registered twice must be unregistered twice before the count reaches zero.
        if (this.ServerList_.Count == 1)
        {
          ClipboardServices services = ClipboardServer.Instance.ClipboardServices;
          if (services == null)
          {
            // With no services yet, the server stays in the list but events stay off, and later
            // registrations do not retry because the count is then above one.
            return;
          }
          services.EnableContentsChangedEvents(true);
        }
      }
    }

    public void UnregisterMessageServer(ClipboardMessageServer server)
    {
      using(SimpleLock lck = new SimpleLock (ref CritSec_, true))
      
      {
        ServerList_.Remove(server);
        // Removing a server that is not listed leaves the count unchanged, so an already empty
        // list disables events again.
        if (ServerList_.Count == 0)
        {
          ClipboardServices services = ClipboardServer.Instance.ClipboardServices;
          if (services == null)
          {
            return;
          }
          services.EnableContentsChangedEvents(false);
        }
      }
    }

    public async void DrawHostClipboard()
    {
      ClipboardMessageServer[] localArray = null;
      // The copy lets the loop await without holding the lock and keeps concurrent register or
      // unregister calls from changing the collection while it is being enumerated.
      using(SimpleLock lck = new SimpleLock (ref CritSec_, true))
      {
        localArray = new ClipboardMessageServer[ServerList_.Count];
        ServerList_.CopyTo(localArray);
      }
      foreach (var server in localArray)
      {
        if (server.IsServer)
        {
          var rpcClient = new Transport.MsgServer.RpcClient(server, 1u);
          // The reply is not awaited, so each server-side entry costs only the send before the
          // loop moves on.
          rpcClient.InvokeNoWait();
          continue;
        }
        if (!server.AutoShareClipboard)
        {
          continue;
        }
        // Each PutClipboard finishes before the next entry is handled, so client-side pushes run
        // one at a time.
        await server.PutClipboard();
      }
    }

    public void StopMatchingControlConnectionsById(Guid ID)
    {
      using(SimpleLock lck = new SimpleLock (ref CritSec_, true))
      {
        // Only the first entry with this ID is stopped, and it is stopped while the lock is held.
        ClipboardMessageServer server = ServerList_.Find(s => s.ID == ID);
        if (server != null)
        {
          server.Stop();
        }
      }
    }

    public ClipboardMessageServer FindControlConnectionByReference(String ID)
    {
      using(SimpleLock lck = new SimpleLock (ref CritSec_, true))
      {
        // Every entry checked has its CurrentConnection read. The first match is returned, or null
        // if none matches.
        ClipboardMessageServer server = ServerList_.Find(s => s.CurrentConnection.Reference == ID);
        return server;
      }
    }
  }
 }
