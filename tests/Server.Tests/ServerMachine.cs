using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Database.Tests;
using ProxyDbHelper;
using ProxyHelperManaged;
using Xunit;

namespace Server.Tests
{
    /// <summary>
    /// The machine the server parts see, in one temporary folder: Mono's registry, the certificate
    /// store, the IIS configuration and the HTTP.SYS reservations. They are set for the whole test
    /// process, so the tests of this collection run one at a time.
    /// </summary>
    public class ServerMachine : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "servertests-" + Guid.NewGuid().ToString("N"));

        public ServerMachine()
        {
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("PROXY_CERTSTORE", Path.Combine(Root, "certs"));
            Environment.SetEnvironmentVariable("PROXY_HTTPSYS_URLACL", Path.Combine(Root, "urlacl.txt"));
            Environment.SetEnvironmentVariable("PROXY_IIS_CONFIG", Path.Combine(Root, "applicationHost.config"));
        }

        public void Dispose()
        {
            Directory.Delete(Root, true);
        }

        /// <summary>
        /// A fresh IIS configuration: the site "Proxy Web" (id 1, http on port 80) with its root
        /// application in the pool "ProxyPool" and "/pim" in "PimPool", in a new web folder, which
        /// is returned.
        /// </summary>
        public string NewWebSite()
        {
            string web = Path.Combine(Root, "web-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(web, "pim"));
            File.WriteAllText(Environment.GetEnvironmentVariable("PROXY_IIS_CONFIG"), string.Format(
@"<configuration>
  <system.applicationHost>
    <applicationPools>
      <add name=""ProxyPool"" />
      <add name=""PimPool"" />
    </applicationPools>
    <sites>
      <site name=""Proxy Web"" id=""1"">
        <application path=""/"" applicationPool=""ProxyPool"">
          <virtualDirectory path=""/"" physicalPath=""{0}"" />
        </application>
        <application path=""/pim"" applicationPool=""PimPool"">
          <virtualDirectory path=""/"" physicalPath=""{0}/pim"" />
        </application>
        <bindings>
          <binding protocol=""http"" bindingInformation=""*:80:"" />
        </bindings>
      </site>
    </sites>
  </system.applicationHost>
</configuration>", web));
            return web;
        }

        /// <summary>
        /// Drops the shared certificate's hash that an earlier test stored.
        /// </summary>
        public void ForgetCommonCertificate()
        {
            Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(CommonHelper.REGKEY_SOFTWARE_PROXYV10_HKLM + "\\" + CommonHelper.PROXYV10_COMMON_REG_PATH, false);
        }

        /// <summary>
        /// A farm database installed by ProxyDbInstallerCmd, with a SQL login.
        /// </summary>
        public static PrxDbConnectionInfo NewFarmDatabase(out string Name)
        {
            TestServer.CheckReachable();
            Name = TestServer.NewDatabaseName();
            string output;
            Assert.True(TestServer.RunInstaller(out output, null, "install", TestServer.Server, Name, "/sqlauth", "/username", TestServer.User, "/password", TestServer.Password) == 0, output);
            return new PrxDbConnectionInfo(TestServer.Server, Name, "1", TestServer.User, TestServer.Password);
        }

        /// <summary>
        /// Runs a program of the build under mono with its own HOME (its log files go there).
        /// </summary>
        public static int Run(string Program, out string Output, params string[] Args)
        {
            string home = Path.Combine(Path.GetTempPath(), "servertests-home-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            var psi = new ProcessStartInfo("mono", "'" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Program) + "' " + string.Join(" ", Args))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            psi.EnvironmentVariables["HOME"] = home;
            using (var process = Process.Start(psi))
            {
                var stderr = process.StandardError.ReadToEndAsync();
                Output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(60000), Program + " did not end: " + Output);
                Output += stderr.Result;
                Directory.Delete(home, true);
                return process.ExitCode;
            }
        }
    }

    [CollectionDefinition("Server machine")]
    public class ServerMachineCollection : ICollectionFixture<ServerMachine>
    {
    }

    /// <summary>
    /// The installer's side of IMsi: properties in a dictionary, and each error dialog recorded and
    /// answered with Answer.
    /// </summary>
    class TestMsi : IMsi
    {
        public readonly Dictionary<string, string> Properties = new Dictionary<string, string>();
        public readonly List<string> Dialogs = new List<string>();
        public MessageResult Answer = MessageResult.IDOK;

        public string FormatString(string LineToWrite)
        {
            return LineToWrite;
        }

        public uint GetInstallDiagnosticValue(string Name, uint DefaultValue)
        {
            return DefaultValue;
        }

        public string GetProperty(string PropertyName, bool Format = false)
        {
            string value;
            return Properties.TryGetValue(PropertyName, out value) ? value : "";
        }

        public void Log(Exception exc)
        {
        }

        public void Log(string Format, params object[] Arguments)
        {
        }

        public void ReportDiagnostic(string Caption, string MessageFmt, params object[] Arguments)
        {
        }

        public bool SetProperty(string PropertyName, string PropertyValue)
        {
            Properties[PropertyName] = PropertyValue;
            return true;
        }

        public uint ShowErrorDialog(MessageBoxFlags MBFlags, string Format, params object[] Arguments)
        {
            Dialogs.Add(Arguments.Length == 0 ? Format : string.Format(Format, Arguments));
            return (uint)Answer;
        }
    }
}
