using System;
using System.Collections.Generic;

namespace Proxy.Mono.Transport.MsgServer
{
    /// <summary>
    /// The RPC servers of a process by interface number; the interface of an invoke is the slot
    /// its message was sent to (MSG_SLOT_RPC for RpcClient). Shared by every connection's
    /// RpcServer, so it is locked.
    /// </summary>
    public class RpcDirectory
    {
        private Dictionary<UInt32, IMsgSrvRequestTarget> servers_ = new Dictionary<UInt32, IMsgSrvRequestTarget>();

        /// <summary>
        /// A second server for the same interface replaces the first.
        /// </summary>
        public void RegisterServer(UInt32 nInterface, IMsgSrvRequestTarget server)
        {
            lock (servers_)
            {
                servers_[nInterface] = server;
            }
        }

        internal IMsgSrvRequestTarget FindServer(UInt32 nInterface)
        {
            IMsgSrvRequestTarget server;
            lock (servers_)
            {
                servers_.TryGetValue(nInterface, out server);
            }
            return server;
        }
    }
}
