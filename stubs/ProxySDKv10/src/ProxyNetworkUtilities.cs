// Stand-in for the gateway's ProxySDKv10 COM type library (the ProxyGW service), which Proxy.Common
// uses as an interop assembly: only the members Proxy.Common calls. COM cannot run under Mono, so the
// network address check is done here in managed code.
using System;
using System.Net;

namespace ProxySDKv10
{
    public interface IProxyNetworkUtilities
    {
        int EvaluateLocalNetworkAddressWithExceptions(string bstrInputIPAddress, string bstrLocalNetworkAddresses, string bstrLocalNetworkAddressExceptions);
    }

    public class ProxyNetworkUtilities : IProxyNetworkUtilities
    {
        /// <summary>
        /// 1 when the address falls in one of the local network entries and in none of the
        /// exceptions, else 0. Entries are separated by commas, semicolons or spaces; each is an
        /// address, a prefix ("10.0.0.0/8") or a range ("10.0.0.1-10.0.0.9"). A malformed address
        /// or entry throws FormatException.
        /// </summary>
        public int EvaluateLocalNetworkAddressWithExceptions(string bstrInputIPAddress, string bstrLocalNetworkAddresses, string bstrLocalNetworkAddressExceptions)
        {
            byte[] address = IPAddress.Parse(bstrInputIPAddress.Trim()).GetAddressBytes();
            return InList(address, bstrLocalNetworkAddresses) && !InList(address, bstrLocalNetworkAddressExceptions) ? 1 : 0;
        }

        static bool InList(byte[] address, string list)
        {
            foreach (string entry in (list ?? "").Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int slash = entry.IndexOf('/'), dash = entry.IndexOf('-');
                if (slash > 0)
                {
                    byte[] network = IPAddress.Parse(entry.Substring(0, slash)).GetAddressBytes();
                    int bits = int.Parse(entry.Substring(slash + 1));
                    if (network.Length == address.Length && SamePrefix(address, network, bits)) return true;
                }
                else if (dash > 0)
                {
                    byte[] low = IPAddress.Parse(entry.Substring(0, dash)).GetAddressBytes();
                    byte[] high = IPAddress.Parse(entry.Substring(dash + 1)).GetAddressBytes();
                    if (low.Length == address.Length && Compare(address, low) >= 0 && Compare(address, high) <= 0) return true;
                }
                else
                {
                    byte[] single = IPAddress.Parse(entry).GetAddressBytes();
                    if (single.Length == address.Length && Compare(address, single) == 0) return true;
                }
            }
            return false;
        }

        static bool SamePrefix(byte[] a, byte[] b, int bits)
        {
            for (int i = 0; i < a.Length && bits > 0; i++, bits -= 8)
            {
                int mask = bits >= 8 ? 0xFF : (0xFF << (8 - bits)) & 0xFF;
                if ((a[i] & mask) != (b[i] & mask)) return false;
            }
            return true;
        }

        static int Compare(byte[] a, byte[] b)
        {
            for (int i = 0; i < a.Length; i++)
                if (a[i] != b[i]) return a[i].CompareTo(b[i]);
            return 0;
        }
    }
}
