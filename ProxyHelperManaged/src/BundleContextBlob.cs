/*
 * Holds a string-to-string property dictionary marked for data-contract serialization, so a
 * data-contract serializer such as the JSON one imported here can read or write it.
 */
using System.Collections.Generic;
using System.IO.Compression;
using System.IO.Packaging;
using System.Security.Cryptography.X509Certificates;
using System.Resources;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using Proxy;

namespace ProxyHelperManaged
{
    [DataContract]
    class BundleContextBlob
    {
        [DataMember]
        public Dictionary<string, string> Properties;
    }
}
