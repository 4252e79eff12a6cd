/*
 * Runs one anonymous Diffie-Hellman agreement per CryptoV6 instance over a fixed group, then
 * derives four HMAC-SHA256 keys from the shared secret and both public values, and hands them by
 * role to CryptoV6Stream. Calls must go CreateKeyExchange, then CompleteKeyExchange with the
 * peer's value, then CreateEncryptedStream; out of order, the last two throw
 * InvalidOperationException. The two sides must pass opposite initiator flags so that one side's
 * send keys equal the other's receive keys. The Diffie-Hellman engine comes from an optional
 * IDiffieHellmanPrxFactory, or otherwise ManagedDiffieHellman.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Proxy.Mono.Transport.Security
{
    /// <summary>
    /// The session encryption: an anonymous Diffie-Hellman key agreement, then AES-256-CBC records
    /// authenticated with HMAC-SHA256 (encrypt-then-MAC, sequence-numbered), one key pair per
    /// direction.
    /// </summary>
    public interface ICryptoV6 : IDisposable
    {
        /// <summary>
        /// Starts the key agreement and returns this side's public value, to send to the peer.
        /// </summary>
        byte[] CreateKeyExchange();

        /// <summary>
        /// Completes the agreement with the peer's public value. initiator is true on the side
        /// that opened the connection; the two sides must disagree on it.
        /// </summary>
        void CompleteKeyExchange(byte[] peerKeyExchange, bool initiator);

        /// <summary>
        /// True only between a successful CompleteKeyExchange and the next CreateKeyExchange.
        /// </summary>
        bool KeyAgreed { get; }

        /// <summary>
        /// Wraps the connection's stream: what is written is encrypted, what is read decrypted.
        /// </summary>
        Stream CreateEncryptedStream(Stream inner);
    }

    public interface ICryptoV6Factory
    {
        ICryptoV6 Create();
    }

    public class CryptoV6Factory : ICryptoV6Factory
    {
        readonly IDiffieHellmanPrxFactory diffieHellmanFactory;

        /// <summary>
        /// Uses the managed Diffie-Hellman.
        /// </summary>
        public CryptoV6Factory()
            : this(null)
        {
        }

        /// <summary>
        /// A null factory is allowed and is passed on to each CryptoV6, which then falls back to
        /// the managed engine.
        /// </summary>
        public CryptoV6Factory(IDiffieHellmanPrxFactory diffieHellmanFactory)
        {
            this.diffieHellmanFactory = diffieHellmanFactory;
        }

        public ICryptoV6 Create()
        {
            // Each call returns a fresh instance with its own agreement state, so one instance
            // serves one connection.
            return new CryptoV6(diffieHellmanFactory);
        }
    }

    public class CryptoV6 : ICryptoV6
    {
        /// <summary>
        /// The 2048-bit MODP group of RFC 3526 (group 14), generator 2.
        /// </summary>
        static readonly byte[] Prime = HexToBytes(
            "FFFFFFFFFFFFFFFFC90FDAA22168C234C4C6628B80DC1CD129024E088A67CC74020BBEA63B139B22514A08798E3404DD" +
            "EF9519B3CD3A431B302B0A6DF25F14374FE1356D6D51C245E485B576625E7EC6F44C42E9A637ED6B0BFF5CB6F406B7ED" +
            "EE386BFB5A899FA5AE9F24117C4B1FE649286651ECE45B3DC2007CB8A163BF0598DA48361C55D39A69163FA8FD24CF5F" +
            "83655D23DCA3AD961C62F356208552BB9ED529077096966D670C354E4ABC9804F1746C08CA18217C32905E462E36CE3B" +
            "E39E772C180E86039B2783A2EC07A28FB5C55DF06F4C52C9DE2BCBF6955817183995497CEA956AE515D2261898FA0510" +
            "15728E5A8AACAA68FFFFFFFFFFFFFFFF");
        static readonly byte[] Generator = { 2 };
        /// <summary>
        /// Passed to Init as the private value's length in bits.
        /// </summary>
        const int PrivateValueBits = 320;
        static readonly byte[] Salt = Encoding.ASCII.GetBytes("Proxy.CryptoV6");

        readonly IDiffieHellmanPrx diffieHellman;
        byte[] localPublic;
        /// <summary>
        /// Written by CompleteKeyExchange and read only by CreateEncryptedStream, which checks
        /// KeyAgreed first.
        /// </summary>
        byte[] sendEncryptionKey, sendMacKey, receiveEncryptionKey, receiveMacKey;

        /// <summary>
        /// With a null factory the managed Diffie-Hellman is used.
        /// </summary>
        public CryptoV6(IDiffieHellmanPrxFactory diffieHellmanFactory)
        {
            // A factory that returns null also falls back to the managed engine.
            diffieHellman = diffieHellmanFactory?.Create() ?? new ManagedDiffieHellman();
        }

        public bool KeyAgreed { get; private set; }

        public byte[] CreateKeyExchange()
        {
            // The group is set again on every call, so a second call starts a new agreement with a
            // new private value.
            if (!diffieHellman.Init(Prime, Generator, PrivateValueBits))
            {
                throw new CryptographicException("The Diffie-Hellman group was refused.");
            }
            localPublic = diffieHellman.CreateKeyExchange();
            // Clearing the flag blocks CreateEncryptedStream until this new agreement is
            // completed, even though keys from an earlier one remain in the fields.
            KeyAgreed = false;
            // A copy is returned so that changes by the caller cannot alter the value hashed later
            // in CompleteKeyExchange.
            return (byte[])localPublic.Clone();
        }

        public void CompleteKeyExchange(byte[] peerKeyExchange, bool initiator)
        {
            if (localPublic == null)
            {
                throw new InvalidOperationException("CreateKeyExchange was not called.");
            }
            if (peerKeyExchange == null || peerKeyExchange.Length == 0)
            {
                throw new CryptographicException("The peer sent no key exchange.");
            }

            byte[] secret = diffieHellman.DecryptKeyExchange(peerKeyExchange);
            // Ordering the public values by role rather than by local and peer makes both sides
            // hash the same bytes.
            byte[] initiatorPublic = initiator ? localPublic : peerKeyExchange;
            byte[] responderPublic = initiator ? peerKeyExchange : localPublic;

            // HKDF-like: extract over the secret and both public values, then one expansion per key.
            byte[] prk;
            using (var extract = new HMACSHA256(Salt))
            {
                // For example, with 256-byte secret and public values, the extract runs over 768
                // bytes and yields a 32-byte key.
                prk = extract.ComputeHash(Concat(secret, initiatorPublic, responderPublic));
            }
            // The secret and the extracted key are zeroed once they have served their purpose.
            Array.Clear(secret, 0, secret.Length);

            byte[] initiatorEncryption = Expand(prk, "initiator encryption");
            byte[] initiatorMac = Expand(prk, "initiator mac");
            byte[] responderEncryption = Expand(prk, "responder encryption");
            byte[] responderMac = Expand(prk, "responder mac");
            Array.Clear(prk, 0, prk.Length);

            // With initiator true this side sends with the initiator keys; the peer, passing
            // false, receives with those same keys.
            sendEncryptionKey = initiator ? initiatorEncryption : responderEncryption;
            sendMacKey = initiator ? initiatorMac : responderMac;
            receiveEncryptionKey = initiator ? responderEncryption : initiatorEncryption;
            receiveMacKey = initiator ? responderMac : initiatorMac;
            KeyAgreed = true;
        }

        public Stream CreateEncryptedStream(Stream inner)
        {
            if (!KeyAgreed)
            {
                throw new InvalidOperationException("No key has been agreed.");
            }
            return new CryptoV6Stream(inner, sendEncryptionKey, sendMacKey, receiveEncryptionKey, receiveMacKey);
        }

        public void Dispose()
        {
            (diffieHellman as IDisposable)?.Dispose();
        }

        static byte[] Expand(byte[] prk, string label)
        {
            using (var expand = new HMACSHA256(prk))
            {
                // The label is followed by the counter byte 1, and one HMAC block gives the full
                // 32-byte key.
                return expand.ComputeHash(Concat(Encoding.ASCII.GetBytes(label), new byte[] { 1 }));
            }
        }

        static byte[] Concat(params byte[][] parts)
        {
            int length = 0;
            foreach (byte[] part in parts)
            {
                length += part.Length;
            }
            // For parts of 3 and 2 bytes the result has 5 bytes, with the second part copied at
            // offset 3.
            byte[] all = new byte[length];
            int offset = 0;
            foreach (byte[] part in parts)
            {
                Buffer.BlockCopy(part, 0, all, offset, part.Length);
                offset += part.Length;
            }
            return all;
        }

        static byte[] HexToBytes(string hex)
        {
            // Each pair of hex digits gives one byte, so "0A1F" becomes 0x0A, 0x1F; with an odd
            // length the last digit is dropped by the integer division.
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
            }
            return bytes;
        }
    }
}
