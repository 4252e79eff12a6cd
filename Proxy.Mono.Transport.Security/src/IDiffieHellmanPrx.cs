namespace Proxy.Mono.Transport.Security
{
    /// <summary>
    /// One side of a Diffie-Hellman key agreement. Numbers travel as unsigned big-endian bytes
    /// (the OpenSSL convention, which 055's native implementation follows).
    /// </summary>
    public interface IDiffieHellmanPrx
    {
        /// <summary>
        /// Sets the group: prime p, generator g, and the length in bits of the private value.
        /// Returns false when the group can't be used.
        /// </summary>
        bool Init(byte[] p, byte[] g, int l);

        /// <summary>
        /// Creates the private value and returns the public one, g^x mod p.
        /// </summary>
        byte[] CreateKeyExchange();

        /// <summary>
        /// Takes the peer's public value and returns the shared secret, peer^x mod p.
        /// </summary>
        byte[] DecryptKeyExchange(byte[] keyEx);
    }

    public interface IDiffieHellmanPrxFactory
    {
        IDiffieHellmanPrx Create();
    }
}
