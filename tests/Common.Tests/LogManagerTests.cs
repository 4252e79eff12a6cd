/*
 * Exercises the logging front end: a file logger writing a per-program log under the user's
 * Library/Logs folder, and a debug logger writing through System.Diagnostics.Trace. Both facts
 * touch the process-wide shared logger or the global trace listener list, so they cannot run in
 * parallel. The first fact must end its logger's life before the file can be read, and the second
 * must detach its listener whether or not its asserts pass.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Proxy.Log;
using Xunit;

// LogManager.SymeVio and the trace listeners are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Common.Tests
{
    public class LogManagerTests
    {
        [Fact]
        public void FileLoggerWritesTheProgramsLogAndExceptionMessage()
        {
            // A unique program name lets Single() find only this run's file among older logs.
            string name = "CommonTests" + Guid.NewGuid().ToString("N");
            // The log file stays locked until its logger is finalized, so the logger lives on a
            // thread of its own and is let go before the file is read.
            var program = new Thread(() =>
            {
                LogManager.InitializeFileLogger(name);
                LogManager.SymeVio.WriteInfo("started with {0} args", 2);
                LogManager.SymeVio.WriteException(new InvalidOperationException("database not found"));
                // Passing true replaces the shared logger, so nothing references the file logger
                // any more and the collection below can finalize it and unlock the file.
                LogManager.InitializeDebugLogger("CommonTests", "CT", true);
            });
            program.Start();
            program.Join();
            GC.Collect();
            GC.WaitForPendingFinalizers();

            // Files are searched for recursively under Library/Logs by the pattern "<name>-*.log".
            string logs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Library", "Logs");
            string file = Directory.GetFiles(logs, name + "-*.log", SearchOption.AllDirectories).Single();
            string[] lines = File.ReadAllLines(file);
            // The file is deleted before the asserts, so a failing assert leaves no file behind.
            File.Delete(file);

            Assert.EndsWith(" --[INFO]-- started with 2 args", lines[0]);
            Assert.Contains(lines, l => l.Contains("(System.InvalidOperationException) database not found"));
        }

        [Fact]
        public void DebugLoggerWritesToTraceAndOnlyReplacesTheSharedLoggerWhenAsked()
        {
            var shared = LogManager.SymeVio;
            var listener = new StringWriter();
            var traceListener = new TextWriterTraceListener(listener);
            Trace.Listeners.Add(traceListener);
            try
            {
                // Passing false must return a new logger without touching LogManager.SymeVio,
                // which the Assert.Same below checks.
                var logger = LogManager.InitializeDebugLogger("OnDemandHelper", "OD#", false);
                logger.WriteWarning("pool {0} stopped", "web");
                // The listener is flushed before the StringWriter is read, so the warning is there
                // to check.
                traceListener.Flush();

                Assert.Same(shared, LogManager.SymeVio);
                Assert.Contains("OnDemandHelper: OD# WARNING: pool web stopped", listener.ToString());
            }
            finally
            {
                // Trace.Listeners is global, so a listener left attached would keep collecting
                // other tests' output.
                Trace.Listeners.Remove(traceListener);
            }
        }
    }
}
