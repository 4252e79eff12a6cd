namespace Proxy.Entity.Common
{
    /// <summary>
    /// One configuration key and its value.
    /// </summary>
    public class ProxyConfig
    {
        public ProxyConfig(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; private set; }

        public string Value { get; private set; }
    }
}
