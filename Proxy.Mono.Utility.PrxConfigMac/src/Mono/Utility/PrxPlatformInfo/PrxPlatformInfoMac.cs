/*
 * Answers platform questions for macOS: user and computer names, OS version and its derived ID and
 * display name, network addresses, session ID and a per-instance random client code. The computer
 * name comes from running scutil, and every version-based property parses the same OS version
 * string. Proxy settings come from WebProxyConfiguration, which reports no proxies and keeps
 * nothing.
 */
using System;
using System.Diagnostics;

using Foundation;
using System.Net;
using System.Security.Cryptography;
using Proxy.Mono.Utility.SymeVio;


namespace Proxy.Mono.Utility.PrxPlatformInfo
{
    public class PrxPlatformInfoMac : Mono.Utility.PrxPlatformInfo.IPrxPlatformInfoHandler
    {
        public string CurrentUsername
        {
            get
            {
                return Environment.UserName;
            }
        }

        public string MachineName
        {
            get
            {
                // Keeps the part before the first dot, e.g. "Office-Mac.local" becomes
                // "Office-Mac".
                return MacComputerName.Split(new char[] { '.' })[0];              
            }
        }

        /// <summary>
        /// Runs scutil --get ComputerName and reads its standard output after the process exits.
        /// Any exception falls back to the host's localized name; if no output data is returned the
        /// result is "Unknown".
        /// </summary>
        internal static string MacComputerName
        {
            get
            {
                string strOutput = "Unknown";
                try
                {
                    //create a pipe for the output
                    using (var pipe = new NSPipe())
                    {
                        //create the task
                        using (var task = new NSTask())
                        {
                            //set options
                            task.LaunchPath = "/usr/sbin/scutil";
                            task.Arguments = new string[] { "--get", "ComputerName" };
                            task.StandardOutput = pipe;

                            //start the task
                            task.Launch();

                            //wait for the results
                            task.WaitUntilExit();
                        }

                        //read the output
                        using (var handle = pipe.ReadHandle)
                        {
                            using (var data = handle.ReadDataToEndOfFile())
                            {
                                if (data != null)
                                    strOutput = data.ToString(NSStringEncoding.UTF8).ToString().Trim();
                            }
                        }
                    }
                } catch {
                    strOutput = NSHost.Current.LocalizedName;

                }
                return strOutput;
            }
        }

        private string PlatformVersionAsString
        {
            get
            {
                // E.g. "Version 10.10.1 (Build ...)" loses the "Version" prefix and everything
                // from "(", then is trimmed to "10.10.1".
                string sVersion = NSProcessInfo.ProcessInfo.OperatingSystemVersionString;
                if (sVersion.StartsWith("Version"))
                    sVersion = sVersion.Substring("Version".Length);

                int iPos = sVersion.IndexOf('(');
                if (iPos != -1)
                    sVersion = sVersion.Substring(0, iPos);
                return sVersion.Trim();
            }
        }

        public string PlatformName
        {
            get
            {
                return "Mac OSX " + PlatformVersionAsString;
            }
        }

        public Version PlatformVersion
        {
            get
            {
                // "10.10" gives 10.10.0 and "10.10.1" gives 10.10.1; any other number of parts
                // gives 10.0.0. A part that is not an integer makes int.Parse throw.
                string[] version = PlatformVersionAsString.Split(new char[] { '.' });
                switch(version.Length)
                {
                    case 2:
                        // Example for 10.10
                        return new Version(int.Parse(version[0].Trim()), int.Parse(version[1].Trim()), 0);
                    case 3:
                        // Example for 10.10.1
                        return new Version(int.Parse(version[0].Trim()), int.Parse(version[1].Trim()), int.Parse(version[2].Trim()));
                    default:
                        // unexpected
                        break;
                }
                return new Version(10, 0, 0);
            }
        }

        public UInt16 PlatformID
        {
            get
            {
                // The minor version goes in the low bits, e.g. 10.10 gives 0xE000 | 10 = 0xE00A.
                return (UInt16)(0xE000 | PlatformVersion.Minor);
            }
        }


        public string PlatformVersionName
        {
            get
            {
                // Only the minor number is checked, so the major version plays no part in choosing
                // a name.
                switch (PlatformVersion.Minor)
                {
                    case 6:     // Mac OSX version 10.6
                        return "Mac OSX 10.6 Snow Leopard";
                    case 7:     // Mac OSX version 10.7
                        return "Mac OSX 10.7 Lion";
                    case 8:     // Mac OSX version 10.8
                        return "Mac OSX 10.8 Mountain Lion";
                    case 9:     // Mac OSX version 10.9
                        return "Mac OSX 10.9 Mavericks";
                    case 10:    // Mac OSX version 10.10
                        return "Mac OSX 10.10 Yosemite";
                    default:
                        return PlatformName;
                }
            }
        }

        public string FullyQualifiedDomainName
        {
            get
            {
                return Dns.GetHostName();
            }
        }

        public string MACAddresses
        {
            get
            {
                // Joins every interface's hardware address with commas, whatever its state; an
                // interface without one adds an empty entry.
                string sMACs = "";
                foreach (var nic in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (sMACs.Length > 0)
                        sMACs += ",";
                    sMACs += nic.GetPhysicalAddress().ToString();
                }
                return sMACs;
            }
        }

        public int SessionId
        {
            get
            {
                try
                {
                    // Platforms that do not support session IDs report 0 instead of throwing.
                    return Process.GetCurrentProcess().SessionId;
                }
                catch (NotSupportedException)
                {
                    return 0;
                }
                catch (NotImplementedException)
                {
                    return 0;
                }
            }
        }

        public bool IsDCReachable
        {
            get
            {
                return false;
            }
        }

        public IWebProxyConfiguration WebProxyConfiguration
        {
            get
            {
                return new WebProxyConfiguration();
            }
        }

        public string IPv4Address
        {
            get
            {
                string strIP = "";
                foreach (var nic in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
                {
                    if ((nic.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up) ||
                        (nic.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Testing))
                    {
                        foreach (var ip in nic.GetIPProperties().UnicastAddresses)
                        {
                            if (ip.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                            {
                                if (!ip.Address.Equals(new IPAddress(new byte[] {127,0,0,1})))
                                {
                                    strIP = ip.Address.ToString();
                                    break;
                                }
                            }
                        }
                    }

                    // If we found a value then stop looking
                    if (strIP != "")
                        break;
                }
                return strIP;
            }
        }


        public void GetConnectionNegotiatorEncryptionKeyLengths(out uint Min, out uint Max, out uint Desired)
        {
            Min = 512;
            Max = 1024;
            Desired = 1024;
        }

        public string ClientUniqueCode
        {
            get
            {
                // The code is created once per instance under the lock and is not stored anywhere,
                // so another PrxPlatformInfoMac instance produces another code.
                lock (clientUniqueCodeCachedSync)
                {
                    if (string.IsNullOrEmpty(clientUniqueCodeCached))
                        clientUniqueCodeCached = CreateRandomizedString(30);
                    return clientUniqueCodeCached;
                }
            }
        }

        // Variables for the ClientUniqueCode Property cache
        private string clientUniqueCodeCached = null;
        private object clientUniqueCodeCachedSync = new object();

        // Create a random string of specified length suitable for a Client unique ID
        private string CreateRandomizedString(int nLength)
        {
            var provider = new RNGCryptoServiceProvider();
            // Rounds up to whole groups of three bytes, so Base64 needs no '=' padding. For 30: 3
            // * ((30 + 3) / 4) = 24 bytes, encoded as 32 characters, so the result may be longer
            // than nLength.
            var byteArray = new byte[3 * ((nLength + 3) / 4)];
            provider.GetBytes(byteArray);
            return Convert.ToBase64String(byteArray);
        }
    }


    public class WebProxyConfiguration : IWebProxyConfiguration
    {
        public WebProxyConfiguration()
        {
        }

        /// <summary>
        /// Always returns an empty list and never calls Callback; the last-method methods below
        /// store nothing, and the getter returns null.
        /// </summary>
        public ProxyServerDef[] GetWebProxiesForUrl(Uri Url, ProxyListCompleteHandler Callback)
        {
            return new ProxyServerDef[0];
        }

        public void SetLastConnectMethodForUrl(Uri TargetUrl, ProxyServerDef ProxyServer)
        {
        }
        public ProxyServerDef GetLastConnectMethodForUrl(Uri TargetUrl)
        {
            return null;
        }
        public void ClearConnectMethodCache()
        {
        }
    }
}
