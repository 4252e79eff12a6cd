/*
 * Name-format options for IX500DistinguishedName.Encode, whose default argument is
 * XCN_CERT_NAME_STR_NONE.
 */
using System.Runtime.InteropServices;

namespace CERTENROLLLib
{
    /// <summary>
    /// The scope GUID and name make this enum type-equivalent to the same enum in the CertEnroll
    /// type library.
    /// </summary>
    [TypeIdentifier("728ab348-217d-11da-b2a4-000e7bbb2b09", "CERTENROLLLib.X500NameFlags")]
    public enum X500NameFlags
    {
        /// <summary>
        /// Values 0 to 4 are plain numbers, not bits: OR-ing 1 and 2 gives 3, which is another
        /// format.
        /// </summary>
        XCN_CERT_NAME_STR_NONE = 0,
        XCN_CERT_SIMPLE_NAME_STR = 1,
        XCN_CERT_OID_NAME_STR = 2,
        XCN_CERT_X500_NAME_STR = 3,
        XCN_CERT_XML_NAME_STR = 4,
        /// <summary>
        /// The remaining members are single bits, powers of two from 2^16 to 2^30 except 2^22.
        /// </summary>
        XCN_CERT_NAME_STR_SEMICOLON_FLAG = 1073741824,
        XCN_CERT_NAME_STR_NO_PLUS_FLAG = 536870912,
        XCN_CERT_NAME_STR_NO_QUOTING_FLAG = 268435456,
        XCN_CERT_NAME_STR_CRLF_FLAG = 134217728,
        XCN_CERT_NAME_STR_COMMA_FLAG = 67108864,
        XCN_CERT_NAME_STR_REVERSE_FLAG = 33554432,
        XCN_CERT_NAME_STR_FORWARD_FLAG = 16777216,
        XCN_CERT_NAME_STR_AMBIGUOUS_SEPARATOR_FLAGS = XCN_CERT_NAME_STR_SEMICOLON_FLAG | XCN_CERT_NAME_STR_CRLF_FLAG | XCN_CERT_NAME_STR_COMMA_FLAG, // 0x4C000000
        XCN_CERT_NAME_STR_DISABLE_IE4_UTF8_FLAG = 65536,
        XCN_CERT_NAME_STR_ENABLE_T61_UNICODE_FLAG = 131072,
        XCN_CERT_NAME_STR_ENABLE_UTF8_UNICODE_FLAG = 262144,
        XCN_CERT_NAME_STR_FORCE_UTF8_DIR_STR_FLAG = 524288,
        XCN_CERT_NAME_STR_DISABLE_UTF8_DIR_STR_FLAG = 1048576,
        XCN_CERT_NAME_STR_ENABLE_PUNYCODE_FLAG = 2097152,
        XCN_CERT_NAME_STR_DS_ESCAPED = 8388608,
    }
}
