// Stand-in for the server certificate wizard, which 051's and 038's certificate pages start from
// their own folder with the proposed DNS name and wait for (the real one is a Windows wizard; no
// window here):
//   mono ServerCertificateWizard.exe <dns name>
// It makes a self-signed server certificate for that name in the machine's certificate store
// (PrxCertificateLib's, PROXY_CERTSTORE) and ends with 0, or 1 and the error text.
using System;
using System.Collections.Generic;
using PrxCertificateLib;

namespace ServerCertificateWizard
{
    public static class Program
    {
        static int Main(string[] Args)
        {
            try
            {
                if (Args.Length != 1 || Args[0].Trim().Length == 0)
                {
                    throw new Exception("usage: ServerCertificateWizard.exe <dns name>");
                }
                string dnsName = Args[0].Trim();
                var subject = new CERTENROLLLib.CX500DistinguishedName();
                subject.Encode("CN=" + dnsName);
                string thumbprint = new CertificateUtils().CreateSelfSignedCertificate(subject, new List<string> { dnsName }, dnsName, false,
                    CertificateUtils.ProviderType.MS_ENHANCED_PROV, 2048, 365);
                if (thumbprint.Length == 0)
                {
                    throw new Exception("The certificate for " + dnsName + " could not be made (see the log).");
                }
                Console.WriteLine("Certificate {0} made for {1}", thumbprint, dnsName);
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }
        }
    }
}
