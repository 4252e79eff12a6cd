// Stand-in for the web server that runs the identity manager site (IIS; Mono's xsp4 doesn't start
// on Mono 6.8): serves an ASP.NET site from its folder over HTTP, through an HttpListener inside
// the site's own application domain (System.Web.Hosting.ApplicationHost). When the site unloads
// its domain (a recycle), a new one is started on the same address.
//
//   mono AspNetHost.exe <site folder> <port> [<virtual path>]
//
// Port 0 picks a free one; "listening on <url>" is printed once the site answers there. It listens
// on the loopback address only.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace AspNetHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: AspNetHost.exe <site folder> <port> [<virtual path>]");
                return 1;
            }
            try
            {
                string site = Path.GetFullPath(args[0]).TrimEnd('/') + "/";
                int port = int.Parse(args[1]);
                string virtualDir = "/" + (args.Length > 2 ? args[2] : "").Trim('/');
                if (port == 0)
                {
                    var probe = new TcpListener(IPAddress.Loopback, 0);
                    probe.Start();
                    port = ((IPEndPoint)probe.LocalEndpoint).Port;
                    probe.Stop();
                }
                string prefix = "http://127.0.0.1:" + port + virtualDir.TrimEnd('/') + "/";

                // The application domain loads this host's type from the site's bin folder.
                string self = typeof(Program).Assembly.Location;
                string copy = Path.Combine(site, "bin", Path.GetFileName(self));
                if (!File.Exists(copy) || File.GetLastWriteTimeUtc(copy) != File.GetLastWriteTimeUtc(self))
                {
                    File.Copy(self, copy, true);
                }

                bool first = true;
                while (true)
                {
                    var host = (SiteHost)ApplicationHost.CreateApplicationHost(typeof(SiteHost), virtualDir, site);
                    host.Start(prefix, virtualDir, site);
                    if (first)
                    {
                        Console.WriteLine("listening on " + prefix);
                        first = false;
                    }
                    try
                    {
                        host.WaitForUnload();
                    }
                    catch (Exception)
                    {
                        // The domain went before the call came back.
                    }
                    // The old domain has closed its listener and goes on unloading by itself.
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return 1;
            }
        }
    }

    /// <summary>
    /// Lives in the site's application domain and hands each request to the ASP.NET runtime.
    /// </summary>
    public class SiteHost : MarshalByRefObject
    {
        private HttpListener listener;
        private readonly ManualResetEvent unloading = new ManualResetEvent(false);
        private int active;

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void Start(string prefix, string virtualDir, string physicalDir)
        {
            listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            AppDomain.CurrentDomain.DomainUnload += (sender, e) => Stop();
            var thread = new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = listener.GetContext();
                    }
                    catch (Exception)
                    {
                        break;
                    }
                    Interlocked.Increment(ref active);
                    ThreadPool.QueueUserWorkItem(state => Process(context, virtualDir, physicalDir));
                }
            }) { IsBackground = true };
            thread.Start();
        }

        private void Process(HttpListenerContext context, string virtualDir, string physicalDir)
        {
            try
            {
                HttpRuntime.ProcessRequest(new ListenerWorkerRequest(context, virtualDir, physicalDir, () => Interlocked.Decrement(ref active)));
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                context.Response.Abort();
                Interlocked.Decrement(ref active);
            }
        }

        /// <summary>
        /// The requests under way (such as the one that asked for the restart) are answered first.
        /// </summary>
        private void Stop()
        {
            for (int i = 0; i < 100 && Volatile.Read(ref active) > 0; i++)
            {
                Thread.Sleep(50);
            }
            try
            {
                listener.Close();
            }
            catch (Exception)
            {
            }
            unloading.Set();
        }

        /// <summary>
        /// Returns when the site's application domain starts to unload.
        /// </summary>
        public void WaitForUnload()
        {
            unloading.WaitOne();
        }
    }
}
