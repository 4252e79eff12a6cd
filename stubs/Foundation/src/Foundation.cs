// Stand-in for Xamarin.Mac's Foundation bindings (macOS's Foundation framework), which are not served
// and can't run here: only the members the parts call, doing the work with .NET's process, DNS and
// environment APIs.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Foundation
{
    public enum NSStringEncoding : ulong
    {
        UTF8 = 4,
    }

    public class NSObject : IDisposable
    {
        /// <summary>
        /// There is no main-thread run loop here: the action runs at once, on the caller's thread.
        /// </summary>
        public void InvokeOnMainThread(Action action)
        {
            action();
        }

        public virtual void Dispose()
        {
        }
    }

    public class NSData : NSObject
    {
        readonly byte[] bytes;

        internal NSData(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public string ToString(NSStringEncoding encoding)
        {
            return Encoding.UTF8.GetString(bytes);
        }
    }

    public class NSFileHandle : NSObject
    {
        internal Stream Stream;

        public NSData ReadDataToEndOfFile()
        {
            var buffer = new MemoryStream();
            Stream.CopyTo(buffer);
            return new NSData(buffer.ToArray());
        }
    }

    /// <summary>
    /// Holds what a task wrote to the pipe; the read end is handed out once the task has run.
    /// </summary>
    public class NSPipe : NSObject
    {
        internal MemoryStream Buffer = new MemoryStream();

        public NSFileHandle ReadHandle
        {
            get { return new NSFileHandle { Stream = new MemoryStream(Buffer.ToArray()) }; }
        }
    }

    public class NSTask : NSObject
    {
        Process process;

        public string LaunchPath { get; set; }
        public string[] Arguments { get; set; }
        public NSPipe StandardOutput { get; set; }

        public void Launch()
        {
            var info = new ProcessStartInfo(LaunchPath)
            {
                UseShellExecute = false,
                RedirectStandardOutput = StandardOutput != null,
            };
            foreach (string argument in Arguments ?? new string[0])
                info.Arguments += (info.Arguments.Length > 0 ? " " : "") + "\"" + argument.Replace("\"", "\\\"") + "\"";
            process = Process.Start(info);
        }

        public void WaitUntilExit()
        {
            if (StandardOutput != null)
                process.StandardOutput.BaseStream.CopyTo(StandardOutput.Buffer);
            process.WaitForExit();
        }

        public override void Dispose()
        {
            if (process != null)
                process.Dispose();
        }
    }

    public class NSHost : NSObject
    {
        public static NSHost Current
        {
            get { return new NSHost(); }
        }

        public string LocalizedName
        {
            get { return System.Net.Dns.GetHostName(); }
        }
    }

    public class NSProcessInfo : NSObject
    {
        public static NSProcessInfo ProcessInfo
        {
            get { return new NSProcessInfo(); }
        }

        /// <summary>
        /// In Foundation's form: "Version 10.10.1 (Build ...)".
        /// </summary>
        public string OperatingSystemVersionString
        {
            get
            {
                Version v = Environment.OSVersion.Version;
                return string.Format("Version {0}.{1}.{2} (Build {3})", v.Major, v.Minor, Math.Max(v.Build, 0), Environment.OSVersion.Platform);
            }
        }
    }
}
