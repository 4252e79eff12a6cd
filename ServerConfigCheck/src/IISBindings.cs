using System;

using PrxCertificateLib;

namespace ServerConfigCheck
{
    class IISBindings
    {
        public string            protocol;
        public string            port;
        public CertificateInfo   cert;

        public IISBindings(String _protocol, String _port, CertificateInfo _cert)
        {
            protocol = _protocol;
            port     = _port;
            cert     = _cert;
        }

        // Create and return a new class on with all fields same as here
        public IISBindings ShallowCopy()
        {
            // MemberwiseClone copies the fields only, so the copy shares the same CertificateInfo
            // object with the original.
            return (IISBindings)this.MemberwiseClone();
        }
    }
}
