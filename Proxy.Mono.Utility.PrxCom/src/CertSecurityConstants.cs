/*
 * Flag values for certificate encoding types; the CRYPT and X509 names share the same values for
 * ASN and for NDR.
 */
namespace Proxy.Mono.Utility.PrxCom
{
	public enum CertEncodings : uint
	{
		// encoding flags defined in WinCrypt.h
        CRYPT_ASN_ENCODING      = 0x00000001,
        CRYPT_NDR_ENCODING      = 0x00000002,
        X509_ASN_ENCODING       = 0x00000001,
        X509_NDR_ENCODING       = 0x00000002,
        PKCS_7_ASN_ENCODING     = 0x00010000,
        PKCS_7_NDR_ENCODING     = 0x00020000
	}

}
