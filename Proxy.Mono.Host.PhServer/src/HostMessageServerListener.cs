/*
 * Supplies HostMessageServer as the MessageServer type that the base listener creates.
 */
using Proxy.Mono.Transport.MsgServer;

namespace Proxy.Mono.Host.PhServer
{
	public class HostMessageServerListener : MessageServerListener
	{
		protected override MessageServer CreateMessageServer()
		{
			return new HostMessageServer();
		}
	}
}
