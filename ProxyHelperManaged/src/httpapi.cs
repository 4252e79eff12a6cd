/*
 * Declares managed copies of HTTP Server API configuration enums and structs.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using System.Runtime.InteropServices;

using Proxy.Log;


namespace ProxyHelperManaged
{
    // Define the managed code wrappers for C++ native methods.
    public enum HTTP_SERVICE_CONFIG_ID
    {
        /// <summary>
        /// Members count up from 0 and must keep the native order, since the numeric value is what
        /// crosses to native code.
        /// </summary>
        HttpServiceConfigIPListenList = 0,
        HttpServiceConfigSSLCertInfo,
        HttpServiceConfigUrlAclInfo,
        HttpServiceConfigTimeout,
        HttpServiceConfigCache,
        HttpServiceConfigSslSniCertInfo,
        HttpServiceConfigMax
    }

    enum HTTP_SERVICE_CONFIG_QUERY_TYPE
    {
        HttpServiceConfigQueryExact = 0,
        HttpServiceConfigQueryNext,
        HttpServiceConfigQueryMax
    }

    /// <summary>
    /// Sequential layout keeps the fields in declared order, so the struct matches its native
    /// counterpart.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct HTTP_SERVICE_CONFIG_URLACL_SET
    {
        public HTTP_SERVICE_CONFIG_URLACL_KEY KeyDesc;
        public HTTP_SERVICE_CONFIG_URLACL_PARAM ParamDesc;
    }

    [StructLayout(LayoutKind.Sequential)]
    struct HTTP_SERVICE_CONFIG_URLACL_QUERY
    {
        public HTTP_SERVICE_CONFIG_QUERY_TYPE QueryDesc;
        public HTTP_SERVICE_CONFIG_URLACL_KEY KeyDesc;
        public uint dwToken;  
    }
}
