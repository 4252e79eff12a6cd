// Stand-in for Windows CertEnroll's distinguished-name object (COM, Windows only): only the members
// the parts call. Encode parses the name with .NET's X500DistinguishedName, which throws on a
// malformed one as CertEnroll does; Name gives it back in the same string form.
using System.Security.Cryptography.X509Certificates;

namespace CERTENROLLLib
{
    public enum X500NameFlags
    {
        XCN_CERT_NAME_STR_NONE = 0,
        XCN_CERT_X500_NAME_STR = 3,
    }

    public class CX500DistinguishedName
    {
        X500DistinguishedName name;

        public void Encode(string strName, X500NameFlags NameFlags = X500NameFlags.XCN_CERT_NAME_STR_NONE)
        {
            name = new X500DistinguishedName(strName);
        }

        public string Name
        {
            get { return name == null ? null : name.Name; }
        }
    }
}
