using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using ProxyGWSBundleBootstrap;

// The engine's factory creates the class this attribute names.
[assembly: BootstrapperApplication(typeof(ProxyBootstrapperApp))]
