/*
 * Declares Diffie-Hellman key exchange over integer session ids, with each call returning an int
 * status. A caller creates a session from p, g and l, writes its own public key into a buffer,
 * derives the pre-master secret from the peer's public key, then destroys the session.
 */
namespace Proxy.WebApps.ClientSDK.WebRC
{ 
    internal interface IWebOpenssl
    {
         int webopenssl_dh_create (ref int dh_session_id, byte[] p, int p_size, byte[] g, int g_size, int l);

         int webopenssl_dh_create_key_exchange(int dh_session_id, byte[] public_key_buf, int public_key_buf_size, ref int public_key_size);

         int webopenssl_dh_decrypt_key_exchange(
            int dh_session_id,
            byte[] peer_public_key, int peer_public_key_size,
            byte[] pre_master_secret_buf, int pre_master_secret_buf_size, ref int pre_master_secret_size);

         int webopenssl_dh_destroy(int dh_session_id);
    }

    /// <summary>
    /// These are the status values, with zero for success and failures numbered from 1001.
    /// </summary>
    internal enum webopenssl_errors
    {
        WEBOPENSSL_SUCCESS = 0,
        WEBOPENSSL_ERR_SYSTEM = 1001,
        WEBOPENSSL_ERR_NO_SESSION = 1002,
        WEBOPENSSL_ERR_BUFFER = 1003,
        WEBOPENSSL_BAD_PARAMS = 1004,
    }
}
