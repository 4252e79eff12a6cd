/*
 * Wraps one CertificateUtils instance, created in the constructor, and forwards each thumbprint
 * lookup to it, returning its CertificateInfo result.
 */
using PrxCertificateLib;
namespace ProxyServerConfigUtil
{
    public class CertificateHelper
    {
        private CertificateUtils _certUtils;
        public CertificateHelper()
        {
            _certUtils = new CertificateUtils();
        }
        public CertificateInfo GetCertificateInfo(string thumbprint)
        {
            return _certUtils.GetCertificateInfo(thumbprint);
        }
    }
}
