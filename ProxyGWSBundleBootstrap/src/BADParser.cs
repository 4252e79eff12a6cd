using System.Collections.Generic;
using System.Xml.Linq;
using ProxyInstallerWizardUI;

namespace ProxyGWSBundleBootstrap
{
    /// <summary>
    /// Reads the bootstrapper application data the engine writes beside the bootstrapper: one
    /// WixPackageProperties element per package of the bundle (Package, DisplayName, Version).
    /// </summary>
    class BADParser
    {
        public BADParser(string Path)
        {
            WixPackages = new List<WixPackageProperties>();
            foreach (XElement package in XDocument.Load(Path).Root.Elements())
            {
                if (package.Name.LocalName == "WixPackageProperties")
                {
                    WixPackages.Add(new WixPackageProperties
                    {
                        Id = (string)package.Attribute("Package"),
                        DisplayName = (string)package.Attribute("DisplayName") ?? "",
                        Version = (string)package.Attribute("Version") ?? ""
                    });
                }
            }
        }

        public List<WixPackageProperties> WixPackages { get; private set; }
    }
}
