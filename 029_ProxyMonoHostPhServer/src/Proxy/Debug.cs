using Proxy.Mono.Utility.SymeVio;

namespace Proxy
{
	internal static class Debug
	{
		/// <summary>
		/// Shared logger for the PhServer component; Server wraps it in an InstanceLogger.
		/// </summary>
		public static Logger Log = new Logger("PhServer");
	}
}
