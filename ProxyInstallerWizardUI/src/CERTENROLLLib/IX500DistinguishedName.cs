using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace CERTENROLLLib
{
    /// <summary>
    /// Minimal COM interop view of the CertEnroll distinguished-name object. Only Encode is
    /// declared, after a one-slot gap for Decode, and its DispId has to match the COM type.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [Guid("728AB303-217D-11DA-B2A4-000E7BBB2B09")]
    public interface IX500DistinguishedName
    {
        void _VtblGap1_1();

        /// <summary>
        /// Encodes a subject string such as "CN=host". The flags choose how the string is parsed,
        /// and the default is XCN_CERT_NAME_STR_NONE.
        /// </summary>
        [DispId(0x60020001)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Encode([In][MarshalAs(UnmanagedType.BStr)] string strName, [In] X500NameFlags NameFlags = X500NameFlags.XCN_CERT_NAME_STR_NONE);
    }
}
