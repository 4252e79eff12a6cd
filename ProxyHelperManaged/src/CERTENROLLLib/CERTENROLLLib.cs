/*
 * Declares a minimal COM interop view of a distinguished-name encoder that exposes only Encode,
 * plus the flag values that control how the name string is read.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CERTENROLLLib
{
	[ComImport]
	[Guid("728AB303-217D-11DA-B2A4-000E7BBB2B09")]
	[TypeIdentifier]
	public interface IX500DistinguishedName 
	{
		/// <summary>
		/// Reserves the single vtable slot ahead of Encode so that Encode binds to the correct COM
		/// slot; removing it shifts the call onto the wrong method.
		/// </summary>
		void _VtblGap1_1();

		[DispId(1610743809)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Encode(
			[In][MarshalAs(UnmanagedType.BStr)] string strName,
			[In]X500NameFlags NameFlags = X500NameFlags.XCN_CERT_NAME_STR_NONE);
	}

	[TypeIdentifier("728ab348-217d-11da-b2a4-000e7bbb2b09", "CERTENROLLLib.X500NameFlags")]
	public enum X500NameFlags
	{
		XCN_CERT_NAME_STR_NONE = 0,
		XCN_CERT_SIMPLE_NAME_STR = 1,
		XCN_CERT_OID_NAME_STR = 2,
		XCN_CERT_X500_NAME_STR = 3,
		XCN_CERT_XML_NAME_STR = 4,
		/// <summary>
		/// Values from here down are single bits, meant to be OR'd onto one of the format values 0
		/// to 4.
		/// </summary>
		XCN_CERT_NAME_STR_SEMICOLON_FLAG = 1073741824,
		XCN_CERT_NAME_STR_NO_PLUS_FLAG = 536870912,
		XCN_CERT_NAME_STR_NO_QUOTING_FLAG = 268435456,
		XCN_CERT_NAME_STR_CRLF_FLAG = 134217728,
		XCN_CERT_NAME_STR_COMMA_FLAG = 67108864,
		XCN_CERT_NAME_STR_REVERSE_FLAG = 33554432,
		XCN_CERT_NAME_STR_FORWARD_FLAG = 16777216,
		/// <summary>
		/// This is SEMICOLON, CRLF and COMMA combined: 0x40000000 + 0x08000000 + 0x04000000 =
		/// 0x4C000000.
		/// </summary>
		XCN_CERT_NAME_STR_AMBIGUOUS_SEPARATOR_FLAGS = 1275068416,
		XCN_CERT_NAME_STR_DISABLE_IE4_UTF8_FLAG = 65536,
		XCN_CERT_NAME_STR_ENABLE_T61_UNICODE_FLAG = 131072,
		XCN_CERT_NAME_STR_ENABLE_UTF8_UNICODE_FLAG = 262144,
		XCN_CERT_NAME_STR_FORCE_UTF8_DIR_STR_FLAG = 524288,
		XCN_CERT_NAME_STR_DISABLE_UTF8_DIR_STR_FLAG = 1048576,
		XCN_CERT_NAME_STR_ENABLE_PUNYCODE_FLAG = 2097152,
		XCN_CERT_NAME_STR_DS_ESCAPED = 8388608,
	}
}
