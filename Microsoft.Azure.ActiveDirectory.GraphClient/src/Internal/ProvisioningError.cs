/*
 * Represents one provisioning error as a complex value carrying no DataServiceKey. Its four
 * properties forward to a GraphClient.ProvisioningError in _proxy. Contact.provisioningErrors
 * returns elements of this type through a translating list built over the proxy's collection.
 */
using System;
using System.Data.Services.Client;
using System.Data.Services.Common;
using System.Linq.Expressions;
using Microsoft.Azure.ActiveDirectory.GraphClient.Extensions;

namespace Microsoft.Azure.ActiveDirectory.GraphClient.Internal
{
    public class ProvisioningError : ComplexTypeBase
    {
        /// <summary>
        /// Creates the backing object with dontCreateProxy: true. SetProxy(this) follows in the
        /// body because this cannot be passed from the initializer.
        /// </summary>
        public ProvisioningError() : 
                base(new Microsoft.Azure.ActiveDirectory.GraphClient.ProvisioningError(dontCreateProxy: true))
        {
            _proxy.SetProxy(this);
        }
        /// <summary>
        /// Accessors cast _proxy to GraphClient.ProvisioningError, so a backing object of another
        /// type throws InvalidCastException on first property access.
        /// </summary>
        protected ProvisioningError(Microsoft.Azure.ActiveDirectory.GraphClient.Extensions.ComplexTypeBase proxy) : 
                base(proxy)
        {
        }
        public System.String errorDetail
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.ProvisioningError) _proxy).ErrorDetail; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.ProvisioningError) _proxy).ErrorDetail = value; }
        }
        /// <summary>
        /// Nullable, so a read can return null in addition to true or false; timestamp likewise may
        /// be null.
        /// </summary>
        public System.Nullable<System.Boolean> resolved
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.ProvisioningError) _proxy).Resolved; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.ProvisioningError) _proxy).Resolved = value; }
        }
        public System.String service
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.ProvisioningError) _proxy).Service; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.ProvisioningError) _proxy).Service = value; }
        }
        public System.Nullable<System.DateTime> timestamp
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.ProvisioningError) _proxy).Timestamp; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.ProvisioningError) _proxy).Timestamp = value; }
        }
        internal ProvisioningError(bool dontCreateProxy) : 
                base(dontCreateProxy)
        {
        }
    }
}
