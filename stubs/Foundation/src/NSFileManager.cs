// Stand-in for Xamarin.Mac's NSFileManager (not served, macOS only): only the members 021 calls.
// Modes and free space come from Mono.Posix (stat, chmod, statvfs); the mounted volumes are the
// file systems .NET's DriveInfo lists.
using System;
using System.IO;
using System.Linq;
using Mono.Unix.Native;

namespace Foundation
{
    public enum NSVolumeEnumerationOptions : ulong
    {
        None = 0,
    }

    public class NSUrl : NSObject
    {
        public string Path { get; internal set; }
    }

    public class NSFileAttributes
    {
        public short? PosixPermissions { get; set; }
    }

    public class NSFileSystemAttributes
    {
        public ulong FreeSize { get; internal set; }
    }

    public class NSFileManager : NSObject
    {
        public static NSFileManager DefaultManager
        {
            get { return new NSFileManager(); }
        }

        /// <summary>
        /// Null when the path can't be read.
        /// </summary>
        public NSFileSystemAttributes GetFileSystemAttributes(string path)
        {
            Statvfs stat;
            if (Syscall.statvfs(path, out stat) != 0)
                return null;
            return new NSFileSystemAttributes { FreeSize = stat.f_bavail * stat.f_frsize };
        }

        public NSUrl[] GetMountedVolumes(NSArray properties, NSVolumeEnumerationOptions options)
        {
            return DriveInfo.GetDrives().Select(drive => new NSUrl { Path = drive.Name }).ToArray();
        }

        /// <summary>
        /// Null when the path doesn't exist.
        /// </summary>
        public NSFileAttributes GetAttributes(string path)
        {
            Stat stat;
            if (Syscall.stat(path, out stat) != 0)
                return null;
            return new NSFileAttributes { PosixPermissions = (short)((uint)stat.st_mode & 0xfff) };
        }

        public bool SetAttributes(NSFileAttributes attributes, string path)
        {
            return attributes.PosixPermissions == null
                || Syscall.chmod(path, (FilePermissions)(ushort)attributes.PosixPermissions.Value) == 0;
        }
    }
}
