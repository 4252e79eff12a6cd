/*
 * Provides a default implementation of the platform-information interface. Reading any property
 * other than WebProxyConfiguration, or calling the key-length method, throws
 * NotImplementedException with the same message. Global starts with an instance of this as its
 * handler, so code that asks for platform details before a real handler is assigned fails where it
 * reads them instead of getting placeholder values.
 */
using System;

namespace Proxy.Mono.Utility.PrxPlatformInfo
{
    /// <summary>
    /// Fallback used until a real handler is assigned to Global.Handler.
    /// </summary>
    public class EmptyPlatformInfoHandler : IPrxPlatformInfoHandler
    {
        #region IPrxPlatformInfoHandler Members

        public string CurrentUsername
        {
            // The getter throws on every read, so even code that only logs or probes this property
            // gets the exception.
            get { throw new NotImplementedException("No platform information handler defined"); }
        }

        public string MachineName
        {
            get { throw new NotImplementedException("No platform information handler defined"); }
        }

        public string PlatformName
        {
            get { throw new NotImplementedException("No platform information handler defined"); }
        }

        public Version PlatformVersion
        {
            get { throw new NotImplementedException("No platform information handler defined"); }
        }

        public ushort PlatformID
        {
            get { throw new NotImplementedException("No platform information handler defined"); }
        }

        public string PlatformVersionName
        {
            get { throw new NotImplementedException("No platform information handler defined"); }
        }

        public string FullyQualifiedDomainName
        {
            get { throw new NotImplementedException("No platform information handler defined"); }
        }

        public string MACAddresses
        {
            get { throw new NotImplementedException("No platform information handler defined"); }
        }

        /// <summary>
        /// Because this throws instead of returning 0, a missing handler cannot be taken for
        /// session zero.
        /// </summary>
        public int SessionId
        {
            get { throw new NotImplementedException("No platform information handler defined"); }
        }

        public bool IsDCReachable
        {
            // Throwing instead of returning false keeps code that branches on this flag from
            // quietly taking the unreachable path.
            get { throw new NotImplementedException("No platform information handler defined"); }
        }

        /// <summary>
        /// The only member that does not throw; null means no proxy configuration, so callers must
        /// check for null rather than catch.
        /// </summary>
        public IWebProxyConfiguration WebProxyConfiguration
        {
            get { return null;  }
        }

        public string IPv4Address
        {
            get { throw new NotImplementedException("No platform information handler defined"); }
        }

        /// <summary>
        /// Throws before assigning the out parameters, so the caller's variables stay unassigned.
        /// </summary>
        public void GetConnectionNegotiatorEncryptionKeyLengths(out uint Min, out uint Max, out uint Desired)
        {
            throw new NotImplementedException("No platform information handler defined");
        }

        public string ClientUniqueCode
        {
            // Every member uses the same message, so only the stack trace shows which member was
            // read.
            get { throw new NotImplementedException("No platform information handler defined"); }
        }

        #endregion
    }
}
