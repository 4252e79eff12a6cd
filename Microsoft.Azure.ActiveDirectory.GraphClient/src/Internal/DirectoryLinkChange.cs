/*
 * Describes a change to a link between two directory objects as seven string properties: the
 * association type, plus an id, a type and a URI for each of the source and target ends. Every
 * property forwards to the matching Pascal-case property of the GraphClient.DirectoryLinkChange in
 * _proxy, so this object holds no values of its own.
 */
using System;
using System.Data.Services.Client;
using System.Data.Services.Common;
using System.Linq.Expressions;
using Microsoft.Azure.ActiveDirectory.GraphClient.Extensions;

namespace Microsoft.Azure.ActiveDirectory.GraphClient.Internal
{
    /// <summary>
    /// Declares objectId as the key the data services client uses for these objects, although no
    /// such member appears in this class.
    /// </summary>
    [DataServiceKey("objectId")]
    public class DirectoryLinkChange : DirectoryObject
    {
        /// <summary>
        /// Creates the backing object and hands it to the base. SetProxy(this) then runs in the
        /// body, the first point where this may be used.
        /// </summary>
        public DirectoryLinkChange() : 
                base(new Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryLinkChange(dontCreateProxy: true))
        {
            _proxy.SetProxy(this);
        }
        /// <summary>
        /// Accessors cast _proxy to GraphClient.DirectoryLinkChange, so a backing object of another
        /// type throws InvalidCastException on first use.
        /// </summary>
        protected DirectoryLinkChange(Microsoft.Azure.ActiveDirectory.GraphClient.Extensions.GraphObject proxy) : 
                base(proxy)
        {
        }
        public System.String associationType
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryLinkChange) _proxy).AssociationType; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryLinkChange) _proxy).AssociationType = value; }
        }
        /// <summary>
        /// Ids and URIs are plain strings here; nothing checks that they parse as Guids or URIs
        /// before reaching the proxy.
        /// </summary>
        public System.String sourceObjectId
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryLinkChange) _proxy).SourceObjectId; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryLinkChange) _proxy).SourceObjectId = value; }
        }
        public System.String sourceObjectType
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryLinkChange) _proxy).SourceObjectType; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryLinkChange) _proxy).SourceObjectType = value; }
        }
        public System.String sourceObjectUri
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryLinkChange) _proxy).SourceObjectUri; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryLinkChange) _proxy).SourceObjectUri = value; }
        }
        /// <summary>
        /// The target properties mirror the source ones. Each end's id, type and URI are set
        /// independently, since no property derives one from another.
        /// </summary>
        public System.String targetObjectId
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryLinkChange) _proxy).TargetObjectId; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryLinkChange) _proxy).TargetObjectId = value; }
        }
        public System.String targetObjectType
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryLinkChange) _proxy).TargetObjectType; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryLinkChange) _proxy).TargetObjectType = value; }
        }
        public System.String targetObjectUri
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryLinkChange) _proxy).TargetObjectUri; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryLinkChange) _proxy).TargetObjectUri = value; }
        }
        internal DirectoryLinkChange(bool dontCreateProxy) : 
                base(dontCreateProxy)
        {
        }
    }
}
