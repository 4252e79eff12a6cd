/*
 * Wraps the native AXIsProcessTrusted call from the ApplicationServices framework, reporting
 * whether this process is trusted for accessibility access.
 */
using System.Runtime.InteropServices;

namespace Proxy.Mono.Mac.Master
{
	public class ApplicationServices
	{
		const string ApplicationServicesLib = "/System/Library/Frameworks/ApplicationServices.framework/ApplicationServices";

		[DllImport (ApplicationServicesLib, EntryPoint = "AXIsProcessTrusted")]
		private static extern bool _AXIsProcessTrusted ();

		public static bool IsProcessTrusted ()
		{
			return _AXIsProcessTrusted ();
		}
	}
}
