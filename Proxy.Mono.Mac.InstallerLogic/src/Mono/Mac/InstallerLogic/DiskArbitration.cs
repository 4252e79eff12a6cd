// Stand-in for the Disk Arbitration calls (macOS only) the installer makes: a volume is a mount that
// /proc/mounts lists, and a loop device (/dev/loopN) is a disk image.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Foundation;

namespace Proxy.Mono.Mac.InstallerLogic
{
    public class DASession
    {
    }

    public class DADisk
    {
        string device;

        /// <summary>
        /// Null when no file system is mounted at the path.
        /// </summary>
        public static DADisk FromVolumePath(DASession session, string path)
        {
            string mountPoint = Path.GetFullPath(path).TrimEnd('/');
            string[] mount = File.ReadLines("/proc/mounts").Select(line => line.Split(' '))
                .LastOrDefault(fields => Unescape(fields[1]).TrimEnd('/') == mountPoint);
            return mount == null ? null : new DADisk { device = Unescape(mount[0]) };
        }

        // /proc/mounts writes a space, tab, newline or backslash as \ and three octal digits.
        static string Unescape(string field)
        {
            return Regex.Replace(field, @"\\([0-7]{3})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 8)).ToString());
        }

        public NSDictionary CopyDescription()
        {
            return device.StartsWith("/dev/loop")
                ? NSDictionary.FromObjectAndKey(new NSString("Disk Image"), new NSString("DADeviceModel"))
                : new NSDictionary();
        }
    }
}
