using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

namespace Host.Tests
{
    /// <summary>
    /// The host agent run as its own process (mono), with its home, and so its config store, in
    /// the given folder. Disposing kills it if it is still running.
    /// </summary>
    sealed class HostProcess : IDisposable
    {
        static readonly string Exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Proxy.Mono.Host.PhAgent.exe");

        readonly Process process;
        readonly TaskCompletionSource<int> listening = new TaskCompletionSource<int>();

        /// <summary>
        /// Waits until the condition holds (the host acts on its own time), failing with what after the timeout.
        /// </summary>
        public static async Task Until(Func<bool> condition, string what, TimeSpan timeout)
        {
            DateTime end = DateTime.UtcNow + timeout;
            while (!condition())
            {
                Xunit.Assert.True(DateTime.UtcNow < end, what);
                await Task.Delay(50);
            }
        }

        HostProcess(string home, string arguments)
        {
            var start = new ProcessStartInfo("mono", "\"" + Exe + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.EnvironmentVariables["HOME"] = home;
            start.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(home, ".local", "share");
            process = new Process { StartInfo = start };
            process.OutputDataReceived += (sender, e) =>
            {
                int port;
                if (e.Data != null && e.Data.StartsWith("listening on ") && int.TryParse(e.Data.Substring(13), out port))
                    listening.TrySetResult(port);
            };
            process.ErrorDataReceived += (sender, e) => { };
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
        }

        /// <summary>
        /// Starts the host on a free port and waits until it listens.
        /// </summary>
        public static async Task<HostProcess> StartAsync(string home, TimeSpan timeout)
        {
            var host = new HostProcess(home, "--port 0");
            if (await Task.WhenAny(host.listening.Task, Task.Delay(timeout)) != host.listening.Task)
            {
                host.Dispose();
                throw new TimeoutException("the host did not start listening");
            }
            host.Port = host.listening.Task.Result;
            return host;
        }

        /// <summary>
        /// Runs the host to its end and returns its exit code.
        /// </summary>
        public static int Run(string home, string arguments, TimeSpan timeout)
        {
            using (var host = new HostProcess(home, arguments))
            {
                if (!host.WaitForExit(timeout))
                    throw new TimeoutException("the host did not end");
                return host.ExitCode;
            }
        }

        public int Port { get; private set; }

        public int ExitCode { get { return process.ExitCode; } }

        /// <summary>
        /// Sends the host a signal as a user does, with kill (e.g. "INT").
        /// </summary>
        public void Signal(string name)
        {
            using (Process kill = Process.Start("kill", "-" + name + " " + process.Id))
                kill.WaitForExit();
        }

        public bool WaitForExit(TimeSpan timeout)
        {
            return process.WaitForExit((int)timeout.TotalMilliseconds);
        }

        public void Dispose()
        {
            try
            {
                if (!process.HasExited)
                    process.Kill();
            }
            catch (InvalidOperationException)
            {
            }
            process.Dispose();
        }
    }
}
