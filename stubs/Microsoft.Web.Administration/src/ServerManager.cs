// Stand-in for Microsoft.Web.Administration, IIS's configuration API (not served; needs IIS): only the
// members the parts call. ServerManager reads and writes one XML file laid out like IIS's
// applicationHost.config (configuration/system.applicationHost/applicationPools and sites, and
// <location path="Site/app"> for per-application sections); PROXY_IIS_CONFIG names it, else
// <CommonApplicationData>/proxy/iis/applicationHost.config. Changes are saved by CommitChanges. The
// running state of sites and pools (attribute "state", Started when absent) is saved at once by
// Start and Stop, as IIS applies those without a commit. GetWebConfiguration reads the web.config in
// the application's physical folder. Attribute values come back typed (bool, the enum of
// system.web/authentication's mode as an int) with the defaults the callers rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public enum ObjectState { Starting, Started, Stopping, Stopped, Unknown }

    public enum ManagedPipelineMode { Integrated, Classic }

    public enum ProcessModelIdentityType { LocalSystem, LocalService, NetworkService, SpecificUser, ApplicationPoolIdentity }

    public class ServerManager
    {
        internal readonly string FilePath;
        internal readonly XDocument Document;

        public ServerManager()
        {
            FilePath = Environment.GetEnvironmentVariable("PROXY_IIS_CONFIG") ??
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "proxy", "iis", "applicationHost.config");
            Document = File.Exists(FilePath) ? XDocument.Load(FilePath) : new XDocument(new XElement("configuration"));
        }

        internal XElement Host
        {
            get { return ConfigurationElement.Child(Document.Root, "system.applicationHost"); }
        }

        public SiteCollection Sites
        {
            get { return new SiteCollection(ConfigurationElement.Child(Host, "sites"), this); }
        }

        public ApplicationPoolCollection ApplicationPools
        {
            get { return new ApplicationPoolCollection(ConfigurationElement.Child(Host, "applicationPools"), this); }
        }

        public void CommitChanges()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            Document.Save(FilePath);
        }

        public Configuration GetApplicationHostConfiguration()
        {
            return new Configuration(Document.Root, this);
        }

        /// <summary>
        /// The web.config of the application's folder (empty when it has none); null when the site or
        /// the application doesn't exist.
        /// </summary>
        public Configuration GetWebConfiguration(string siteName, string virtualPath)
        {
            Site site = Sites[siteName];
            Application app = site == null ? null : site.Applications[virtualPath];
            VirtualDirectory root = app == null ? null : app.VirtualDirectories["/"];
            if (root == null)
            {
                return null;
            }
            string webConfig = Path.Combine(root.PhysicalPath ?? "", "web.config");
            // Changes to this web.config are never written back: CommitChanges saves only the
            // applicationHost file, where IIS's CommitChanges also saves edited web.config files.
            XDocument doc = File.Exists(webConfig) ? XDocument.Load(webConfig) : new XDocument(new XElement("configuration"));
            return new Configuration(doc.Root, this);
        }

        /// <summary>
        /// Sets a site's or pool's running state here and in the file, leaving other pending changes
        /// uncommitted.
        /// </summary>
        internal ObjectState SetState(ConfigurationElement item, ObjectState state)
        {
            item.Element.SetAttributeValue("state", state);
            XDocument onDisk = File.Exists(FilePath) ? XDocument.Load(FilePath) : null;
            XElement same = onDisk == null ? null : onDisk.Descendants(item.Element.Name)
                .FirstOrDefault(e => (string)e.Attribute("name") == (string)item.Element.Attribute("name"));
            if (same != null)
            {
                same.SetAttributeValue("state", state);
                onDisk.Save(FilePath);
            }
            return state;
        }
    }

    public class ConfigurationElement
    {
        internal readonly XElement Element;
        internal readonly ServerManager Manager;

        // Values of attributes the file leaves out, as IIS's schema gives them.
        static readonly Dictionary<string, object> Defaults = new Dictionary<string, object>
        {
            { "anonymousAuthentication/enabled", true },
            { "basicAuthentication/enabled", false },
            { "windowsAuthentication/enabled", false },
            { "authentication/mode", 1 },
        };

        // Enumerated attributes IIS hands out as their numbers.
        static readonly Dictionary<string, string[]> Enums = new Dictionary<string, string[]>
        {
            { "authentication/mode", new[] { "None", "Windows", "Passport", "Forms" } },
        };

        internal ConfigurationElement(XElement element, ServerManager manager)
        {
            Element = element;
            Manager = manager;
        }

        public object this[string attributeName]
        {
            get { return GetAttributeValue(attributeName); }
            set { SetAttributeValue(attributeName, value); }
        }

        /// <summary>
        /// Values are typed only as bool or a listed enum's index; every other attribute, numbers
        /// included, comes back as its text, and an absent attribute with no entry in Defaults
        /// gives null, where IIS gives the schema's typed default.
        /// </summary>
        public object GetAttributeValue(string attributeName)
        {
            string key = Element.Name.LocalName + "/" + attributeName;
            string text = Get(attributeName);
            if (text == null)
            {
                object value;
                return Defaults.TryGetValue(key, out value) ? value : null;
            }
            bool flag;
            if (bool.TryParse(text, out flag))
            {
                return flag;
            }
            string[] names;
            if (Enums.TryGetValue(key, out names))
            {
                int index = Array.FindIndex(names, n => n.Equals(text, StringComparison.OrdinalIgnoreCase));
                return index >= 0 ? index : int.Parse(text);
            }
            return text;
        }

        public void SetAttributeValue(string attributeName, object value)
        {
            Element.SetAttributeValue(attributeName, value is bool ? value.ToString().ToLowerInvariant() : value);
        }

        internal string Get(string name)
        {
            return (string)Element.Attribute(name);
        }

        internal T GetEnum<T>(string name, T defaultValue) where T : struct
        {
            string text = Get(name);
            return text == null ? defaultValue : (T)Enum.Parse(typeof(T), text, true);
        }

        internal bool GetBool(string name, bool defaultValue)
        {
            string text = Get(name);
            return text == null ? defaultValue : bool.Parse(text);
        }

        internal TimeSpan GetTime(string name, TimeSpan defaultValue)
        {
            string text = Get(name);
            return text == null ? defaultValue : TimeSpan.Parse(text);
        }

        internal static XElement Child(XElement parent, string name)
        {
            XElement child = parent.Element(name);
            if (child == null)
            {
                child = new XElement(name);
                parent.Add(child);
            }
            return child;
        }
    }

    public class ConfigurationElementCollectionBase<T> : IEnumerable<T> where T : ConfigurationElement
    {
        internal readonly XElement Container;
        internal readonly ServerManager Manager;
        readonly string itemName;
        readonly string keyName;
        readonly Func<XElement, ServerManager, T> create;

        internal ConfigurationElementCollectionBase(XElement container, ServerManager manager, string itemName, string keyName, Func<XElement, ServerManager, T> create)
        {
            Container = container;
            Manager = manager;
            this.itemName = itemName;
            this.keyName = keyName;
            this.create = create;
        }

        IEnumerable<XElement> Items
        {
            get { return Container.Elements(itemName); }
        }

        public int Count
        {
            get { return Items.Count(); }
        }

        public T this[int index]
        {
            get { return create(Items.ElementAt(index), Manager); }
        }

        /// <summary>
        /// Null when no item has this key.
        /// </summary>
        public T this[string key]
        {
            get
            {
                XElement item = Items.FirstOrDefault(e => string.Equals((string)e.Attribute(keyName), key, StringComparison.OrdinalIgnoreCase));
                return item == null ? null : create(item, Manager);
            }
        }

        public void Remove(T element)
        {
            element.Element.Remove();
        }

        public void Clear()
        {
            Items.Remove();
        }

        internal T AddItem(params object[] attributes)
        {
            XElement item = new XElement(itemName, attributes);
            Container.Add(item);
            return create(item, Manager);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return Items.ToList().Select(e => create(e, Manager)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SiteCollection : ConfigurationElementCollectionBase<Site>
    {
        internal SiteCollection(XElement container, ServerManager manager)
            : base(container, manager, "site", "name", (e, m) => new Site(e, m))
        {
        }
    }

    public class Site : ConfigurationElement
    {
        internal Site(XElement element, ServerManager manager) : base(element, manager)
        {
        }

        public string Name
        {
            get { return Get("name"); }
            set { Element.SetAttributeValue("name", value); }
        }

        public long Id
        {
            get { return long.Parse(Get("id") ?? "0"); }
        }

        public BindingCollection Bindings
        {
            get { return new BindingCollection(Child(Element, "bindings"), Manager); }
        }

        public ApplicationCollection Applications
        {
            get { return new ApplicationCollection(Element, Manager); }
        }

        public ObjectState Start()
        {
            return Manager.SetState(this, ObjectState.Started);
        }

        public ObjectState Stop()
        {
            return Manager.SetState(this, ObjectState.Stopped);
        }
    }

    public class BindingCollection : ConfigurationElementCollectionBase<Binding>
    {
        internal BindingCollection(XElement container, ServerManager manager)
            : base(container, manager, "binding", "bindingInformation", (e, m) => new Binding(e, m))
        {
        }

        public Binding Add(string bindingInformation, byte[] certificateHash, string certificateStoreName)
        {
            Binding binding = AddItem(new XAttribute("protocol", "https"), new XAttribute("bindingInformation", bindingInformation));
            binding.CertificateHash = certificateHash;
            binding.CertificateStoreName = certificateStoreName;
            return binding;
        }

        public Binding Add(string bindingInformation, string bindingProtocol)
        {
            return AddItem(new XAttribute("protocol", bindingProtocol), new XAttribute("bindingInformation", bindingInformation));
        }
    }

    /// <summary>
    /// BindingInformation is "address:port:host", the address "*" for every address.
    /// </summary>
    public class Binding : ConfigurationElement
    {
        internal Binding(XElement element, ServerManager manager) : base(element, manager)
        {
        }

        public string Protocol
        {
            get { return Get("protocol"); }
            set { Element.SetAttributeValue("protocol", value); }
        }

        public string BindingInformation
        {
            get { return Get("bindingInformation"); }
        }

        public IPEndPoint EndPoint
        {
            get
            {
                // Every binding is read as address:port, so one in another layout, such as
                // net.tcp's 808:*, throws here, where IIS gives a null EndPoint for protocols
                // other than http and https.
                string[] parts = BindingInformation.Split(':');
                IPAddress address = parts[0] == "*" || parts[0] == "" ? IPAddress.Any : IPAddress.Parse(parts[0]);
                return new IPEndPoint(address, int.Parse(parts[1]));
            }
        }

        public string Host
        {
            get
            {
                string[] parts = BindingInformation.Split(':');
                return parts.Length > 2 ? parts[2] : "";
            }
        }

        /// <summary>
        /// Null when the binding has no certificate.
        /// </summary>
        public byte[] CertificateHash
        {
            get
            {
                string hex = Get("certificateHash");
                if (string.IsNullOrEmpty(hex))
                {
                    return null;
                }
                byte[] hash = new byte[hex.Length / 2];
                for (int i = 0; i < hash.Length; i++)
                {
                    hash[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
                }
                return hash;
            }
            set { Element.SetAttributeValue("certificateHash", value == null ? null : string.Concat(value.Select(b => b.ToString("x2")))); }
        }

        public string CertificateStoreName
        {
            get { return Get("certificateStoreName"); }
            set { Element.SetAttributeValue("certificateStoreName", value); }
        }
    }

    public class ApplicationCollection : ConfigurationElementCollectionBase<Application>
    {
        internal ApplicationCollection(XElement site, ServerManager manager)
            : base(site, manager, "application", "path", (e, m) => new Application(e, m))
        {
        }
    }

    public class Application : ConfigurationElement
    {
        internal Application(XElement element, ServerManager manager) : base(element, manager)
        {
        }

        public string Path
        {
            get { return Get("path"); }
        }

        public string ApplicationPoolName
        {
            get { return Get("applicationPool"); }
            set { Element.SetAttributeValue("applicationPool", value); }
        }

        public string EnabledProtocols
        {
            get { return Get("enabledProtocols") ?? "http"; }
        }

        public VirtualDirectoryCollection VirtualDirectories
        {
            get { return new VirtualDirectoryCollection(Element, Manager); }
        }
    }

    public class VirtualDirectoryCollection : ConfigurationElementCollectionBase<VirtualDirectory>
    {
        internal VirtualDirectoryCollection(XElement application, ServerManager manager)
            : base(application, manager, "virtualDirectory", "path", (e, m) => new VirtualDirectory(e, m))
        {
        }
    }

    public class VirtualDirectory : ConfigurationElement
    {
        internal VirtualDirectory(XElement element, ServerManager manager) : base(element, manager)
        {
        }

        public string Path
        {
            get { return Get("path"); }
            set { Element.SetAttributeValue("path", value); }
        }

        public string PhysicalPath
        {
            get { return Get("physicalPath"); }
            set { Element.SetAttributeValue("physicalPath", value); }
        }
    }

    public class ApplicationPoolCollection : ConfigurationElementCollectionBase<ApplicationPool>
    {
        internal ApplicationPoolCollection(XElement container, ServerManager manager)
            : base(container, manager, "add", "name", (e, m) => new ApplicationPool(e, m))
        {
        }

        public ApplicationPool Add(string name)
        {
            return AddItem(new XAttribute("name", name));
        }
    }

    public class ApplicationPool : ConfigurationElement
    {
        internal ApplicationPool(XElement element, ServerManager manager) : base(element, manager)
        {
        }

        public string Name
        {
            get { return Get("name"); }
            set { Element.SetAttributeValue("name", value); }
        }

        public ObjectState State
        {
            get { return GetEnum("state", ObjectState.Started); }
        }

        public ObjectState Start()
        {
            return Manager.SetState(this, ObjectState.Started);
        }

        public ObjectState Stop()
        {
            return Manager.SetState(this, ObjectState.Stopped);
        }

        /// <summary>
        /// Pools run no worker processes here, so a started pool is at once started again; a stopped
        /// one can't be recycled.
        /// </summary>
        public ObjectState Recycle()
        {
            if (State != ObjectState.Started)
            {
                throw new InvalidOperationException(string.Format("Application pool '{0}' is not started and can't be recycled.", Name));
            }
            return ObjectState.Started;
        }

        public ManagedPipelineMode ManagedPipelineMode
        {
            get { return GetEnum("managedPipelineMode", ManagedPipelineMode.Integrated); }
            set { Element.SetAttributeValue("managedPipelineMode", value); }
        }

        public bool Enable32BitAppOnWin64
        {
            get { return GetBool("enable32BitAppOnWin64", false); }
            set { SetAttributeValue("enable32BitAppOnWin64", value); }
        }

        public string ManagedRuntimeVersion
        {
            get { return Get("managedRuntimeVersion") ?? "v4.0"; }
            set { Element.SetAttributeValue("managedRuntimeVersion", value); }
        }

        public bool AutoStart
        {
            get { return GetBool("autoStart", true); }
            set { SetAttributeValue("autoStart", value); }
        }

        public ApplicationPoolProcessModel ProcessModel
        {
            get { return new ApplicationPoolProcessModel(Child(Element, "processModel"), Manager); }
        }

        public ApplicationPoolRecycling Recycling
        {
            get { return new ApplicationPoolRecycling(Child(Element, "recycling"), Manager); }
        }
    }

    public class ApplicationPoolProcessModel : ConfigurationElement
    {
        internal ApplicationPoolProcessModel(XElement element, ServerManager manager) : base(element, manager)
        {
        }

        public TimeSpan IdleTimeout
        {
            get { return GetTime("idleTimeout", TimeSpan.FromMinutes(20)); }
            set { Element.SetAttributeValue("idleTimeout", value.ToString()); }
        }

        public ProcessModelIdentityType IdentityType
        {
            get { return GetEnum("identityType", ProcessModelIdentityType.ApplicationPoolIdentity); }
            set { Element.SetAttributeValue("identityType", value); }
        }

        public string UserName
        {
            get { return Get("userName") ?? ""; }
            set { Element.SetAttributeValue("userName", value); }
        }

        public string Password
        {
            get { return Get("password") ?? ""; }
            set { Element.SetAttributeValue("password", value); }
        }
    }

    public class ApplicationPoolRecycling : ConfigurationElement
    {
        internal ApplicationPoolRecycling(XElement element, ServerManager manager) : base(element, manager)
        {
        }

        public ApplicationPoolPeriodicRestart PeriodicRestart
        {
            get { return new ApplicationPoolPeriodicRestart(Child(Element, "periodicRestart"), Manager); }
        }
    }

    public class ApplicationPoolPeriodicRestart : ConfigurationElement
    {
        internal ApplicationPoolPeriodicRestart(XElement element, ServerManager manager) : base(element, manager)
        {
        }

        public TimeSpan Time
        {
            get { return GetTime("time", TimeSpan.FromMinutes(1740)); }
            set { Element.SetAttributeValue("time", value.ToString()); }
        }
    }

    public class Configuration
    {
        readonly XElement root;
        readonly ServerManager manager;

        internal Configuration(XElement root, ServerManager manager)
        {
            this.root = root;
            this.manager = manager;
        }

        public ConfigurationSection GetSection(string sectionPath)
        {
            return GetSection(sectionPath, null);
        }

        /// <summary>
        /// The section, under <location path="locationPath"> when one is given; made (empty) when
        /// the file has none yet, so that its attributes read as their defaults.
        /// </summary>
        public ConfigurationSection GetSection(string sectionPath, string locationPath)
        {
            XElement parent = root;
            if (!string.IsNullOrEmpty(locationPath))
            {
                parent = root.Elements("location").FirstOrDefault(l => string.Equals((string)l.Attribute("path"), locationPath, StringComparison.OrdinalIgnoreCase));
                if (parent == null)
                {
                    parent = new XElement("location", new XAttribute("path", locationPath));
                    root.Add(parent);
                }
            }
            // Only this one file is read, so values set at a parent level, such as applicationHost
            // for a web.config, don't show through as they do in IIS, and a section name IIS
            // doesn't know is made instead of throwing.
            foreach (string name in sectionPath.Split('/'))
            {
                parent = ConfigurationElement.Child(parent, name);
            }
            return new ConfigurationSection(parent, manager);
        }
    }

    public class ConfigurationSection : ConfigurationElement
    {
        internal ConfigurationSection(XElement element, ServerManager manager) : base(element, manager)
        {
        }
    }
}
