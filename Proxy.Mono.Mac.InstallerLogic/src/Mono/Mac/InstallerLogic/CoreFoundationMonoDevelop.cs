// Stand-in for the Launch Services calls (macOS only) the installer makes: the registered bundles
// and their URL schemes are kept in ~/.local/share/launchservices/registrations, one
// "scheme<TAB>bundle path" a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Foundation;

namespace Proxy.Mono.Mac.InstallerLogic
{
    public static class CoreFoundationMonoDevelop
    {
        public enum LSRolesMask : uint
        {
            All = 0xFFFFFFFF,
        }

        // Launch Services' kLSApplicationNotFoundErr.
        const int ApplicationNotFound = -10814;

        static string RegistrationsFile
        {
            get { return Path.Combine(Environment.GetEnvironmentVariable("HOME"), ".local/share/launchservices/registrations"); }
        }

        static IEnumerable<string[]> Registrations()
        {
            return File.Exists(RegistrationsFile) ? File.ReadAllLines(RegistrationsFile).Select(line => line.Split('\t')) : new string[0][];
        }

        /// <summary>
        /// Records the URL schemes the bundle's Info.plist names (CFBundleURLTypes), in place of any
        /// it had before. 0, or Launch Services' error code.
        /// </summary>
        public static uint RegisterApplication(string appPath)
        {
            NSBundle bundle = NSBundle.FromPath(appPath);
            if (bundle == null)
                return unchecked((uint)ApplicationNotFound);
            var lines = Registrations().Where(entry => entry[1] != appPath).Select(entry => string.Join("\t", entry)).ToList();
            var urlTypes = bundle.InfoDictionary["CFBundleURLTypes"] as NSArray;
            for (ulong i = 0; urlTypes != null && i < urlTypes.Count; i++)
            {
                var schemes = urlTypes.GetItem<NSDictionary>(i)["CFBundleURLSchemes"] as NSArray;
                for (ulong j = 0; schemes != null && j < schemes.Count; j++)
                    lines.Add(schemes.GetItem<NSString>(j) + "\t" + appPath);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(RegistrationsFile));
            File.WriteAllLines(RegistrationsFile, lines);
            return 0;
        }

        /// <summary>
        /// The paths of the registered bundles, still on disk, that handle the scheme.
        /// </summary>
        public static string[] GetApplicationUrlsForUrlScheme(string scheme, LSRolesMask roles)
        {
            return Registrations().Where(entry => entry[0] == scheme && Directory.Exists(entry[1])).Select(entry => entry[1]).ToArray();
        }
    }
}
