/*
 * Turns a string into a lowercase hex digest: GetMd5Hash encodes it as UTF-8, hashes the bytes
 * with the MD5Managed instance made in the constructor, and writes two hex digits per byte.
 */
using Proxy.Common.Utils;
using System.Text;

namespace Proxy.SDK
{
    public class CommonHelper
    {
        MD5Managed hasher;

        public CommonHelper()
        {
            hasher = new MD5Managed();
        }

        public string GetMd5Hash(string input)
        {
            byte[] data = hasher.ComputeHash(Encoding.UTF8.GetBytes(input));
            StringBuilder sBuilder = new StringBuilder();
            for (int i = 0; i < data.Length; ++i)
            {
                sBuilder.Append(data[i].ToString("x2"));
            }
            return sBuilder.ToString();
        }
    }
}
