/*
 * Exposes a directory role with a description, a display name, two nullable flags and a role
 * template id, all read and written through the GraphClient.DirectoryRole held in _proxy. The
 * public constructor builds that object and passes this instance to it via SetProxy. The protected
 * and internal constructors leave creation to their callers or to the base.
 */
using System;
using System.Data.Services.Client;
using System.Data.Services.Common;
using System.Linq.Expressions;
using Microsoft.Azure.ActiveDirectory.GraphClient.Extensions;

namespace Microsoft.Azure.ActiveDirectory.GraphClient.Internal
{
    [DataServiceKey("objectId")]
    public class DirectoryRole : DirectoryObject
    {
        public DirectoryRole() : 
                base(new Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryRole(dontCreateProxy: true))
        {
            _proxy.SetProxy(this);
        }
        /// <summary>
        /// Every accessor casts _proxy to GraphClient.DirectoryRole, so a backing object of another
        /// type makes the first property access throw InvalidCastException.
        /// </summary>
        protected DirectoryRole(Microsoft.Azure.ActiveDirectory.GraphClient.Extensions.GraphObject proxy) : 
                base(proxy)
        {
        }
        public System.String description
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryRole) _proxy).Description; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryRole) _proxy).Description = value; }
        }
        public System.String displayName
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryRole) _proxy).DisplayName; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryRole) _proxy).DisplayName = value; }
        }
        /// <summary>
        /// Nullable, so a read can return null as well as true or false; the same holds for
        /// roleDisabled.
        /// </summary>
        public System.Nullable<System.Boolean> isSystem
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryRole) _proxy).IsSystem; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryRole) _proxy).IsSystem = value; }
        }
        public System.Nullable<System.Boolean> roleDisabled
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryRole) _proxy).RoleDisabled; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryRole) _proxy).RoleDisabled = value; }
        }
        /// <summary>
        /// Stored as a string rather than a Guid, and no format check happens before the value
        /// reaches the proxy.
        /// </summary>
        public System.String roleTemplateId
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryRole) _proxy).RoleTemplateId; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryRole) _proxy).RoleTemplateId = value; }
        }
        internal DirectoryRole(bool dontCreateProxy) : 
                base(dontCreateProxy)
        {
        }
    }
}
