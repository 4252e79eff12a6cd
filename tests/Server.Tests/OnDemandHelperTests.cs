/*
 * Calls the on-demand manager's helper on the shared server machine and checks its effects. It
 * recycles application pools by name and by path on a test web site, touches URLs served by a
 * local HttpListener, and creates a self-signed signing certificate under a unique name. Results
 * are confirmed through IIS's ServerManager and CertificateUtils.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.Web.Administration;
using Proxy.OnDemandMgr.Helper;
using PrxCertificateLib;
using Xunit;

namespace Server.Tests
{
    /// <summary>
    /// The on-demand manager's helper: application pools, URL touches and signing certificates.
    /// </summary>
    [Collection("Server machine")]
    public class OnDemandHelperTests
    {
        readonly ServerMachine machine;

        public OnDemandHelperTests(ServerMachine Machine)
        {
            machine = Machine;
        }

        [Fact]
        public void ApplicationPoolsAreRecycledByNameAndByTheApplicationsPath()
        {
            // NewWebSite returns the site's folder path, which is used below to build the pim
            // application's bin path.
            string web = machine.NewWebSite();
            var helper = new ProxyOnDemandMgrHelperClass();
            Assert.True(helper.RecycleApplicationPool("ProxyPool"));
            Assert.False(helper.RecycleApplicationPool("NoSuchPool"));
            Assert.True(helper.RecycleApplicationPoolByPath("/LM/W3SVC/1/ROOT/pim", web + "/pim/bin/"));
            // An unknown site path with an unrelated folder finds no pool, so nothing is recycled.
            Assert.False(helper.RecycleApplicationPoolByPath("/LM/W3SVC/9/ROOT", "/elsewhere/"));

            Assert.True(helper.RecycleApplicationPoolStepByStep("PimPool"));
            // After a step-by-step recycle the pool must be running again.
            Assert.Equal(ObjectState.Started, new ServerManager().ApplicationPools["PimPool"].State);
        }

        [Fact]
        public void ATouchedUrlGivesItsHttpStatus()
        {
            // Binding port 0 lets the system pick a free port. The listener is stopped at once so
            // HttpListener can take that port.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            string prefix = string.Format("http://127.0.0.1:{0}/", ((IPEndPoint)port.LocalEndpoint).Port);
            port.Stop();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(prefix);
                listener.Start();
                // The background loop answers 200 only for the path /ondemand/ and 404 for
                // anything else.
                Task.Run(() =>
                {
                    while (listener.IsListening)
                    {
                        HttpListenerContext context = listener.GetContext();
                        context.Response.StatusCode = context.Request.Url.AbsolutePath == "/ondemand/" ? 200 : 404;
                        context.Response.Close();
                    }
                });
                var helper = new ProxyOnDemandMgrHelperClass();
                Assert.Equal(200, helper.TouchURL(prefix + "ondemand/"));
                Assert.Equal(404, helper.TouchURL(prefix + "missing"));
            }
        }

        [Fact]
        public void ASigningCertificateIsMadeWithItsKey()
        {
            // "signer-" plus 8 hex digits from a new GUID keeps each run's certificate name
            // unique.
            string name = "signer-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Assert.True(new ProxyOnDemandMgrHelperClass().CreateSigningCertificate(name, "svc"));
            var utils = new CertificateUtils();
            // Single throws unless exactly one certificate both matches the name and has
            // MatchingFQDN set.
            CertificateInfo made = utils.FindMatchingCertificates(name).Single(c => c.MatchingFQDN);
            Assert.Equal(name, made.FriendlyName);
            Assert.True(made.HasPrivateKey);
            Assert.True(utils.IsCertificateSelfSigned(made.Thumbprint));
        }
    }
}
