/*
 * Wraps a native Diffie-Hellman session behind IDiffieHellmanPrx. Init creates the session,
 * CreateKeyExchange returns the local public key, DecryptKeyExchange turns the peer's key into the
 * premaster secret, and Dispose destroys the session. Both key methods use two calls: the first,
 * with no buffer, asks for the size, and the second passes a buffer of that size. The factory
 * returns a new instance on each call.
 */
using Proxy.Mono.Transport.Security;
using Proxy.Mono.Utility.PrxConfig;
using Proxy.Mono.Utility.SymeVio;
using System;

namespace Proxy.WebApps.ClientSDK.WebRC
{
    public class DiffieHellmanFactoryImpl : IDiffieHellmanPrxFactory
    {
        public IDiffieHellmanPrx Create()
        {
            return new DiffieHellmanImpl();
        }
    }

    public class DiffieHellmanImpl : IDiffieHellmanPrx, IDisposable
    {
        private const int ResultSuccess = 0;
        private const int ResultBufferTooSmall = 1003;

        // Calls into native DLL
        IWebOpenssl WebOpenssl;
        // used to manage session between original client and shadow client
        int DhSessionId = -1;

        public DiffieHellmanImpl()
        {
            // The native library is chosen by pointer size, so the loaded DLL matches the process
            // bitness.
            if (IntPtr.Size == 8)
            {
                WebOpenssl = new WebOpenssl_x64();
            }
            else if (IntPtr.Size == 4)
            {
                WebOpenssl = new WebOpenssl_x86();
            }
        }

        public bool Init(byte[] p, byte[] g, int l)
        {
            // The native call writes the session id. Any result other than success, or a returned
            // invalid-session id, makes Init report false.
            int result = WebOpenssl.webopenssl_dh_create
                (ref DhSessionId, p, p.Length, g, g.Length, l);
            if (result != ResultSuccess || DhSessionId == webopenssl_constants.WRONG_DH_SESSION)
            {
                return false;
            }

            return true;
        }

        public byte[] CreateKeyExchange()
        {
            if (DhSessionId == -1)
            {
                throw new Exception("Session is not initialized.");
            }

            int sizeOfPublicKey = 0;
            int result = WebOpenssl.webopenssl_dh_create_key_exchange
                (DhSessionId, null, 0, ref sizeOfPublicKey);
            // The sizing call must answer 1003, buffer too small, with a positive size; any other
            // answer is treated as failure.
            if (result != ResultBufferTooSmall || sizeOfPublicKey <= 0)
            {
                throw new Exception("Cannot get the public key size.");
            }

            byte[] dhPublicKey = new byte[sizeOfPublicKey];
            result = WebOpenssl.webopenssl_dh_create_key_exchange
                (DhSessionId, dhPublicKey, sizeOfPublicKey, ref sizeOfPublicKey);
            if (result != ResultSuccess || sizeOfPublicKey <= 0)
            {
                throw new Exception("Cannot get the public key.");
            }

            return dhPublicKey;
        }

        public byte[] DecryptKeyExchange(byte[] keyEx)
        {
            if (DhSessionId == -1)
            {
                throw new Exception("Session is not initialized.");
            }

            int sizeOfSecret = 0;

            int result = WebOpenssl.webopenssl_dh_decrypt_key_exchange
                (DhSessionId, null, 0, null, 0, ref sizeOfSecret);
            if (result != ResultBufferTooSmall || sizeOfSecret <= 0)
            {
                throw new Exception("Cannot get the premaster secret size.");
            }

            byte[] mySecretKey = new byte[sizeOfSecret];
            // The second call passes the peer key and a buffer of the reported size; the returned
            // array keeps the length from the sizing call.
            result = WebOpenssl.webopenssl_dh_decrypt_key_exchange
                (DhSessionId, keyEx, keyEx.Length, mySecretKey, sizeOfSecret, ref sizeOfSecret);
            if (result != ResultSuccess || sizeOfSecret <= 0)
            {
                throw new Exception("Cannot get the premaster secret.");
            }

            return mySecretKey;
        }

        public void Dispose()
        {
            // deinititialize session in DLL
            if (DhSessionId != -1)
            {
                // Only an initialized session is destroyed, so calling Dispose twice does not
                // reach the native side again.
                WebOpenssl.webopenssl_dh_destroy(DhSessionId);
                // After the reset, the key methods throw as if Init had never succeeded.
                DhSessionId = -1;
            }
        }
    }
}
