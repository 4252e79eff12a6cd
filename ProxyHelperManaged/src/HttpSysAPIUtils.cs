using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Principal;
using HttpSys;
using Proxy.Log;

namespace ProxyHelperManaged
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    struct HTTP_SERVICE_CONFIG_URLACL_KEY
    {
        public string pUrlPrefix;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    struct HTTP_SERVICE_CONFIG_URLACL_PARAM
    {
        public string pStringSecurityDescriptor;
    }

    /// <summary>
    /// The machine's HTTP.SYS URL reservations, through its configuration API (stubs/HttpSys here).
    /// Results are Win32 error codes, 0 when done.
    /// </summary>
    public class HttpSysAPIUtils
    {
        /// <summary>
        /// Reserves Url (for example "https://+:443/ws/gws/") for Account: CanListen lets it serve
        /// the URL, CanDelegate lets it hand the URL on. An existing reservation is replaced with
        /// ReplaceExisting, else the result is ERROR_ALREADY_EXISTS.
        /// </summary>
        public uint AddURL(string Url, string Account, bool CanListen, bool CanDelegate, bool ReplaceExisting)
        {
            string who = Account;
            try
            {
                who = new NTAccount(Account).Translate(typeof(SecurityIdentifier)).Value;
            }
            catch (Exception)
            {
                // no SID for the account on this machine: the reservation names the account
            }
            HTTP_SERVICE_CONFIG_URLACL_SET set = new HTTP_SERVICE_CONFIG_URLACL_SET();
            set.KeyDesc.pUrlPrefix = Url;
            set.ParamDesc.pStringSecurityDescriptor = string.Format("D:(A;;{0}{1};;;{2})", CanListen ? "GX" : "", CanDelegate ? "GW" : "", who);

            uint result = HttpApi.SetUrlAcl(set.KeyDesc.pUrlPrefix, set.ParamDesc.pStringSecurityDescriptor);
            if (result == HttpApi.ERROR_ALREADY_EXISTS && ReplaceExisting)
            {
                RemoveURL(Url);
                result = HttpApi.SetUrlAcl(set.KeyDesc.pUrlPrefix, set.ParamDesc.pStringSecurityDescriptor);
            }
            LogManager.SymeVio.WriteInfo("HTTP.SYS reservation {0} {1}: {2}", Url, set.ParamDesc.pStringSecurityDescriptor, result);
            return result;
        }

        public uint RemoveURL(string Url)
        {
            HTTP_SERVICE_CONFIG_URLACL_SET set = new HTTP_SERVICE_CONFIG_URLACL_SET();
            set.KeyDesc.pUrlPrefix = Url;
            uint result = HttpApi.DeleteUrlAcl(set.KeyDesc.pUrlPrefix);
            LogManager.SymeVio.WriteInfo("HTTP.SYS reservation {0} removed: {1}", Url, result);
            return result;
        }

        /// <summary>
        /// Adds to Found each reserved URL whose path (after scheme, host and port) is Path, ignoring
        /// case: "/ws/gws/" finds "https://+:443/ws/gws/".
        /// </summary>
        public void QueryURLsForPath(string Path, List<string> Found)
        {
            HTTP_SERVICE_CONFIG_URLACL_QUERY query = new HTTP_SERVICE_CONFIG_URLACL_QUERY();
            query.QueryDesc = HTTP_SERVICE_CONFIG_QUERY_TYPE.HttpServiceConfigQueryNext;
            string url, securityDescriptor;
            for (query.dwToken = 0; HttpApi.QueryUrlAcl(query.dwToken, out url, out securityDescriptor) == HttpApi.NO_ERROR; query.dwToken++)
            {
                int hostStart = url.IndexOf("://") + 3;
                int pathStart = url.IndexOf('/', hostStart);
                if (pathStart >= 0 && string.Equals(url.Substring(pathStart), Path, StringComparison.OrdinalIgnoreCase))
                {
                    Found.Add(url);
                }
            }
        }
    }
}
