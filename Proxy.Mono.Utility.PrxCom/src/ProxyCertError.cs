using System;
using System.Linq;

namespace Proxy.Mono.Utility.PrxCom
{
    /// <summary>
    /// Certificate error passed from the host (C++) to the peer (C#).
    /// </summary>
    public class ProxyCertError
    {
        /// <summary>
        /// The certificate as presented by the host end, in it's live encoded form
        /// </summary>
        private ProxyEncodedCert m_spCert;

        /// <summary>
        /// The last error recorded by the host end
        /// </summary>
        private int m_hrError;

        /// <summary>
        /// The suggested action by the host end
        /// </summary>
        private CertErrorAction m_eAction;

        /// <summary>
        /// Certificate accessor
        /// </summary>
        public ProxyEncodedCert Cert { get { return m_spCert; } set { m_spCert = value; } }

        /// <summary>
        /// Error accessor
        /// </summary>
        public int Error { get { return m_hrError; } set { m_hrError = value; } }

        /// <summary>
        /// Action accessor
        /// </summary>
        public CertErrorAction Action { get { return m_eAction; } set { m_eAction = value; } }
    }
}
