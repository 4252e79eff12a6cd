/*
 * Tests the logging path. Logger and InstanceLogger write through LogManager.SymeVio, which is
 * either a FileLogger writing its own timestamped file in the user's log folder or a RecordingSink
 * keeping formatted messages in memory. LogManager.LogLevel and DebugFlags decide what reaches the
 * sink. The file tests read a log only after the writing threads have ended and finalizers have
 * run, because each FileLogger holds its file open until then.
 */
using System;
using System.IO;
using System.Linq;
using Proxy.Mono.Utility.SymeVio;
using Xunit;

namespace Utility.Tests
{
    [Collection("LogManager")]
    public class SymeVioTests
    {
        static string LogFolder()
        {
            // The folder searched for files written by FileLogger.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Library/Logs/com.brisarix");
        }

        [Fact]
        public void FileLoggerWritesEnabledLevelsThroughLoggerAndInstanceLogger()
        {
            // A unique base name ensures the file search below matches only files from this test.
            string name = "UtilityTests" + Guid.NewGuid().ToString("N");
            var owner = new object();
            // The logger keeps its file to itself until its finalizer closes it, so it lives and
            // dies on a thread of its own.
            var writer = new System.Threading.Thread(() =>
            {
                LogManager.SymeVio = new FileLogger(name);
                // At Warning level the error and the warning are written and the info line is
                // dropped.
                LogManager.LogLevel = LogLevel.Warning;
                var logger = new Logger("Module1");
                logger.WriteError("error {0}", 1);
                new InstanceLogger(logger, owner).WriteWarning("warning {0}", 2);
                logger.WriteInfo("info {0}", 3);
                logger.WriteException(new InvalidOperationException("broken"));
                // Replacing the sink drops the last reference to the FileLogger, so the collection
                // below can finalize it.
                LogManager.SymeVio = new RecordingSink();
            });
            writer.Start();
            writer.Join();
            // Forcing a collection and waiting for finalizers closes the log file before it is
            // read.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            // Single fails when the pattern matches no file or more than one.
            string file = Directory.GetFiles(LogFolder(), name + "-*.log").Single();
            string[] lines = File.ReadAllLines(file);

            Assert.EndsWith(" --[ERR]-- error 1", lines[0]);
            // The owner's hash code appears as eight lowercase hex digits; for example, a hash of
            // 42 gives 0x0000002a.
            Assert.EndsWith(string.Format(" --[WARN]-- Object[0x{0:x8}]::warning 2", owner.GetHashCode()), lines[1]);
            Assert.DoesNotContain(lines, l => l.Contains("info 3"));
            Assert.Contains(lines, l => l.Contains("--[EXCP]-- EXCEPTION: : (System.InvalidOperationException) broken"));
        }

        [Fact]
        public void TwoFileLoggersWithOneBaseInTheSameSecondEachWriteTheirOwnLog()
        {
            string name = "UtilityTests" + Guid.NewGuid().ToString("N");
            // Start just after a second turns, so both loggers are made in the same second.
            System.Threading.Thread.Sleep(1000 - DateTime.Now.Millisecond);
            // The barrier releases both threads together, so the two loggers are created almost at
            // the same moment.
            var ready = new System.Threading.Barrier(2);
            var writers = Enumerable.Range(1, 2).Select(i => new System.Threading.Thread(() =>
            {
                ready.SignalAndWait();
                new FileLogger(name).WriteError("m", 0, "logger {0}", i);
            })).ToList();
            writers.ForEach(t => t.Start());
            writers.ForEach(t => t.Join());
            GC.Collect();
            GC.WaitForPendingFinalizers();

            string[] files = Directory.GetFiles(LogFolder(), name + "-*.log");
            // The first name.Length + 21 characters (the base, a dash and the 20 characters after
            // it) must be the same for every file, so the two files differ only after that point.
            Assert.Single(files.Select(f => Path.GetFileName(f).Substring(0, name.Length + 21)).Distinct());
            Assert.Equal(new[] { " --[ERR]-- logger 1", " --[ERR]-- logger 2" },
                files.Select(f => File.ReadAllLines(f).Single().Substring(23)).OrderBy(l => l));
        }

        [Fact]
        public void DebugWithFlagsNeedsTheLevelAndOneOfTheBits()
        {
            var sink = new RecordingSink();
            LogManager.SymeVio = sink;
            LogManager.LogLevel = LogLevel.Debug;
            LogManager.DebugFlags = DBG.TRANSPORT;
            var logger = new Logger("Module2");

            // Written, because the TRANSPORT bit is in both the call's flags and the enabled
            // flags.
            logger.WriteDebug(DBG.TRANSPORT | DBG.RPC, "one");
            // Dropped, because RPC is not among the enabled flags.
            logger.WriteDebug(DBG.RPC, "two");
            // Per the expected lines, the dump writes a header and then up to 16 bytes per line as
            // "[xx] ", so 20 bytes give one line of 16 and one of 4.
            logger.DumpHex(DBG.TRANSPORT, "buf", new byte[20]);
            LogManager.LogLevel = LogLevel.Info;
            // Dropped once the level is Info, even though the TRANSPORT flag is still enabled.
            logger.WriteDebug(DBG.TRANSPORT, "three");

            Assert.Equal(new[] { "one", "dump: buf, size: 20", "[00] [00] [00] [00] [00] [00] [00] [00] [00] [00] [00] [00] [00] [00] [00] [00] ", "[00] [00] [00] [00] " }, sink.Lines);
        }

        class RecordingSink : ISymeVio
        {
            public System.Collections.Generic.List<string> Lines = new System.Collections.Generic.List<string>();
            public IntPtr LoggerContext { get; set; }
            /// <summary>
            /// The format is applied immediately, so Lines holds finished text the asserts can
            /// compare.
            /// </summary>
            public void WriteError(string module, int threadId, string format, params object[] arguments) { Lines.Add(string.Format(format, arguments)); }
            public void WriteDebug(string module, int threadId, string format, params object[] arguments) { Lines.Add(string.Format(format, arguments)); }
            public void WriteInfo(string module, int threadId, string format, params object[] arguments) { Lines.Add(string.Format(format, arguments)); }
            public void WriteWarning(string module, int threadId, string format, params object[] arguments) { Lines.Add(string.Format(format, arguments)); }
            public void WriteException(string module, int threadId, Exception ex) { Lines.Add(ex.Message); }
        }
    }
}
