// Stand-in for Xamarin.Mac's AppKit bindings (not served, macOS only): only the members 021 calls.
// A running application is a process whose executable lies in an app bundle's Contents/MacOS folder.
using System.IO;
using System.Linq;
using Foundation;
using Mono.Unix;

namespace AppKit
{
    public class NSApplication : NSObject
    {
        static readonly NSApplication shared = new NSApplication();

        public static NSApplication SharedApplication
        {
            get { return shared; }
        }
    }

    public class NSRunningApplication : NSObject
    {
        /// <summary>
        /// The processes (of those /proc shows) running an executable of a bundle with this identifier.
        /// </summary>
        public static NSRunningApplication[] GetRunningApplications(string bundleIdentifier)
        {
            return Directory.GetDirectories("/proc")
                .Where(dir => Path.GetFileName(dir).All(char.IsDigit))
                .Select(dir => UnixPath.TryReadLink(Path.Combine(dir, "exe")))
                .Where(exe => exe != null && Path.GetFileName(Path.GetDirectoryName(exe)) == "MacOS"
                    && Path.GetDirectoryName(Path.GetDirectoryName(exe)).EndsWith(".app/Contents"))
                .Select(exe => NSBundle.FromPath(Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(exe)))))
                .Where(bundle => bundle != null && bundle.BundleIdentifier == bundleIdentifier)
                .Select(bundle => new NSRunningApplication())
                .ToArray();
        }
    }
}
