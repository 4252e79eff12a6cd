/*
 * Exposes a complex value with three fields (type, identityProvider, key) under camel-case names.
 * Every get and set is forwarded to a GraphClient.AlternativeSecurityId held in _proxy, so this
 * object stores no field data itself. Only the public constructor creates that backing object.
 */
using System;
using System.Data.Services.Client;
using System.Data.Services.Common;
using System.Linq.Expressions;
using Microsoft.Azure.ActiveDirectory.GraphClient.Extensions;

namespace Microsoft.Azure.ActiveDirectory.GraphClient.Internal
{
    public class AlternativeSecurityId : ComplexTypeBase
    {
        /// <summary>
        /// Builds the counterpart with dontCreateProxy: true and hands it to the base.
        /// SetProxy(this) sits in the body because a constructor initializer cannot refer to this.
        /// </summary>
        public AlternativeSecurityId() : 
                base(new Microsoft.Azure.ActiveDirectory.GraphClient.AlternativeSecurityId(dontCreateProxy: true))
        {
            _proxy.SetProxy(this);
        }
        /// <summary>
        /// Every accessor casts _proxy to GraphClient.AlternativeSecurityId, so a backing object of
        /// any other type makes the first property access throw InvalidCastException.
        /// </summary>
        protected AlternativeSecurityId(Microsoft.Azure.ActiveDirectory.GraphClient.Extensions.ComplexTypeBase proxy) : 
                base(proxy)
        {
        }
        public System.Nullable<System.Int32> type
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.AlternativeSecurityId) _proxy).Type; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.AlternativeSecurityId) _proxy).Type = value; }
        }
        public System.String identityProvider
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.AlternativeSecurityId) _proxy).IdentityProvider; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.AlternativeSecurityId) _proxy).IdentityProvider = value; }
        }
        public System.Byte[] key
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.AlternativeSecurityId) _proxy).Key; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.AlternativeSecurityId) _proxy).Key = value; }
        }
        internal AlternativeSecurityId(bool dontCreateProxy) : 
                base(dontCreateProxy)
        {
        }
    }
}
