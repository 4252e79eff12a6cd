using System;
using System.Security.Cryptography.X509Certificates;
using PrxCertificateLib;

namespace ProxyInstaller
{
    /// <summary>
    /// The certificate that protects the sensitive values of the farm database: the one in the
    /// machine's personal store whose friendly name is FriendlyName.
    /// </summary>
    public static class SecretCertificate
    {
        public static readonly string FriendlyName = BrandInfoManaged.Resource1.ProductName + " Secret Certificate";

        /// <summary>
        /// Null when the store holds none, unless Required: then it throws.
        /// </summary>
        public static X509Certificate2 Get(bool Required)
        {
            CertificateUtils certificates = new CertificateUtils();
            foreach (CertificateInfo info in certificates.FindMatchingCertificates(""))
            {
                if (info.FriendlyName == FriendlyName)
                {
                    return certificates.GetCertificateX509(info.Thumbprint);
                }
            }
            if (Required)
            {
                throw new Exception(string.Format("No certificate named '{0}' is installed.", FriendlyName));
            }
            return null;
        }
    }
}
