namespace ProxyDbHelper
{
    /// <summary>
    /// Where the on-demand applications are fetched from; the number is what is stored. From the
    /// products' public web site (ReadHeader, chosen with a self-signed certificate), or from the
    /// local web server through the Web Console (ReadLogin).
    /// </summary>
    public enum OnDemandApplicationAccessType
    {
        FROM_PRODUCTS = 0,
        ReadHeader = FROM_PRODUCTS,
        FROM_LOCAL_WEB_SERVER = 1,
        OnDemandViaWebConsole = FROM_LOCAL_WEB_SERVER,
        ReadLogin = FROM_LOCAL_WEB_SERVER
    }
}
