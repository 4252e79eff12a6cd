using System.Net.NetworkInformation;
using System.Text;

namespace ProxyHelperManaged
{
    public static class HelperUtils
    {
        /// <summary>
        /// The host name, followed by "." and the domain when the machine has one.
        /// </summary>
        public static string GetMachineFQDN()
        {
            IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();
            string fqdn = properties.HostName;
            if (!string.IsNullOrEmpty(properties.DomainName))
            {
                fqdn += "." + properties.DomainName;
            }
            return fqdn;
        }

        /// <summary>
        /// Makes a value safe inside a distinguished name ("CN=value"): a value holding a character
        /// that separates or quotes names (, + = " \ &lt; &gt; # ; or a line break), or starting or
        /// ending with a space, is put in double quotes, its own quotes doubled.
        /// </summary>
        public static string EscapeRDNValue(string Value)
        {
            if (Value.IndexOfAny(",+=\"\\<>#;\r\n".ToCharArray()) < 0 && Value.Trim() == Value)
            {
                return Value;
            }
            return "\"" + Value.Replace("\"", "\"\"") + "\"";
        }
    }
}
