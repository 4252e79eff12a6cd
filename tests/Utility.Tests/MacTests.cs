/*
 * Tests run the installer and the debug-log settings reader against a throwaway home folder. Each
 * MacTests instance points HOME at a fresh temp directory and restores it afterwards. The class
 * fixture provides the system version file the installer reads. Install builds an installer bundle
 * holding a configuration plist and a payload app, runs InstallationDriver while listening to its
 * events, and returns the error it reported, or null. The tests then check file modes, progress
 * messages, upgrade and rollback, and the exceptions raised for a downgrade, a missing
 * configuration key, a too-old system and an app registered elsewhere.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Claunia.PropertyList;
using Mono.Unix.Native;
using Proxy.Mono.Mac.DebugLogSettings;
using Proxy.Mono.Mac.InstallerLogic;
using Proxy.Mono.Utility.SymeVio;
using Xunit;

namespace Utility.Tests
{
    /// <summary>
    /// Places macOS's version file where the installer reads it while the tests run. Test runs in
    /// parallel each hold a read lock; the last one out removes the file, and only the one written here.
    /// </summary>
    public sealed class SystemVersionFile : IDisposable
    {
        const string FilePath = "/System/Library/CoreServices/SystemVersion.plist";
        /// <summary>
        /// ProductVersion 10.15.7 lies above the 10.12 minimum most tests use and below the 11.0
        /// minimum of the unsupported-system test, which relies on that gap.
        /// </summary>
        const string Content = "<?xml version=\"1.0\"?><plist version=\"1.0\"><dict><key>ProductVersion</key><string>10.15.7</string></dict></plist>";
        /// <summary>
        /// One lock file in the temp folder is shared by every run on the machine; O_CREAT lets the
        /// first run create it. The descriptor stays open for the fixture's lifetime and is closed
        /// in Dispose.
        /// </summary>
        readonly int fd = Syscall.open(Path.Combine(Path.GetTempPath(), "SystemVersion.plist.lock"), OpenFlags.O_CREAT | OpenFlags.O_RDWR, FilePermissions.DEFFILEMODE);

        public SystemVersionFile()
        {
            // F_SETLKW blocks while another run holds a write lock, that is, while it is deleting
            // the file. This run then holds a shared read lock until Dispose.
            Lock(LockType.F_RDLCK, FcntlCommand.F_SETLKW);
            if (!File.Exists(FilePath))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                // Writing to a unique temporary name and then renaming means a concurrent reader
                // never sees a half-written file.
                string temp = FilePath + Guid.NewGuid().ToString("N");
                File.WriteAllText(temp, Content);
                Syscall.rename(temp, FilePath);
            }
        }

        bool Lock(LockType type, FcntlCommand command)
        {
            // l_start and l_len are left at 0, which covers the whole file; the method returns
            // true when fcntl succeeds.
            var range = new Flock { l_type = type, l_whence = SeekFlags.SEEK_SET };
            return Syscall.fcntl(fd, command, ref range) == 0;
        }

        public void Dispose()
        {
            // F_SETLK does not wait: the write lock is granted only when no other run holds a read
            // lock, so only the last run out deletes. The content check leaves a version file that
            // was not written here in place.
            if (Lock(LockType.F_WRLCK, FcntlCommand.F_SETLK) && File.Exists(FilePath) && File.ReadAllText(FilePath) == Content)
            {
                File.Delete(FilePath);
                // Each folder is removed only when empty, innermost first, so folders that hold
                // other entries stay.
                foreach (string dir in new[] { "/System/Library/CoreServices", "/System/Library", "/System" })
                    if (!Directory.EnumerateFileSystemEntries(dir).Any())
                        Directory.Delete(dir);
            }
            // Closing the descriptor also releases whatever lock this process holds on the lock
            // file.
            Syscall.close(fd);
        }
    }

    [Collection("LogManager")]
    public class MacTests : IClassFixture<SystemVersionFile>, IDisposable
    {
        /// <summary>
        /// Read in the field initialiser, before the constructor replaces HOME.
        /// </summary>
        readonly string oldHome = Environment.GetEnvironmentVariable("HOME");
        readonly string home = Path.Combine(Path.GetTempPath(), "MacTests" + Guid.NewGuid().ToString("N"));
        readonly string installer;
        readonly List<string> tasks = new List<string>();
        readonly List<string> progress = new List<string>();

        public MacTests()
        {
            // HOME is process-wide, so everything the tested code finds through it lands in this
            // temp folder; Dispose deletes the folder and its contents.
            Environment.SetEnvironmentVariable("HOME", home);
            installer = Path.Combine(home, "dl", "Installer.app");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("HOME", oldHome);
            Directory.Delete(home, true);
        }

        static void Save(NSDictionary plist, string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            PropertyListParser.SaveAsXml(plist, new FileInfo(path));
        }

        [Fact]
        public void DebugLogSettingsSetsLevelAndFlagsFromThePreferencesPlist()
        {
            // Flags is stored as the integer 255 and Level as a string.
            var logging = new NSDictionary { { "Level", "Debug" }, { "Flags", 255 } };
            Save(new NSDictionary { { "Logging", logging } }, Path.Combine(home, "Library/Preferences/x.plist"));
            // These start values differ from the file's, so the asserts below can only pass if the
            // load changed them.
            LogManager.LogLevel = LogLevel.Info;
            LogManager.DebugFlags = 0;

            // The name is looked up under Library/Preferences in HOME, where the plist was just
            // saved.
            new DebugLogSettings("x.plist").LoadLogSettings();
            Assert.Equal(LogLevel.Debug, LogManager.LogLevel);
            Assert.Equal(0xffUL, LogManager.DebugFlags);

            // A missing file leaves both settings exactly as the previous load set them.
            new DebugLogSettings("missing.plist").LoadLogSettings();
            Assert.Equal(LogLevel.Debug, LogManager.LogLevel);
            Assert.Equal(0xffUL, LogManager.DebugFlags);

            // A Flags value that is no number keeps the flags, the level read before it stands.
            logging["Level"] = new NSString("Warning");
            logging["Flags"] = new NSString("all");
            // Saving to the same path overwrites the earlier plist.
            Save(new NSDictionary { { "Logging", logging } }, Path.Combine(home, "Library/Preferences/x.plist"));
            new DebugLogSettings("x.plist").LoadLogSettings();
            Assert.Equal(LogLevel.Warning, LogManager.LogLevel);
            Assert.Equal(0xffUL, LogManager.DebugFlags);
        }

        /// <summary>
        /// Makes the installer folder (its configuration, and a payload app Foo of that version)
        /// and runs it to its end; null when it completed.
        /// </summary>
        Exception Install(string version, string minimumOS = "10.12", bool withProductName = true)
        {
            // Only the installer bundle is rebuilt. Apps already installed under ~/Applications
            // stay, which lets consecutive calls exercise upgrades.
            if (Directory.Exists(installer))
                Directory.Delete(installer, true);
            // InstallDirectory ~/Applications resolves inside the temp HOME, which is where
            // Installed looks.
            var config = new NSDictionary { { "MinimumOSVersion", minimumOS }, { "InstallDirectory", "~/Applications" }, { "AutoStart", 1 } };
            // Passing withProductName false drops this one required key for the missing-parameter
            // test.
            if (withProductName)
                config.Add("ProductName", "Foo");
            Save(config, Path.Combine(installer, "Contents/Resources", InstallationDriver.ConfigFileName));
            string app = Path.Combine(installer, "Contents/Resources", InstallationDriver.PayloadDirectoryName, "Foo.app");
            var urlTypes = new NSArray(new NSDictionary { { "CFBundleURLSchemes", new NSArray(new NSString("foo")) } });
            Save(new NSDictionary { { "CFBundleIdentifier", "com.example.foo" }, { "CFBundleVersion", version }, { "CFBundleURLTypes", urlTypes } },
                Path.Combine(app, "Contents/Info.plist"));
            Directory.CreateDirectory(Path.Combine(app, "Contents/MacOS"));
            File.WriteAllText(Path.Combine(app, "Contents/MacOS/Foo"), "#!/bin/sh\n");
            // "755" is parsed as octal, so the payload starts as rwxr-xr-x; the installed copy is
            // still expected to end up at 700.
            Syscall.chmod(Path.Combine(app, "Contents/MacOS/Foo"), (FilePermissions)Convert.ToUInt32("755", 8));

            // Init runs first, then the handlers are attached, then Start, so no event raised by
            // Start is missed.
            var driver = new InstallationDriver(Path.Combine(home, "dl"), false, installer, new string[0]);
            driver.Init();
            Exception error = null;
            var done = new ManualResetEventSlim();
            driver.ProgressNewTask += (sender, task) => tasks.Add(task);
            driver.ProgressStatusUpdate += (sender, status) => progress.Add(status.Message + " " + status.PercentDone);
            // Error stores the exception and releases the wait; Complete only releases it, leaving
            // error null.
            driver.Error += (sender, e) => { error = e; done.Set(); };
            driver.Complete += (sender, e) => done.Set();
            driver.Start();
            // If neither event fires within 30 seconds the assert fails instead of hanging the
            // run.
            Assert.True(done.Wait(30000));
            return error;
        }

        string Installed(string path)
        {
            return Path.Combine(home, "Applications/Foo.app", path);
        }

        static string Mode(string path)
        {
            Stat stat;
            Syscall.stat(path, out stat);
            // Keeps the low 12 mode bits and prints them in octal; for example, a directory with
            // mode 040700 gives "700".
            return Convert.ToString((uint)stat.st_mode & 0xfff, 8);
        }

        [Fact]
        public void InstallerCopiesTheAppIntoTheHomeForItsOwnerOnly()
        {
            Assert.Null(Install("1.2.0"));

            Assert.Equal("700", Mode(Path.Combine(home, "Applications")));
            Assert.Equal("700", Mode(Installed("")));
            Assert.Equal("600", Mode(Installed("Contents/Info.plist")));
            Assert.Equal("700", Mode(Installed("Contents/MacOS/Foo")));
            // The tasks must appear in exactly this order, all from this single install.
            Assert.Equal(new[] { "Checking for upgrade", "Checking requirements", "Gathering file", "Copying files", "Registering application" }, tasks);
            Assert.Contains("Checking disk space 50", progress);
            Assert.Equal("Registered 100", progress.Last());
        }

        [Fact]
        public void InstallerUpgradesAndRefusesADowngradeOrAnAppRegisteredElsewhere()
        {
            Assert.Null(Install("1.2.0"));
            Assert.Null(Install("1.3.0"));
            Assert.Equal("1.3.0", Foundation.NSDictionary.FromFile(Installed("Contents/Info.plist"))["CFBundleVersion"].ToString());
            // A successful upgrade leaves no backup copy beside the app.
            Assert.False(Directory.Exists(Installed("../Foo.app.backup")));

            // A downgrade comes back through the Error event and leaves 1.3.0 installed.
            Assert.IsType<InstallerDowngradeException>(Install("1.0.0"));
            Assert.Equal("1.3.0", Foundation.NSDictionary.FromFile(Installed("Contents/Info.plist"))["CFBundleVersion"].ToString());

            // An upgrade whose registration fails rolls back to the app it replaced.
            string registrations = Path.Combine(home, ".local/share/launchservices/registrations");
            // The registrations file is replaced by a directory so registration fails during the
            // 1.4.0 install; the original file is restored afterwards.
            File.Move(registrations, registrations + ".saved");
            Directory.CreateDirectory(registrations);
            Assert.IsType<InstallerCompletedWithRollbackException>(Install("1.4.0"));
            Assert.True(File.Exists(Installed("Contents/Info.plist")));
            Assert.Equal("1.3.0", Foundation.NSDictionary.FromFile(Installed("Contents/Info.plist"))["CFBundleVersion"].ToString());
            Directory.Delete(registrations);
            File.Move(registrations + ".saved", registrations);

            // The same URL scheme registered by a copy in another folder.
            Directory.Move(Path.Combine(home, "Applications"), Path.Combine(home, "Elsewhere"));
            CoreFoundationMonoDevelop.RegisterApplication(Path.Combine(home, "Elsewhere/Foo.app"));
            Assert.IsType<InstallerRegisteredAppInDifferentLocationException>(Install("1.3.0"));
        }

        [Fact]
        public void InstallerRefusesAMissingConfigurationKeyOrAnOlderSystem()
        {
            // A missing key is thrown out of Install itself rather than reported through the Error
            // event.
            var missing = Assert.Throws<InstallerConfigMissingParameterException>(() => Install("1.2.0", withProductName: false));
            Assert.Equal("ProductName", missing.Parameter);

            // 11.0 is above the 10.15.7 the fixture writes; because each test has its own HOME,
            // nothing was installed before this check.
            Assert.IsType<InstallerUnsupportedOperatingSystemException>(Install("1.2.0", minimumOS: "11.0"));
            Assert.False(Directory.Exists(Installed("")));
        }
    }
}
