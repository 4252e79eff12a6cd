namespace Proxy.Mono.Utility.PrxCom
{
    /// <summary>
    /// Encodings a ProxyEncodedCert's Encoding may hold.
    /// </summary>
    public enum ProxyAllowedCertEncodings : uint
    {
        DerEncoded = 1
    }
}
