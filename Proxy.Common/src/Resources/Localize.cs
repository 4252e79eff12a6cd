using System.Reflection;
using System.Resources;
using System.Globalization;

namespace Proxy.Common.Resources
{
    public class Localize
    {
        #region Construction
        /// <summary>
        /// Constructor
        /// </summary>
        public Localize()
        {
            // The resource base name must match the embedded resource in this assembly; GetString
            // returns null for a key missing from every fallback culture.
            this.m_ResMan = new ResourceManager("Proxy.Common.ProxyWeb",
                Assembly.GetExecutingAssembly());
        }

        #endregion

        ///<summary>
        /// Return the localized version of a string.
        /// </summary>
        /// <param name="name">Key name for the desired localized string</param>
        /// <param name="locale">A string containing the culture name; defaults to en-US.</param>
        public string LocalizeString( string name, string locale)
        {
            // Null or empty locale would otherwise build the invariant culture; en-US is used
            // instead so callers always get a named culture.
            if (string.IsNullOrEmpty(locale))
            {
                locale = "en-US";
            }

            // first, we see if we can find a localized string
            return m_ResMan.GetString(name, new CultureInfo(locale, true));
        }

        #region Private member variables

        private ResourceManager m_ResMan;

        #endregion
    }


}
