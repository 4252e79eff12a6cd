using PrxCertificateLib;
using System.Net;
using System.Net.Sockets;
using System;
using System.Windows.Forms;

namespace ServerConfigCheck
{
    class GlobalState
    {
        public static ConfigurationState _currentConfiguration;
        public static ConfigurationState _proposedConfiguration;
        public static Guid machineGuid;
        public static String machineServerName;

        /// <summary>
        /// The static constructor runs once, on first use of any GlobalState member. A failure
        /// reading the workstation ID or FQDN surfaces as TypeInitializationException.
        /// </summary>
        static GlobalState()
        {
            ProxyHelperManaged.ProxyWorkstationId workstationId = new ProxyHelperManaged.ProxyWorkstationId();
            machineGuid = workstationId.GetWorkstationId(true);
            machineServerName = ProxyHelperManaged.HelperUtils.GetMachineFQDN();
        }

        /*
         * Verifies that value passed in appears to be a FQDN name. 
         * 
         * Throws an exception if the name is empty, has no dot, or does not resolve via DNS.
         * 
         * If it resolves, the name is returned in all lower case.
         * 
         * This return value should be displayed to the user so they can see the possible change.
         */
        public static String ValidateDNSName(String fqdn)
        {
            // Must have dots
            if (fqdn.Trim() == "" || fqdn.IndexOf('.') < 0)
                throw new System.Exception("Please enter a valid fully qualified domain name, which must include at least one dot.");

            // All of the simple matches pass. Try to see if it is even valid.
            try
            {
                // Only whether the name resolves matters, so the result is discarded. Exceptions
                // other than SocketException, such as ArgumentException for an over-long name,
                // pass through unchanged.
                Dns.GetHostEntry(fqdn);
            }
            catch (SocketException e)
            {
                String msg = "";
                // HostNotFound gets a message that tells the user to add the DNS entry first. Any
                // other socket error reports its own message.
                if (e.SocketErrorCode == SocketError.HostNotFound)
                    msg = string.Format("The specified name could not be resolved. This might be expected if the name has not been entered into DNS yet; this should be done first.");
                else
                    msg = String.Format("An error ocurred while trying to resolve the name: {0}.", e.Message);

                throw new System.Exception(msg);
            }

            // The name is lower-cased with the current culture, e.g. "Gw.Example.COM" becomes
            // "gw.example.com".
            return fqdn.ToLower();
        }
    }
}
