using System;
using System.Linq;
using System.Text;
using Proxy.Mono.Utility.PrxPlatformInfo;
using System.Net;
using System.Diagnostics;
using System.DirectoryServices.ActiveDirectory;
using System.Security.Principal;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;

namespace Proxy.Mono.Windows.PrxPlatformInfoHandler_Windows
{
    /// <summary>
    /// Each property re-queries the OS on every read; only ClientUniqueCode is cached, so the other
    /// values can change between calls.
    /// </summary>
    public class PrxPlatformInfoWindows : IPrxPlatformInfoHandler
    {
        public string CurrentUsername
        {
            get
            {
                return WindowsIdentity.GetCurrent().Name;
            }
        }

        public string MachineName
        {
            get 
            {
                return Environment.MachineName;
            }
        }

        public string PlatformName
        {
            get
            {
                return Environment.OSVersion.ToString();
            }
        }

        public string FullyQualifiedDomainName
        {
            get
            {
                // Starts empty so a missing host name still yields a string rather than null.
                string fqn = "";
                IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();

                // The Host name and Domain are each optional, so adjust based upon existence
                fqn = properties.HostName;
                string strDomain = properties.DomainName;
                // The dot is only added when a domain exists, so a machine outside a domain
                // reports just its host name with no trailing dot.
                if (strDomain.Length > 0)
                {
                    fqn += '.' + strDomain;
                }

                return fqn;
            }
        }

        public string MACAddresses
        {
            get
            {
                // Lists every interface, including down and loopback ones, in enumeration order
                // joined by commas; interfaces without hardware addresses add an empty entry,
                // which can leave adjacent commas.
                string macs = "";
                NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
                foreach (NetworkInterface nic in networkInterfaces)
                {
                    if (macs.Length > 0)
                    {
                        macs += ",";
                    }
                    macs += nic.GetPhysicalAddress().ToString();
                }

                return macs;
            }
        }

        public int SessionId
        {
            get
            {
                return Process.GetCurrentProcess().SessionId;
            }
        }


        public bool IsDCReachable
        {
            get
            {
                string dc = "";
                try
                {
                    DomainController dControl = Domain.GetComputerDomain().FindDomainController();
                    if (dControl != null)
                        dc = dControl.Name;
                }
                catch (ActiveDirectoryObjectNotFoundException)
                {
                    // This occurs when we're not on a domain
                }
                catch (SystemException)
                {
                    // This occurs when we are on a domain, but not reachable (like on VPN)
                }
                // True only when a controller was found and has a name; any lookup failure falls
                // through to false instead of throwing.
                return dc.Length > 0;
            }
        }


        /// <summary>
        /// Get the interface to the web proxy configuration
        /// </summary>
        public IWebProxyConfiguration WebProxyConfiguration
        {
            get 
            {
                return new WebProxyConfiguration();
            }
        }

        /// <summary>
        /// Retrieves the IP v4 address for this computer
        /// </summary>
        public string IPv4Address
        {
            get
            {
                // Stays empty when no interface qualifies, so callers must treat an empty string
                // as no address.
                string IPv4adr = "";
                NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
                foreach (NetworkInterface nic in networkInterfaces)
                {
                    // if running, operational
                    if (nic.OperationalStatus == OperationalStatus.Up)
                    {
                        // and IPv4, and it is prefered, and not local loopback
                        foreach (UnicastIPAddressInformation unicastAddress in nic.GetIPProperties().UnicastAddresses)
                            if (unicastAddress.Address.AddressFamily == AddressFamily.InterNetwork
                                && unicastAddress.DuplicateAddressDetectionState == DuplicateAddressDetectionState.Preferred
                                && !unicastAddress.Address.Equals(new IPAddress(new byte[] { 127, 0, 0, 1 })))
                            {
                                // then we have a winner - String.Empty for loopback address
                                IPv4adr = unicastAddress.Address.ToString();
                                break;
                            }
                    }
                    // The inner break only leaves the address loop, so this stops the interface
                    // loop once an address is taken.
                    if (IPv4adr != "")
                        break;
                }

                return IPv4adr;
            }
        }

        /// <summary>
        /// Retrieves the version of the currently running OS (may be different from the version the OS was compiled for)
        /// </summary>
        public Version PlatformVersion
        {
            get
            {
                return Environment.OSVersion.Version;
            }
        }

        /// <summary>
        /// Retrieves the Managed Platform ID - values will be "Win32NT", "Win32Windows", "Win32S", "WinCE", "Unix and MacOSX"
        /// </summary>
        public ushort PlatformID
        {
            get
            {
                // Returns the numeric enum value, not the names listed above.
                return (ushort)Environment.OSVersion.Platform;
            }
        }

        /// <summary>
        /// Retrieves the name of the OS that is running
        /// </summary>
        public string PlatformVersionName
        {
            get
            {
                return Environment.OSVersion.VersionString;
            }
        }

        /// <summary>
        /// Returns the acceptable lengths for the symetric encryption key
        /// </summary>
        /// <param name="Min"></param>
        /// <param name="Max"></param>
        /// <param name="Desired"></param>
        public void GetConnectionNegotiatorEncryptionKeyLengths(out uint Min, out uint Max, out uint Desired)
        {
            // Fixed values regardless of machine; Desired sits at Max.
            Min = 1024;
            Max = 2048;
            Desired = 2048;
        }

         /// <summary>
         /// Guards the lazy creation so concurrent first reads all get the same code.
         /// </summary>
         private object clientUniqueCodeCachedSync = new object();
         private string clientUniqueCodeCached = null;

         /// <summary>
         /// Retrieves a machine unique code
         /// </summary>
         public string ClientUniqueCode
         {
             get
             {
                 lock (clientUniqueCodeCachedSync)
                 {
                     // Generated once per instance, so a new instance or a new run yields a
                     // different code; it is random, not derived from the machine.
                     if (String.IsNullOrEmpty(clientUniqueCodeCached))
                         clientUniqueCodeCached = CreateRandomizedString(30);

                     return clientUniqueCodeCached;
                 }
             }
         }

         /// <summary>
         /// Creates a randomized string of base64 encoded chars
         /// </summary>
         /// <param name="nLength">Char length that is desired</param>
         /// <returns></returns>
         private string CreateRandomizedString(int nLength)
         {
             RNGCryptoServiceProvider csp = new RNGCryptoServiceProvider();
             // Rounds the length up to whole base64 groups: 30 gives 3 * (33 / 4) = 24 bytes,
             // which encode to 32 characters, so the result can be longer than asked and may
             // contain '+', '/' or '='.
             byte[] bBytes = new byte[3 * ((nLength + 3) / 4)];
             csp.GetBytes(bBytes);
             return System.Convert.ToBase64String(bBytes);
         }
    }
}
