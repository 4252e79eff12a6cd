using Proxy.Mono.ClientSDK.PrxRC;
using System.Runtime.InteropServices;

namespace Proxy.WebApps.ClientSDK.WebRC
{
    /// <summary>
    /// The session id the native library reports for a failed create. Init treats it as failure.
    /// </summary>
    class webopenssl_constants
    {
        public const int WRONG_DH_SESSION = -1;
    }

    /// <summary>
    /// A thin wrapper that forwards each call unchanged to the 32-bit native library. Its
    /// signatures must stay in step with the x64 wrapper.
    /// </summary>
    class WebOpenssl_x86 : IWebOpenssl
    {
        private const string DLL_Filename = "WebOpenssl_x86.dll";

        /// <summary>
        /// Cdecl has to match the exports of the native library. A mismatch corrupts the stack on
        /// 32-bit.
        /// </summary>
        [DllImport("WebOpenssl_x86.dll", EntryPoint = "webopenssl_dh_create", CharSet=CharSet.Auto, SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int webopenssl_dh_create_(
            ref int dh_session_id,
            byte[] p,
            int p_size,
            byte[] g,
            int g_size,
            int l);

        /// <summary>
        /// Passing a null buffer with size 0 asks only for the required size. Callers expect code
        /// 1003 in that case.
        /// </summary>
        [DllImport("WebOpenssl_x86.dll", EntryPoint = "webopenssl_dh_create_key_exchange", CharSet=CharSet.Auto, SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int webopenssl_dh_create_key_exchange_(
            int dh_session_id,
            // out parameter, array with buffer to store public key
            byte[] public_key_buf,
            // in parameter, size of public_key_buf
            int public_key_buf_size,
            // out parameter, set it on success to actucal public key size
            ref int public_key_size);

        /// <summary>
        /// Buffer and size pairs are passed separately, because the native side cannot see the
        /// length of a managed array.
        /// </summary>
        [DllImport("WebOpenssl_x86.dll", EntryPoint = "webopenssl_dh_decrypt_key_exchange", CharSet=CharSet.Auto, SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int webopenssl_dh_decrypt_key_exchange_(
            int dh_session_id,
            // array with peer public key
            byte[] peer_public_key,
            int peer_public_key_size,
            // out parameter
            // array with buffer to store pre master secret
            byte[] pre_master_secret_buf,
            // in parameter,
            // size of allocated buffer pre_master_secret_buf
            int pre_master_secret_buf_size,
            // out parameter,
            // set it on success to actucal pre master secret size
            ref int pre_master_secret_size);

        [DllImport("WebOpenssl_x86.dll", EntryPoint = "webopenssl_dh_destroy", CharSet=CharSet.Auto, SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int webopenssl_dh_destroy_(
            int dh_session_id);

        /// <summary>
        /// On success dh_session_id receives the new session handle.
        /// </summary>
        public int webopenssl_dh_create(
            ref int dh_session_id,
            byte[] p,
            int p_size,
            byte[] g,
            int g_size,
            int l)
        {
            return webopenssl_dh_create_(ref dh_session_id,
                p, p_size,
                g, g_size,
                l);
        }

        public int webopenssl_dh_create_key_exchange(
            int dh_session_id,
            // out parameter, array with buffer to store public key
            byte[] public_key_buf,
            // in parameter, size of public_key_buf
            int public_key_buf_size,
            // out parameter, set it on success to actucal public key size
            ref int public_key_size)
        {
            return webopenssl_dh_create_key_exchange_(dh_session_id,
                public_key_buf, public_key_buf_size,
                ref public_key_size);
        }

        /// <summary>
        /// The secret buffer must hold at least pre_master_secret_buf_size bytes.
        /// </summary>
        public int webopenssl_dh_decrypt_key_exchange(
            int dh_session_id,
            // array with peer public key
            byte[] peer_public_key,
            int peer_public_key_size,
            // out parameter
            // array with buffer to store pre master secret
            byte[] pre_master_secret_buf,
            // in parameter,
            // size of allocated buffer pre_master_secret_buf
            int pre_master_secret_buf_size,
            // out parameter,
            // set it on success to actucal pre master secret size
            ref int pre_master_secret_size)
        {
            return webopenssl_dh_decrypt_key_exchange_(dh_session_id,
                peer_public_key, peer_public_key_size,
                pre_master_secret_buf, pre_master_secret_buf_size,
                ref pre_master_secret_size);
        }

        public int webopenssl_dh_destroy(
            int dh_session_id)
        {
            return webopenssl_dh_destroy_(dh_session_id);
        }
    }
}
