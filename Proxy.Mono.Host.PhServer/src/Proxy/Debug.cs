using Proxy.Mono.Utility.SymeVio;

namespace Proxy
{
	internal static class Debug
	{
		/// <summary>
		/// Shared logger for the PhServer component; Server wraps it in an InstanceLogger.
		/// </summary>
		public static Logger Log = new Logger("PhServer");

		/// <summary>
		/// Category masks of the message-server and status-reporting entries.
		/// </summary>
		public const ulong LOG_TRACE_MSGSVR = 0x8000;
		public const ulong LOG_TRACE_MSGSVR_SUB = 0x10000;
		public const ulong LOG_TRACE_STAT_REPORT = 0x40000;
	}
}
