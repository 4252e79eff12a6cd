using System.Resources;
using System.Reflection;
using System.Globalization;

namespace Proxy.SDK.Resources
{
    public class Localize
    {
        private ResourceManager m_ResMan;

        /// <summary>
        /// Creates a new Localize object and instantiates the resource manager.
        /// </summary>
        public Localize()
        {
            m_ResMan = new ResourceManager("Proxy.SDK.AlertData", Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// Localizes the specified string (in name) based on the target locale.
        /// </summary>
        public string LocalizeString(string name, string locale)
        {
            // Null or empty locale falls back to en-US.
            if (string.IsNullOrEmpty(locale))
            {
                locale = "en-US";
            }
            // Throws for an unknown culture name; returns null when the name has no resource after
            // fallback.
            return m_ResMan.GetString(name, new CultureInfo(locale, true));
        }

    }
}
