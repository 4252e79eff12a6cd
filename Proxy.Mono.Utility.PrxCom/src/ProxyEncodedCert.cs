using System;
using System.Linq;
using System.Text;

namespace Proxy.Mono.Utility.PrxCom
{
    /// <summary>
    /// Encoded certificate passed from the host (C++) to the peer (C#).
    /// </summary>
    public class ProxyEncodedCert
    {
        /// <summary>
        /// Encoding of the certificate
        /// </summary>
        private UInt32 m_dwEncoding;

        /// <summary>
        /// Encoded data of the certificate
        /// </summary>
        private byte[] m_psaData;

        /// <summary>
        /// Thumbprint of the certificate, the SHA-1 hash
        /// </summary>
        private byte[] m_psaThumbprint;

        /// <summary>
        /// Human readable "Name" of the certificate, should be something that resembles
        /// the "CN" string
        /// </summary>
        private string m_bstrName;

        /// <summary>
        /// Validity date, "Not Before", "notBefore", etc., bounding timeframe where
        /// the certificate may be used
        /// </summary>
        private DateTime m_vtNotBefore;

        /// <summary>
        /// Validity date, "Not After", "notAfter", etc., bounding timeframe where
        /// the certificate may be used
        /// </summary>
        private DateTime m_vtNotAfter;

        /// <summary>
        /// Accessor for Encoding
        /// </summary>
        public UInt32 Encoding { get { return m_dwEncoding; } set { m_dwEncoding = value; } }

        /// <summary>
        /// Accessor for Data
        /// </summary>
        public byte[] Data { get { return m_psaData; } set { m_psaData = value; } }

        /// <summary>
        /// Accessor for Thumbprint
        /// </summary>
        public byte[] Thumbprint { get { return m_psaThumbprint; } set { m_psaThumbprint = value; } }

        /// <summary>
        /// Accessor for Name
        /// </summary>
        public string Name { get { return m_bstrName; } set { m_bstrName = value; } }

        /// <summary>
        /// Accessor for NotBefore
        /// </summary>
        public DateTime NotBefore { get { return m_vtNotBefore; } set { m_vtNotBefore = value; } }

        /// <summary>
        /// Accesor for NotAfter
        /// </summary>
        public DateTime NotAfter { get { return m_vtNotAfter; } set { m_vtNotAfter = value; } }
    }
}
