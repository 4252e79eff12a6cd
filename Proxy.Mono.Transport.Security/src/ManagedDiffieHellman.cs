/*
 * Performs a finite-field Diffie-Hellman exchange with BigInteger. Init takes the big-endian prime
 * and generator and picks the private-value size, CreateKeyExchange draws the private value x and
 * returns g^x mod p, and DecryptKeyExchange raises the peer's public value to x to get the shared
 * secret. The initialized and keyCreated flags require that order. Values cross the interface as
 * unsigned big-endian bytes padded to the prime's byte length.
 */
using System;
using System.Numerics;
using System.Security.Cryptography;

namespace Proxy.Mono.Transport.Security
{
    /// <summary>
    /// Diffie-Hellman in managed code (System.Numerics.BigInteger); used when no native
    /// implementation is given.
    /// </summary>
    internal class ManagedDiffieHellman : IDiffieHellmanPrx, IDisposable
    {
        BigInteger p;
        BigInteger g;
        int privateBits;
        BigInteger x;
        bool initialized;
        bool keyCreated;

        public bool Init(byte[] p, byte[] g, int l)
        {
            if (p == null || g == null || p.Length == 0 || g.Length == 0)
            {
                return false;
            }

            this.p = FromBigEndian(p);
            this.g = FromBigEndian(g);
            // Rejects primes below 5 and any generator outside [2, p-2].
            if (this.p < 5 || this.g < 2 || this.g >= this.p - 1)
            {
                return false;
            }

            // Example: a 256-byte prime gives primeBits 2048; l of 0 gives 512, l of 100 is raised
            // to 160, and l of 4096 is cut to 2047.
            int primeBits = p.Length * 8;
            // A private value shorter than 160 bits or longer than the prime is not used.
            privateBits = (l <= 0) ? Math.Min(primeBits - 1, 512) : Math.Max(160, Math.Min(l, primeBits - 1));
            initialized = true;
            keyCreated = false;
            return true;
        }

        public byte[] CreateKeyExchange()
        {
            if (!initialized)
            {
                throw new InvalidOperationException("Session is not initialized.");
            }

            // Example: privateBits 2047 gives a 256-byte buffer with extraBits 1, so the mask 0x7F
            // clears the top bit and x stays below 2^2047.
            byte[] random = new byte[(privateBits + 7) / 8];
            using (var rng = RandomNumberGenerator.Create())
            {
                // Draws again until x is at least 2, so x is never 0 or 1.
                do
                {
                    rng.GetBytes(random);
                    int extraBits = random.Length * 8 - privateBits;
                    random[0] &= (byte)(0xFF >> extraBits);
                    x = FromBigEndian(random);
                }
                while (x < 2);
            }
            keyCreated = true;
            // Padding to the prime's byte length keeps the public value a fixed size however many
            // leading zero bits it has.
            return ToBigEndian(BigInteger.ModPow(g, x, p), ByteLength(p));
        }

        public byte[] DecryptKeyExchange(byte[] keyEx)
        {
            if (!keyCreated)
            {
                throw new InvalidOperationException("Session is not initialized.");
            }

            BigInteger y = FromBigEndian(keyEx);
            // The peer's value must lie in [2, p-2]; anything else gives a guessable secret.
            if (y < 2 || y > p - 2)
            {
                throw new CryptographicException("Bad Diffie-Hellman public value.");
            }
            // The secret is padded to the prime's length like the public value, so both sides get
            // byte strings of equal length for the same number.
            return ToBigEndian(BigInteger.ModPow(y, x, p), ByteLength(p));
        }

        public void Dispose()
        {
            // After this, DecryptKeyExchange throws until CreateKeyExchange runs again; the values
            // set by Init stay.
            x = BigInteger.Zero;
            keyCreated = false;
        }

        static int ByteLength(BigInteger value)
        {
            // Length 0 asks for no padding, so this is the minimal unsigned byte count of value.
            return ToBigEndian(value, 0).Length;
        }

        internal static BigInteger FromBigEndian(byte[] bytes)
        {
            // BigInteger reads little-endian two's complement: reverse and add a zero sign byte.
            byte[] little = new byte[bytes.Length + 1];
            for (int i = 0; i < bytes.Length; i++)
            {
                little[i] = bytes[bytes.Length - 1 - i];
            }
            return new BigInteger(little);
        }

        /// <summary>
        /// Unsigned big-endian bytes, left-padded with zeros to length (when longer than needed).
        /// </summary>
        internal static byte[] ToBigEndian(BigInteger value, int length)
        {
            // ToByteArray is little-endian two's complement and may end in a zero sign byte.
            // Trailing zeros are trimmed but one byte is always kept. Example: 255 gives FF 00,
            // trimmed to FF, returned as 00 FF when length is 2.
            byte[] little = value.ToByteArray();
            int n = little.Length;
            while (n > 1 && little[n - 1] == 0)
            {
                n--;
            }
            int size = Math.Max(n, length);
            byte[] big = new byte[size];
            for (int i = 0; i < n; i++)
            {
                big[size - 1 - i] = little[i];
            }
            return big;
        }
    }
}
