/*
 * Shared helpers for the session tests. They provide a lazily started host listener whose port
 * every test reuses. Timeout wrappers turn a hung await into a TimeoutException, and a blocking
 * exact-length read carries the same bound.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Transport.TransportTCP;

namespace Session.Tests
{
    static class TestSupport
    {
        /// <summary>
        /// The bound applied by both WithTimeout overloads and, through them, by ReadExactly.
        /// </summary>
        public static readonly TimeSpan Timeout = TimeSpan.FromSeconds(15);

        static readonly object sync = new object();
        /// <summary>
        /// 0 until the listener is started; HostPort's lock makes the first caller start it, and
        /// later callers get the same port.
        /// </summary>
        static int hostPort;

        /// <summary>
        /// The TCP transport and listener registered, and the host's ServerMgr listening on a
        /// free loopback port (once per test run).
        /// </summary>
        public static int HostPort
        {
            get
            {
                lock (sync)
                {
                    if (hostPort == 0)
                    {
                        TransportTCP.Initialize();
                        TransportListenerTCP.Initialize();
                        // The port StartListener returns is the one tests connect to.
                        hostPort = ServerMgr.Instance.StartListener(TransportProtocols.TCP, -1);
                    }
                    return hostPort;
                }
            }
        }

        public static async Task<T> WithTimeout<T>(this Task<T> task)
        {
            // The Delay task is not cancelled, and a timed-out task keeps running; only the wait
            // ends.
            if (await Task.WhenAny(task, Task.Delay(Timeout)) != task)
            {
                throw new TimeoutException();
            }
            // Awaiting the finished task rethrows its own exception rather than an
            // AggregateException.
            return await task;
        }

        public static async Task WithTimeout(this Task task)
        {
            if (await Task.WhenAny(task, Task.Delay(Timeout)) != task)
            {
                throw new TimeoutException();
            }
            await task;
        }

        /// <summary>
        /// Reads exactly count bytes (bounded in time).
        /// </summary>
        public static byte[] ReadExactly(Stream stream, int count)
        {
            // The blocking reads run on the thread pool so the timeout can bound them; after a
            // timeout that read keeps running and may still consume bytes.
            var read = Task.Run(() =>
            {
                byte[] bytes = new byte[count];
                int total = 0;
                while (total < count)
                {
                    int n = stream.Read(bytes, total, count - total);
                    // A result of 0 means the stream ended before count bytes arrived.
                    if (n <= 0)
                    {
                        throw new EndOfStreamException();
                    }
                    total += n;
                }
                return bytes;
            });
            // GetResult blocks and rethrows the read's exception or the TimeoutException directly.
            return read.WithTimeout().GetAwaiter().GetResult();
        }
    }
}
