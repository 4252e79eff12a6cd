/*
 * Describes one certificate error for a gateway: the certificate bytes and thumbprint, the error
 * code and text, and the related GatewayStats. Encoding, CertAction and CertErrorCode are plain
 * ints with no enum here to bound them.
 */
using System;

namespace Proxy.Entity.Web
{
    public class ProxyCertError
    {
        public string GatewayName { get; set; }

        public string GatewayKey { get; set; }

        public string Locale { get; set; }

        public string CertName { get; set; }

        public byte[] CertData { get; set; }

        public string CertThumbprint { get; set; }

        public int Encoding { get; set; }

        public int CertAction { get; set; }

        public int CertErrorCode { get; set; }

        public string CertErrorDescription { get; set; }

        public GatewayStats CertificateData { get; set; }
    }
}
