using System;
using Proxy.Common;
using Proxy.Common.Enums;
using Proxy.Data;
using Proxy.Entity.Common;
using Proxy.Entity.Web;
using Proxy.PrxException;
using ProxySDKv10;

namespace Proxy.SDK
{
    public class GatewayHelper : HelperBase
    {
        /// <summary>
        /// Never throws. Any failure looking up the message returns "Unknown error".
        /// </summary>
        public static string GetProxyErrorInfo(int code)
        {
            string lRetval = "Unknown error";
            try
            {
                var lErrorInfo = new ProxyErrorInfo();
                lRetval = lErrorInfo.MessageForID((uint)code);
                // CRLF line breaks are turned into spaces so the message stays on one line.
                lRetval = lRetval.Replace("\r\n", " ");
            }
            catch (Exception)
            {
            }
            return lRetval;
        }
    }
} //END NAMESPACE
