using System;

namespace PrxCertificateLib
{
    /// <summary>
    /// One certificate of the machine store as the certificate pages list it. Thumbprint is lowercase
    /// hex. Valid: in date and chained to a trusted root. CanBeUsed: in date, with its private key and
    /// meant for server authentication; ValidationStatusOnlyErrors says why not, ValidationStatus
    /// also tells the warnings.
    /// </summary>
    public class CertificateInfo
    {
        public string Thumbprint { get; set; }
        public string CommonName { get; set; }
        public string FriendlyName { get; set; }
        public string Subject { get; set; }
        public string Issuer { get; set; }
        public DateTime NotBefore { get; set; }
        public DateTime ExpirationDate { get; set; }
        public byte[] RawData { get; set; }
        public uint EncodingType { get; set; }
        public bool MatchingFQDN { get; set; }
        public bool Valid { get; set; }
        public bool CanBeUsed { get; set; }
        public bool HasPrivateKey { get; set; }
        public string ValidationStatus { get; set; }
        public string ValidationStatusOnlyErrors { get; set; }
    }
}
