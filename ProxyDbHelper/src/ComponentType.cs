namespace ProxyInterface
{
    /// <summary>
    /// The server components, numbered as PrxComponent.ComponentType stores them.
    /// </summary>
    public enum ComponentType
    {
        PROXY_COMPONENT_PROXY_GATEWAY = 0,
        PROXY_COMPONENT_FRONTEND_WEB_SITE = 1,
        PROXY_COMPONENT_PROXY_IDENTITY_MANAGER = 2
    }
}
