namespace Proxy.Mono.Transport.PrxNetClient
{
    /// <summary>
    /// Transport protocols a session can run over. One spelling per protocol; transports
    /// register their factories under these values with the TransportManager.
    /// </summary>
    public enum TransportProtocols
    {
        TCP = 1,
        TCP_1WAY,
        HTTP,
        HTTP_1WAY,
        SSL,
        Websockets,
        WebsocketsSecure,
        NamedPort,
        DISK
    }
}
