/*
 * Runs ProxyBundleSettings.exe through ServerMachine.Run and checks its exit codes, its output,
 * and the registry it leaves in the machine's root folder. A store must round-trip the settings
 * exactly, and removal must delete the key folder. A repeated removal must still succeed with a
 * warning. Malformed command lines must end with exit code 1 and a named reason.
 */
using System.Collections.Generic;
using System.IO;
using ProxyHelperManaged;
using Xunit;

namespace Server.Tests
{
    /// <summary>
    /// ProxyBundleSettings stores the installer bundle's settings in the registry and removes them.
    /// </summary>
    [Collection("Server machine")]
    public class BundleSettingsTests
    {
        readonly ServerMachine machine;

        public BundleSettingsTests(ServerMachine Machine)
        {
            machine = Machine;
        }

        [Fact]
        public void InstallOrUpgradeStoresTheContextAndRemoveDeletesIt()
        {
            var settings = new Dictionary<string, string> { { "PROXY_SQLSERVER_SERVER", "127.0.0.1,5432" }, { "PROXY_SQLSERVER_PASSWORD", "s3cret" } };
            string output;
            // The dictionary is encoded into one argument after the "installorupgrade" command.
            // The program's output becomes the failure message.
            Assert.True(ServerMachine.Run("ProxyBundleSettings.exe", out output, "installorupgrade", new InstallUtil().EncodeBundleContext(settings)) == 0, output);

            // The key is read here for the first time, so Mono's registry loads what the program wrote.
            Dictionary<string, string> stored;
            string key = CommonHelper.REGKEY_SOFTWARE_PROXYV10_HKLM + "\\" + CommonHelper.PROXYV10_BUNDLE_REG_PATH;
            new InstallUtil().LoadPersistentData(key, out stored);
            // Stored settings must equal the written ones key for key, including the password.
            Assert.Equal(settings, stored);

            // The key path is lowercased and its backslashes turned to slashes under
            // registry/LocalMachine, which is where the key's folder must appear.
            string folder = Path.Combine(machine.Root, "registry", "LocalMachine", key.ToLowerInvariant().Replace('\\', '/'));
            Assert.True(Directory.Exists(folder), folder);
            Assert.True(ServerMachine.Run("ProxyBundleSettings.exe", out output, "remove") == 0, output);
            Assert.False(Directory.Exists(folder));
            // A second remove finds nothing to delete, yet still exits 0 and only prints a
            // warning.
            Assert.True(ServerMachine.Run("ProxyBundleSettings.exe", out output, "remove") == 0, output);
            Assert.Contains("Warning - exception during delete", output);
        }

        [Fact]
        public void ABadCommandLineEndsWithOne()
        {
            string output;
            // Each bad command line exits with 1 and names its problem in the output.
            Assert.Equal(1, ServerMachine.Run("ProxyBundleSettings.exe", out output));
            Assert.Contains("Not enough arguments", output);
            Assert.Equal(1, ServerMachine.Run("ProxyBundleSettings.exe", out output, "upgrade", "x"));
            Assert.Contains("Unknown command 'upgrade'", output);
            Assert.Equal(1, ServerMachine.Run("ProxyBundleSettings.exe", out output, "installorupgrade"));
            Assert.Contains("Missing bundlecontext parameter", output);
        }
    }
}
