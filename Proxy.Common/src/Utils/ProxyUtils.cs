/*
 * Static helpers that turn enum and status values into display text and parse account names,
 * "protocol|port" strings and hex ids. They also check IP addresses and key patterns, encode and
 * escape text, hash with MD5, and pick the client address behind proxies. Few methods call each
 * other: FAILED uses SUCCEEDED, ValidateUniqueId uses ValidateAccountIdValue, and GetMd5Hash uses
 * the Hasher property. The only shared state is the lazily created MD5 object, guarded by syncObj
 * when it is built and during every hash.
 */
using static Proxy.Log.LogManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Text.Encodings.Web;
using Proxy.Common.Enums;
using ProxySDKv10;
using UserCategoryEnum = ProxySDKv10.UserCategoryEnum;
using ProxyAccountType = Proxy.Common.Enums.ProxyAccountType;

namespace Proxy.Common.Utils
{
    /// <summary>
    /// Every member is static, so instances carry no state.
    /// </summary>
    public class ProxyUtils
    {
        /// <summary>
        /// Lock object used when the hasher is first created and while it computes a hash.
        /// </summary>
        private static object syncObj = new Object();
        /// <summary>
        /// Null until Hasher is first read, then reused for every hash.
        /// </summary>
        private static MD5Managed hasher;

        /// <summary>
        /// A global MD5 hashing object
        /// </summary>
        public static MD5Managed Hasher
        {
            // Double-checked locking: the outer test skips the lock once the hasher exists, and
            // the inner one stops two threads that both saw null from each building one.
            get
            {
                if (hasher == null)
                {
                    lock (syncObj)
                    {
                        if (hasher == null)
                        {
                            hasher = new MD5Managed();
                        }
                    }
                }
                return hasher;
            }
        }

        #region Public Methods

        /// <summary>
        /// Any category not listed, including values outside the enum, gives "Unknown".
        /// </summary>
        public static string GetUserCategoryDisplay(UserCategoryEnum UserCategory)
        {
            switch (UserCategory)
            {
                case UserCategoryEnum.usercatAdministrator:
                    return "Administrative";
                case UserCategoryEnum.usercatMaster:
                    return "Master";
                case UserCategoryEnum.usercatPersonal:
                    return "Personal";
                case UserCategoryEnum.usercatSystem:
                    return "System";
                case UserCategoryEnum.usercatLimitedAdmin:
                    return "Limited Administrator";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// Only user and group get labels; acctypeInvalid, acctypeUnknown and OtherUserAccount (2)
        /// all give "Unknown".
        /// </summary>
        public static string GetAccountTypeDisplay(ProxyAccountType accountType)
        {
            switch (accountType)
            {
                case ProxyAccountType.acctypeUser:
                    return "User";
                case ProxyAccountType.acctypeGroup:
                    return "Group";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// '@' is tested before '\', and a separator at index 0 counts as absent because the test
        /// needs an index above zero. Both forms put the first piece in uName: "jdoe@corp" gives
        /// name "jdoe" and domain "corp", and "corp\jdoe" gives name "corp" and domain "jdoe". Only
        /// the second piece is kept, so "a@b@c" gives domain "b"; a null name throws.
        /// </summary>
        public static void ParseUserName(string accountName, out string uName, out string uDomain)
        {
            if (accountName.IndexOf("@") > 0)
            {
                uName = accountName.Split('@')[0];
                uDomain = accountName.Split('@')[1];
            }
            else if (accountName.IndexOf('\\') > 0)
            {
                uName = accountName.Split('\\')[0];
                uDomain = accountName.Split('\\')[1];
            }
            else
            {
                uName = accountName;
                uDomain = string.Empty;
            }
        }

        /// <summary>
        /// Reads the number after the first '|', as hex when it holds "0x": "tcp|5631" and
        /// "tcp|0x15FF" both give 5631. Null input, no '|', or '|' at index 0 gives 0; a
        /// non-numeric port makes Convert throw.
        /// </summary>
        public static int GetPort(string protocol)
        {
            if (protocol == null)
            {
                return 0;
            }
            if (protocol.IndexOf('|') <= 0)
            {
                return 0;
            }
            return protocol.Split('|')[1].IndexOf("0x") < 0 ? Convert.ToInt32(protocol.Split('|')[1]) : Convert.ToInt32(protocol.Split('|')[1], 16);
        }

        /// <summary>
        /// Companion to GetPort: returns the text before the first '|', or the whole string when
        /// there is none or it starts with '|'; null gives an empty string.
        /// </summary>
        public static string GetProtocol(string protocol)
        {
            if (protocol == null)
            {
                return string.Empty;
            }
            return protocol.IndexOf('|') <= 0 ? protocol : protocol.Split('|')[0];
        }

        /// <summary>
        /// Parses hex, so "1f" gives 31 and "" gives 0. Any failure, including a null id, returns
        /// the current time as a UTC file time instead of throwing.
        /// </summary>
        public static long ConvertIdToLong(string hexId)
        {
            try
            {
                return (hexId.Equals(string.Empty)) ? 0 : Convert.ToInt64(hexId, 16);
            }
            catch (Exception)
            {
                return DateTime.Now.ToFileTimeUtc();
            }
        }

        /// <summary>
        /// Lowercase hex without padding: 31 gives "1f" and -1 gives the two's-complement
        /// "ffffffffffffffff".
        /// </summary>
        public static string ConvertIdToHex(long id)
        {
            try
            {
                return id.ToString("x").ToLower();  //get the hexidecimal value of database identity int value
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Requires exactly three dots, no leading '0' and no "0x" before TryParse is tried. These
        /// checks reject the short forms with fewer parts that TryParse would otherwise accept, and
        /// any text starting with '0'. A null string throws.
        /// </summary>
        public static bool IsValidIPV4Address(string ipAddress)
        {
            // Requirement to exclude any IPV4 address that has 0, 1 or 2 dots in the address.
            // Well formed IPV4 addresses will have 3 dots
            if (ipAddress.IndexOf('.') == -1)
                return false;

            if (ipAddress.IndexOf('.') != -1)
            {
                if (ipAddress.Count(c => c == '.') != 3)
                    return false;
            }

            // Exclude any IPV4 address starting with 0
            // 0 could be converted to 0.0.0.0
            if (ipAddress.StartsWith("0"))
                return false;

            // Exclude addresses written in hexadecimal notation
            if (ipAddress.IndexOf("0x") != -1)
                return false;

            // Check IPV4 string is valid or not
            IPAddress ip;
            if (IPAddress.TryParse(ipAddress, out ip))
            {
                // An IPv4-mapped IPv6 string (::ffff: followed by a dotted quad) has three dots
                // and parses, but as InterNetworkV6, so it is rejected here.
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Needs a colon and refuses any '%' scope suffix, so a scoped link-local address fails
        /// even though TryParse reads it. A null string throws at the first IndexOf, outside the
        /// try.
        /// </summary>
        public static bool IsValidIPV6Address(string ipAddress)
        {
            if (ipAddress.IndexOf(":") == -1 || ipAddress.IndexOf("%") != -1)
            {
                return false;
            }

            try
            {
                IPAddress ip;
                if (IPAddress.TryParse(ipAddress, out ip))
                {
                    if (ip.AddressFamily == AddressFamily.InterNetworkV6)
                        return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                SymeVio.WriteWarning("ProxyUtils::IsValidIPV6Address - Error evaluating IPV6 address, input{0}", ipAddress);
                SymeVio.WriteException(ex);

                return false;
            }
        }


        /// <summary>
        /// Each of " * / : &lt; &gt; ? \ | becomes '-', so "PC:01/A" turns into "PC-01-A"; other
        /// characters pass through, and null or empty input comes back unchanged.
        /// </summary>
        public static string StationFileName(string inVal)
        {
            string sRetVal = inVal;

            if (!string.IsNullOrEmpty(inVal))
            {
                StringBuilder sId = new StringBuilder();
                foreach (char chr in inVal.ToCharArray())
                {
                    switch (chr)
                    {
                        case '\"':
                        case '*':
                        case '/':
                        case ':':
                        case '<':
                        case '>':
                        case '?':
                        case '\\':
                        case '|':
                            sId.Append('-');
                            break;
                        default:
                            sId.Append(chr);
                            break;
                    }
                }

                sRetVal = sId.ToString();
            }

            return sRetVal;
        }

        /// <summary>
        /// Wraps '_', '%' and space in brackets and turns '[' into "[[]", so "50% off" becomes
        /// "50[%][ ]off". '[' must be replaced first; otherwise the brackets added later would be
        /// escaped again, turning "[_]" into "[[]_]".
        /// </summary>
        public static string EscapeInputString(string inVal)
        {
            string sRetVal = inVal;

            if (!string.IsNullOrEmpty(inVal))
            {
                sRetVal = sRetVal.Replace("[", "[[]");
                sRetVal = sRetVal.Replace("_", "[_]");
                sRetVal = sRetVal.Replace("%", "[%]");
                sRetVal = sRetVal.Replace(" ", "[ ]");
            }

            return sRetVal;
        }

        /// <summary>
        /// Same four replacements in the same order as EscapeInputString, so both return identical
        /// results.
        /// </summary>
        public static string EscapeInputStringQuery(string inVal)
        {
            string sRetVal = inVal;

            if (!string.IsNullOrEmpty(inVal))
            {
                sRetVal = sRetVal.Replace("[", "[[]");
                sRetVal = sRetVal.Replace("_", "[_]");
                sRetVal = sRetVal.Replace("%", "[%]");
                sRetVal = sRetVal.Replace(" ", "[ ]");
            }

            return sRetVal;
        }

        /// <summary>
        /// Any value outside HostService, such as 0, gives an empty string rather than "Unknown".
        /// </summary>
        public static string ServiceDisplay(HostService enumService)
        {
            switch (enumService)
            {
                case HostService.hostserviceAD:
                    return "Remote Management";
                case HostService.hostserviceCH:
                    return "Chat";
                case HostService.hostserviceCL:
                    return "Clipboard";
                case HostService.hostserviceFT:
                    return "File Transfer";
                case HostService.hostserviceRC:
                    return "Remote Control";
                case HostService.hostserviceRP:
                    return "Remote Printing";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// HTML-encodes with HtmlEncoder.Default, so "&lt;b&gt;" becomes "&amp;lt;b&amp;gt;"; null
        /// and empty are returned as they are.
        /// </summary>
        public static string EncodeString(string input)
        {
            return string.IsNullOrEmpty(input) ? input : HtmlEncoder.Default.Encode(input);
        }

        /// <summary>
        /// Backslashes are doubled first so that the ones added before '"' and ''' are not doubled
        /// again; "it's" becomes "it\'s".
        /// </summary>
        public static string EscapeString(string input)
        {
            return string.IsNullOrEmpty(input) ? input : input.Replace(@"\", @"\\").Replace(@"""", @"\""").Replace(@"'", @"\'");
        }

        /// <summary>
        /// Decode html-encoded text to plain text.
        /// </summary>
        /// <param name="input">Html-encoded input to be decoded</param>
        /// <returns></returns>
        public static string DecodeString(string input)
        {
            // Reverses HTML encoding, turning "&lt;b&gt;" back into "<b>".
            return HttpUtility.HtmlDecode(input);
        }

        /// <summary>
        /// With a '%' present the value is URL-decoded as UTF-8 before HTML decoding, so
        /// "a%26amp%3Bb" becomes "a&amp;amp;b" and then "a&amp;b". Without '%' only HTML decoding
        /// runs, and '+' is left as it is.
        /// </summary>
        public static string DecodeInput(string val)
        {
            if (!string.IsNullOrEmpty(val))
            {
                return (val.IndexOf("%") != -1)
                    ? HttpUtility.HtmlDecode(HttpUtility.UrlDecode(val, Encoding.UTF8))
                    : HttpUtility.HtmlDecode(val);
            }

            return val;
        }

        /// <summary>
        /// URL-encodes first and then HTML-encodes the result, the reverse of DecodeInput's order;
        /// "a&amp;b" becomes "a%26b".
        /// </summary>
        public static string EncodeInput(string val)
        {
            return HttpUtility.HtmlEncode(HttpUtility.UrlEncode(val));
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of the input and returns 32 lowercase hex characters. A null
        /// input throws while the bytes are read.
        /// </summary>
        public static string GetMd5Hash(string input)
        {
            byte[] data;
            // Serializes use of the one shared hasher. On first use, reading Hasher here takes
            // syncObj a second time, which works because a thread can re-enter a lock it already
            // holds.
            lock (syncObj)
            {
                data = Hasher.ComputeHash(Encoding.UTF8.GetBytes(input));
            }

            StringBuilder sBuilder = new StringBuilder();

            for (int i = 0; i < data.Length; i++)
            {
                // "x2" pads each byte to two digits, so byte 10 becomes "0a" and the length stays
                // at 32.
                sBuilder.Append(data[i].ToString("x2"));
            }

            return sBuilder.ToString();
        }

        /// <summary>
        /// Uses the current culture; dateTimeFormat follows DateTime.ToString rules, for example
        /// "yyyy-MM-dd".
        /// </summary>
        public static string ToDateTimeString(DateTime dt, string dateTimeFormat)
        {
            return dt.ToString(dateTimeFormat);
        }

        /// <summary>
        /// Joins with a bare comma: {"a","b"} gives "a,b", and an empty array gives "".
        /// </summary>
        public static string ConvertToCommaDelStr(string[] strArray)
        {
            return (string.Join(",", strArray));
        }

        public static string TrimUrlScheme(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                return path.StartsWith("https", StringComparison.CurrentCultureIgnoreCase) ? path.Substring(5) :
                       path.StartsWith("http", StringComparison.CurrentCultureIgnoreCase) ? path.Substring(4) : path;
            }
            return path;
        }

        /// <summary>
        /// Text before the first '=': "Dept=Sales" gives "Dept". Input without '=' comes back
        /// whole, including null.
        /// </summary>
        public static string ExtractTagName(string input)
        {
            if (!string.IsNullOrEmpty(input) && input.IndexOf("=", 0) != -1)
                return input.Split('=')[0];

            return input;
        }

        /// <summary>
        /// Everything after the first '=', so later '=' signs stay in the value: "a=b=c" gives
        /// "b=c". Unlike ExtractTagName, input without '=' gives "".
        /// </summary>
        public static string ExtractTagValue(string input)
        {
            if (!string.IsNullOrEmpty(input) && input.IndexOf("=", 0) != -1)
                return input.Substring(input.IndexOf("=", 0) + 1);

            return string.Empty;
        }

        /// <summary>
        /// True only for one or more letters, digits, braces, '=', '_' or '-'; a null key makes
        /// Regex.IsMatch throw.
        /// </summary>
        public static bool ValidateKeyPattern(string keyVal)
        {
            return Regex.IsMatch(keyVal, @"^[A-Za-z0-9{}=_\-]+$");
        }

        /// <summary>
        /// A CIDR range with '/' or a bracketed IPv6 address passes; a space, comma or empty string
        /// fails.
        /// </summary>
        public static bool ValidateNetworksValue(string networkValue)
        {
            // Accepted characters in IP/Network name lies with-in class [AlphaNumeric[]%():./] and
            // SID value start with (S- ends with hexadecimal number) which is also lies with in class [AlphaNumeric[]%():./] 
            return Regex.IsMatch(networkValue, @"^[\[\]A-Za-z0-9/():.%]+$");
        }

        /// <summary>
        /// Letters and digits only, at least one: "abc1" passes and "abc-1" fails.
        /// </summary>
        public static bool ValidateHostedSubscriptionName(string subscriptionName)
        {
            return Regex.IsMatch(subscriptionName, @"^[A-Za-z0-9]+$");
        }

        /// <summary>
        /// For target "gwy", a leading "False" or "True" (in any case) is dropped with the one
        /// character after it, and the rest must be letters, digits or '-'; "True|ab-12" checks
        /// "ab-12". For "hst", an id containing '|' must split into exactly three parts, and only
        /// the middle part is checked. Targets are matched case-sensitively; any other target, or
        /// an empty id or target, gives false.
        /// </summary>
        public static bool ValidateUniqueId(string uniqueId, string target)
        {
            if (string.IsNullOrEmpty(uniqueId) || string.IsNullOrEmpty(target))
            {
                return false;
            }

            if (target.Equals("gwy"))
            {
                if (uniqueId.StartsWith("False", StringComparison.CurrentCultureIgnoreCase))
                    return ValidateAccountIdValue(uniqueId.Substring(6));

                if (uniqueId.StartsWith("True", StringComparison.CurrentCultureIgnoreCase))
                    return ValidateAccountIdValue(uniqueId.Substring(5));

                return (!string.IsNullOrEmpty(uniqueId) && ValidateAccountIdValue(uniqueId));
            }

            if (target.Equals("hst"))
            {
                if (uniqueId.Contains("|"))
                {
                    string[] unique = uniqueId.Split('|');
                    if (unique.Length != 3)
                    {
                        return false;
                    }

                    return ValidateAccountIdValue(unique[1]);
                }

                return (ValidateAccountIdValue(uniqueId));
            }

            return false;
        }

        /// <summary>
        /// Shared check: one or more letters, digits or hyphens.
        /// </summary>
        private static bool ValidateAccountIdValue(string accountId)
        {
            return Regex.IsMatch(accountId, @"^[A-Za-z0-9\-]+$");
        }

        /// <summary>
        /// Walks the hops from the directly connected peer outward. It skips trusted devices, also
        /// skips the hop right after a trusted one when that hop is on the local network, and
        /// returns the first other address. With forwarded "A, B", a trusted remote R and a local
        /// B, both R and B are skipped and A is returned. On an unexpected error, whatever was
        /// chosen so far is returned, which may be empty.
        /// </summary>
        public static string EvaluateClientIpAddress(string xForwardedFor, string remoteAddr, string netAddrList, string netAddrExcepList, string trustedDeviceList)
        {
            string clientIpAddress = string.Empty;
            string prxAgentIpAddr = string.Empty;
            bool bContinue = false;
            bool bIsTrustedDevice = false;
            bool bIsLocalNetwork = false;
            try
            {
                SymeVio.WriteInfo("ProxyUtils::EvaluateClientIpAddress - xForwardedFor: {0}, remoteAddr: {1}, netAddrList: {2}, netAddrExcepList: {3}, trustedDeviceList: {4}",
                                 xForwardedFor, remoteAddr, netAddrList, netAddrExcepList, trustedDeviceList);
                if (String.IsNullOrEmpty(xForwardedFor))
                {
                    SymeVio.WriteInfo("ProxyUtils::EvaluateClientIpAddress - empty xForwardedFor value, selecting remoteAddr as ClientIpAddress");
                    clientIpAddress = remoteAddr;
                }
                else
                {
                    IProxyNetworkUtilities proxyNetUtils = new ProxyNetworkUtilities();
                    // remoteAddr is appended and the list reversed so the walk starts at the
                    // nearest hop and moves toward the originating client.
                    string ipAddresses = string.Concat(xForwardedFor, ",", remoteAddr);
                    SymeVio.WriteInfo("ProxyUtils::EvaluateClientIpAddress - IPAddresslist before reversing {0}", ipAddresses);
                    List<string> ipAddressList = new List<string>(ipAddresses.Split(',').Select(s => s.Trim()));
                    ipAddressList.Reverse();
                    foreach (string ipAddress in ipAddressList)
                    {
                        string ipAddr;
                        // Strips ports: "[v6]:port" keeps the bracketed part and text with exactly
                        // one ':' is taken as IPv4:port, while text with several colons is a bare
                        // IPv6 address and is kept whole.
                        if (ipAddress.StartsWith("["))
                            ipAddr = ipAddress.Substring(1, ipAddress.IndexOf("]") - 1);
                        else if (ipAddress.Count(c => c.Equals(char.Parse(":"))) == 1)
                            ipAddr = ipAddress.Substring(0, ipAddress.IndexOf(":"));
                        else
                            ipAddr = ipAddress;

                        // Reset for each hop so the previous address's results can't carry over.
                        bIsTrustedDevice = false;
                        bIsLocalNetwork = false;
                        try
                        {
                            bIsTrustedDevice = proxyNetUtils.EvaluateLocalNetworkAddressWithExceptions(ipAddr, trustedDeviceList, string.Empty) != 0;
                        }
                        catch (Exception)
                        {
                            SymeVio.WriteWarning("ProxyUtils::EvaluateClientIpAddress");
                            SymeVio.WriteWarning(string.Format("EvaluateLocalNetworkAddressWithExceptions threw exception for IpAddress{0} with TrustedDeviceList {1}",
                                                              ipAddr,
                                                              trustedDeviceList));
                            // A hop the trusted check can't evaluate is skipped, and bContinue and
                            // the remembered agent stay as they were.
                            continue;
                        }
                        // If the direct peer isn't trusted, the forwarded values are ignored and
                        // the peer itself is the client.
                        if (ipAddr.Equals(remoteAddr) && !bIsTrustedDevice)
                        {
                            clientIpAddress = ipAddr;
                            break;
                        }
                        // A trusted hop is kept as a fallback and marks the next hop for the
                        // local-network test.
                        if (bIsTrustedDevice)
                        {
                            bContinue = true;
                            prxAgentIpAddr = ipAddr;
                            continue;
                        }
                        // Only a hop straight after a trusted one gets the local-network test; any
                        // other untrusted hop is taken as the client at once.
                        if (bContinue)
                        {
                            bContinue = false;
                        }
                        else
                        {
                            clientIpAddress = ipAddr;
                            break;
                        }

                        try
                        {
                            bIsLocalNetwork = proxyNetUtils.EvaluateLocalNetworkAddressWithExceptions(ipAddr, netAddrList, netAddrExcepList) != 0;
                        }
                        catch (Exception)
                        {
                            SymeVio.WriteWarning("ProxyUtils::EvaluateClientIpAddress");
                            SymeVio.WriteWarning(string.Format("EvaluateLocalNetworkAddressWithExceptions threw exception for IpAddress{0} with LocalNetworkAddress {1} & LocalNetworkAddressException {2}",
                                                              ipAddr,
                                                              netAddrList,
                                                              netAddrExcepList));
                            continue;
                        }
                        // A local hop is treated as another relay and kept as a fallback;
                        // bContinue is already cleared, so the next untrusted hop is taken
                        // directly.
                        if (!bIsLocalNetwork)
                        {
                            clientIpAddress = ipAddr;
                            break;
                        }
                        else
                        {
                            prxAgentIpAddr = ipAddr;
                            continue;
                        }

                    }
                    // If every hop was skipped, the last remembered trusted or local hop is used,
                    // and remoteAddr after that.
                    if (string.IsNullOrEmpty(clientIpAddress) && !string.IsNullOrEmpty(prxAgentIpAddr))
                        clientIpAddress = prxAgentIpAddr;
                    if (string.IsNullOrEmpty(clientIpAddress))
                        clientIpAddress = remoteAddr;
                }
            }
            catch (Exception ex)
            {
                SymeVio.WriteWarning("ProxyUtils::EvaluateClientIpAddress");
                SymeVio.WriteException(ex);
            }

            SymeVio.WriteInfo("ProxyUtils::EvaluateClientIpAddress - Computed Client IpAddress: {0}", clientIpAddress);

            return clientIpAddress;
        }
        #region Display Method


        /// <summary>
        /// Unlisted negative values, such as hostDeletedHostRecordingID (-100), give "Transient
        /// Host Recordings", and unlisted non-negative ones give "Host".
        /// </summary>
        public static string GetTransienceDescriptionString(int transience)
        {
            switch (transience)
            {
                case (int)HostTransience.hostTransientVDIRecordingID:
                    return "Host for VDI Recordings";

                case (int)HostTransience.hostLoadTestSimulationRecordingID:
                    return "Load Test Recordings";

                case (int)HostTransience.hostHostOnDemandRecordingID:
                    return "Host on Demand Recordings";

                case (int)HostTransience.hostTerminalServicesRecordingID:
                    return "Host for Terminal Service Recordings";

                case (int)HostTransience.hostNormal:
                    return "Installed Host";

                case (int)HostTransience.hostTerminalServicesSession:
                    return "Host for RDS";

                case (int)HostTransience.hostHostOnDemand:
                    return "Session Host on Demand";

                case (int)HostTransience.hostHostOnDemandPinned:
                    return "Pinned Host on Demand";

                case (int)HostTransience.hostLoadTestSimulation:
                    return "Load Test Simulation";

                case (int)HostTransience.hostTransientVDI:
                    return "Host for VDI";
                default:
                    if (transience < 0)
                        return "Transient Host Recordings";
                    return "Host";
            }
        }

        /// <summary>
        /// When the last status came from the control connection, the Unreachable codes read "No
        /// Reverse Connection" instead. An unlisted code shows the lowercase hex of its 32-bit
        /// pattern, so -1 gives "Error 0xffffffff".
        /// </summary>
        public static string GetLastStatusString(int lastStatus, bool bLastStatusIsControlConnection)
        {
            switch (lastStatus)
            {
                case (int)LastHostStatus.Ok:
                    return "OK";
                case (int)LastHostStatus.New:
                    return "New";
                case (int)LastHostStatus.Unreachable01:
                case (int)LastHostStatus.Unreachable2C:
                case (int)LastHostStatus.Unreachable4D:
                case (int)LastHostStatus.Unreachable4E:
                case (int)LastHostStatus.Unreachable50:
                    if (!bLastStatusIsControlConnection)
                        return "Unreachable";
                    else
                        return "No Reverse Connection";
                case (int)LastHostStatus.Offline:
                    return "Offline";
                case (int)LastHostStatus.AuthError09:
                case (int)LastHostStatus.AuthError0A:
                case (int)LastHostStatus.AuthError18:
                case (int)LastHostStatus.AuthError1C:
                    return "Authentication Error";
                case (int)LastHostStatus.NotAtHome:
                    return "Not at last address";
                case (int)LastHostStatus.NoReverseConnection:
                    return "No Reverse Connection";
                case (int)LastHostStatus.ApplicationTimeout:
                    return "Application Timeout";
                default:
                    return "Error 0x" + lastStatus.ToString("x");
            }
        }
        #endregion

        /// <summary>
        /// True when bit 31 is clear, so zero and any positive value succeed and any negative code
        /// fails; widening to Int64 sign-extends, so the mask still sees the sign bit.
        /// </summary>
        public static bool SUCCEEDED(int hr)
        {
            return (((Int64)hr & 0x80000000) == 0) ? true : false;
        }

        /// <summary>
        /// Exact negation of SUCCEEDED: true only for a negative hr.
        /// </summary>
        public static bool FAILED(int hr)
        {
            return !SUCCEEDED(hr); 
        }
        #endregion
    }
}
