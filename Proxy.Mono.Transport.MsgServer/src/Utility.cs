using System;
using System.Globalization;
using System.Linq;
using Proxy.Mono.Utility.PrxCom;

namespace Proxy.Mono.Transport.MsgServer
{
    /// <summary>
    /// Certificate errors carried in records: the nested record of a "certerror" field. Its
    /// field IDs are those of the certerror columns of the gateway configuration schema
    /// (certencoding 18 to certnotafter 25); the dates travel as round-trip ("o") strings.
    /// </summary>
    public static class Utility
    {
        private const UInt32 CertEncoding = 18;
        private const UInt32 CertData = 19;
        private const UInt32 CertThumb = 20;
        private const UInt32 CertName = 21;
        private const UInt32 CertErrorCode = 22;
        private const UInt32 CertAction = 23;
        private const UInt32 CertNotBefore = 24;
        private const UInt32 CertNotAfter = 25;

        /// <summary>
        /// The certificate fields are written only when the error has a certificate.
        /// </summary>
        public static void GetCertErrorInfo(ProxyCertError certError, out Record record)
        {
            record = new Record();
            record.AddField(CertErrorCode, certError.Error);
            record.AddField(CertAction, (int)certError.Action);

            ProxyEncodedCert cert = certError.Cert;
            if (cert != null)
            {
                record.AddField(CertEncoding, cert.Encoding);
                record.AddField(CertData, cert.Data ?? new byte[0]);
                record.AddField(CertThumb, cert.Thumbprint ?? new byte[0]);
                record.AddField(CertName, cert.Name);
                record.AddField(CertNotBefore, cert.NotBefore.ToString("o", CultureInfo.InvariantCulture));
                record.AddField(CertNotAfter, cert.NotAfter.ToString("o", CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Fills certError from a record GetCertErrorInfo wrote; absent fields leave their members
        /// unchanged, and the certificate is set only when the record has its data.
        /// </summary>
        public static void SetCertErrorInfo(ProxyCertError certError, Record record)
        {
            int n;
            if (record.GetField(CertErrorCode, out n))
            {
                certError.Error = n;
            }
            if (record.GetField(CertAction, out n))
            {
                certError.Action = (CertErrorAction)n;
            }

            byte[] data;
            if (!record.GetField(CertData, out data))
            {
                return;
            }

            var cert = new ProxyEncodedCert();
            cert.Data = data;

            UInt32 encoding;
            if (record.GetField(CertEncoding, out encoding))
            {
                cert.Encoding = encoding;
            }
            byte[] thumb;
            if (record.GetField(CertThumb, out thumb))
            {
                cert.Thumbprint = thumb;
            }
            string s;
            if (record.GetField(CertName, out s))
            {
                cert.Name = s;
            }
            if (record.GetField(CertNotBefore, out s))
            {
                cert.NotBefore = DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }
            if (record.GetField(CertNotAfter, out s))
            {
                cert.NotAfter = DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }
            certError.Cert = cert;
        }

        /// <summary>
        /// Two errors are equivalent when both are null, or when their codes, actions and
        /// certificate thumbprints (or both certificates' absence) agree.
        /// </summary>
        public static bool IsEquivalentCertError(ProxyCertError a, ProxyCertError b)
        {
            if (a == null || b == null)
            {
                return a == null && b == null;
            }
            if (a.Error != b.Error || a.Action != b.Action)
            {
                return false;
            }
            if (a.Cert == null || b.Cert == null)
            {
                return a.Cert == null && b.Cert == null;
            }
            return (a.Cert.Thumbprint ?? new byte[0]).SequenceEqual(b.Cert.Thumbprint ?? new byte[0]);
        }
    }
}
