// Stand-in for IIS's AppHostAdminLibrary (the COM admin API for sections ServerManager doesn't
// expose), on the same file as ServerManager: only the members the parts call.
using System;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Web.Administration;

namespace AppHostAdminLibrary
{
    public class AppHostWritableAdminManager
    {
        readonly ServerManager manager = new ServerManager();

        /// <summary>
        /// The section at sectionName ("system.applicationHost/applicationPools"); only the
        /// machine-wide path is kept here.
        /// </summary>
        public IAppHostElement GetAdminSection(string sectionName, string path)
        {
            XElement element = manager.Document.Root;
            foreach (string name in sectionName.Split('/'))
            {
                // A section missing from the file is created empty instead of failing as IIS does
                // for an unknown name.
                element = ConfigurationElement.Child(element, name);
            }
            return new IAppHostElement(element);
        }

        public void CommitChanges()
        {
            manager.CommitChanges();
        }
    }

    public class IAppHostElement
    {
        readonly XElement element;

        internal IAppHostElement(XElement element)
        {
            this.element = element;
        }

        public IAppHostElementCollection Collection
        {
            get { return new IAppHostElementCollection(element); }
        }

        public IAppHostPropertyCollection Properties
        {
            get { return new IAppHostPropertyCollection(element); }
        }

        public IAppHostElement GetElementByName(string name)
        {
            return new IAppHostElement(ConfigurationElement.Child(element, name));
        }

        public IAppHostProperty GetPropertyByName(string name)
        {
            return new IAppHostProperty(element, name);
        }
    }

    public class IAppHostElementCollection
    {
        readonly XElement element;

        internal IAppHostElementCollection(XElement element)
        {
            this.element = element;
        }

        public int Count
        {
            get { return element.Elements("add").Count(); }
        }

        public IAppHostElement this[int index]
        {
            get { return new IAppHostElement(element.Elements("add").ElementAt(index)); }
        }
    }

    public class IAppHostPropertyCollection
    {
        readonly XElement element;

        internal IAppHostPropertyCollection(XElement element)
        {
            this.element = element;
        }

        public IAppHostProperty this[string name]
        {
            get { return new IAppHostProperty(element, name); }
        }
    }

    /// <summary>
    /// Property names are matched ignoring case, as IIS does ("Name" is the attribute "name").
    /// </summary>
    public class IAppHostProperty
    {
        readonly XElement element;
        readonly string name;

        internal IAppHostProperty(XElement element, string name)
        {
            this.element = element;
            XAttribute existing = element.Attributes().FirstOrDefault(a => a.Name.LocalName.Equals(name, StringComparison.OrdinalIgnoreCase));
            this.name = existing != null ? existing.Name.LocalName : char.ToLowerInvariant(name[0]) + name.Substring(1);
        }

        public string StringValue
        {
            // A missing attribute reads as an empty string, and Value always gives that string,
            // where IIS hands out the schema's default in its own type, such as a bool or a
            // number.
            get { return (string)element.Attribute(name) ?? ""; }
        }

        public object Value
        {
            get { return StringValue; }
            set { element.SetAttributeValue(name, value); }
        }
    }
}
