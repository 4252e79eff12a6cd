/*
 * Exposes a contract directory object with four camel-case properties, each reading or writing the
 * matching property of a GraphClient.Contract held in _proxy. No state is kept here. The public
 * constructor creates the backing object and passes this instance to it through SetProxy.
 */
using System;
using System.Data.Services.Client;
using System.Data.Services.Common;
using System.Linq.Expressions;
using Microsoft.Azure.ActiveDirectory.GraphClient.Extensions;

namespace Microsoft.Azure.ActiveDirectory.GraphClient.Internal
{
    [DataServiceKey("objectId")]
    public class Contract : DirectoryObject
    {
        /// <summary>
        /// Passes the new counterpart to the base first; SetProxy(this) follows in the body because
        /// this is unavailable in a constructor initializer.
        /// </summary>
        public Contract() : 
                base(new Microsoft.Azure.ActiveDirectory.GraphClient.Contract(dontCreateProxy: true))
        {
            _proxy.SetProxy(this);
        }
        /// <summary>
        /// Since every accessor casts _proxy to GraphClient.Contract, a backing object of any other
        /// type makes the first property access throw InvalidCastException.
        /// </summary>
        protected Contract(Microsoft.Azure.ActiveDirectory.GraphClient.Extensions.GraphObject proxy) : 
                base(proxy)
        {
        }
        public System.String contractType
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Contract) _proxy).ContractType; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Contract) _proxy).ContractType = value; }
        }
        /// <summary>
        /// A null Guid is forwarded as is; no empty-Guid substitution happens here.
        /// </summary>
        public System.Nullable<System.Guid> customerContextId
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Contract) _proxy).CustomerContextId; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Contract) _proxy).CustomerContextId = value; }
        }
        public System.String defaultDomainName
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Contract) _proxy).DefaultDomainName; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Contract) _proxy).DefaultDomainName = value; }
        }
        public System.String displayName
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Contract) _proxy).DisplayName; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Contract) _proxy).DisplayName = value; }
        }
        internal Contract(bool dontCreateProxy) : 
                base(dontCreateProxy)
        {
        }
    }
}
