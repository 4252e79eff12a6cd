/*
 * Holds one shared logger for this module, tagged "PrxSecSSL".
 */
using Proxy.Mono.Utility.SymeVio;

namespace Proxy
{
	static class Debug
	{
		public static Logger Log = new Logger("PrxSecSSL");
	}
}
