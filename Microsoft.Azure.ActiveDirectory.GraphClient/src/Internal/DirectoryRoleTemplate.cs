/*
 * Exposes a directory role template's description and display name, forwarding both to the
 * GraphClient.DirectoryRoleTemplate kept in _proxy and storing nothing itself. Only the public
 * constructor creates that backing object and passes this instance to it through SetProxy.
 */
using System;
using System.Data.Services.Client;
using System.Data.Services.Common;
using System.Linq.Expressions;
using Microsoft.Azure.ActiveDirectory.GraphClient.Extensions;

namespace Microsoft.Azure.ActiveDirectory.GraphClient.Internal
{
    [DataServiceKey("objectId")]
    public class DirectoryRoleTemplate : DirectoryObject
    {
        public DirectoryRoleTemplate() : 
                base(new Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryRoleTemplate(dontCreateProxy: true))
        {
            _proxy.SetProxy(this);
        }
        /// <summary>
        /// Both accessors cast _proxy to GraphClient.DirectoryRoleTemplate, so any other backing
        /// type throws InvalidCastException on first access.
        /// </summary>
        protected DirectoryRoleTemplate(Microsoft.Azure.ActiveDirectory.GraphClient.Extensions.GraphObject proxy) : 
                base(proxy)
        {
        }
        public System.String description
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryRoleTemplate) _proxy).Description; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryRoleTemplate) _proxy).Description = value; }
        }
        public System.String displayName
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryRoleTemplate) _proxy).DisplayName; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryRoleTemplate) _proxy).DisplayName = value; }
        }
        internal DirectoryRoleTemplate(bool dontCreateProxy) : 
                base(dontCreateProxy)
        {
        }
    }
}
