// Stand-in for HTTP.SYS's URL reservations (the URL ACL part of httpapi.dll's
// HttpSetServiceConfiguration, HttpDeleteServiceConfiguration and HttpQueryServiceConfiguration;
// Windows only). Reservations are kept in a text file, one "prefix<TAB>security descriptor" a line:
// PROXY_HTTPSYS_URLACL names it, else <CommonApplicationData>/proxy/httpsys/urlacl.txt. The results
// are the Win32 error codes HTTP.SYS gives; prefixes are compared ignoring case, as it does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace HttpSys
{
    public static class HttpApi
    {
        public const uint NO_ERROR = 0;
        public const uint ERROR_FILE_NOT_FOUND = 2;
        public const uint ERROR_INVALID_PARAMETER = 87;
        public const uint ERROR_ALREADY_EXISTS = 183;
        public const uint ERROR_NO_MORE_ITEMS = 259;

        // "scheme://host:port/" and an optional path, always ending with "/".
        static readonly Regex Prefix = new Regex(@"^https?://[^/:]+:\d{1,5}/([^?#]*/)?$", RegexOptions.IgnoreCase);

        static string FilePath
        {
            get
            {
                return Environment.GetEnvironmentVariable("PROXY_HTTPSYS_URLACL") ??
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "proxy", "httpsys", "urlacl.txt");
            }
        }

        static List<string[]> Read()
        {
            return File.Exists(FilePath) ? File.ReadAllLines(FilePath).Where(l => l != "").Select(l => l.Split('\t')).ToList() : new List<string[]>();
        }

        static void Write(List<string[]> entries)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllLines(FilePath, entries.Select(e => e[0] + "\t" + e[1]));
        }

        public static uint SetUrlAcl(string urlPrefix, string securityDescriptor)
        {
            if (urlPrefix == null || !Prefix.IsMatch(urlPrefix) || string.IsNullOrEmpty(securityDescriptor))
            {
                return ERROR_INVALID_PARAMETER;
            }
            List<string[]> entries = Read();
            if (entries.Any(e => e[0].Equals(urlPrefix, StringComparison.OrdinalIgnoreCase)))
            {
                return ERROR_ALREADY_EXISTS;
            }
            entries.Add(new[] { urlPrefix, securityDescriptor });
            Write(entries);
            return NO_ERROR;
        }

        public static uint DeleteUrlAcl(string urlPrefix)
        {
            List<string[]> entries = Read();
            if (entries.RemoveAll(e => e[0].Equals(urlPrefix, StringComparison.OrdinalIgnoreCase)) == 0)
            {
                return ERROR_FILE_NOT_FOUND;
            }
            Write(entries);
            return NO_ERROR;
        }

        /// <summary>
        /// The reservation at Index (HttpServiceConfigQueryNext); ERROR_NO_MORE_ITEMS past the last.
        /// </summary>
        public static uint QueryUrlAcl(uint Index, out string UrlPrefix, out string SecurityDescriptor)
        {
            List<string[]> entries = Read();
            UrlPrefix = SecurityDescriptor = null;
            if (Index >= entries.Count)
            {
                return ERROR_NO_MORE_ITEMS;
            }
            UrlPrefix = entries[(int)Index][0];
            SecurityDescriptor = entries[(int)Index][1];
            return NO_ERROR;
        }
    }
}
