/*
 * Lazily created single instance holding a critical section, reached through Instance.
 */
using Proxy.Mono.Utility.PrxCom;

namespace Proxy.Mono.Host.PhServer
{
	public class ConsoleManager
	{
		static ConsoleManager instance;

		PrxCriticalSection CritSec_;
		ConsoleManager() {	
			CritSec_ = new PrxCriticalSection();
		}

		public static ConsoleManager Instance {
			get {
				if ( instance == null )
					instance = new ConsoleManager();
				return instance;
			}
		}

		public void onStatusChanged() {
		}
	}
}
