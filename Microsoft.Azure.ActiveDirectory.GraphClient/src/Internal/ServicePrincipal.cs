using System;
using System.Collections.Generic;

namespace Microsoft.Azure.ActiveDirectory.GraphClient.Internal
{
    ///<summary>
    ///There are no comments for ServicePrincipal in the schema.
    ///</summary>
    [System.Data.Services.Common.DataServiceKeyAttribute("objectId")]
    public class ServicePrincipal : DirectoryObject
    {
        ///<summary>
        /// Create a new ServicePrincipal.
        ///</summary>
        public ServicePrincipal() 
              : base(new Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal(dontCreateProxy: true))
        {
            // The wrapper is made with dontCreateProxy to avoid a recursive pair of objects;
            // SetProxy then binds it to this instance.
            _proxy.SetProxy(this);
        }

        /// <summary>
        /// For use by the public wrapper when it creates its own internal counterpart.
        /// </summary>
        internal ServicePrincipal(bool dontCreateProxy) : base(dontCreateProxy) { }

        /// <summary>
        /// Initializes a new ServicePrincipal.
        /// </summary>
        /// <param name="proxy">The proxy that will service our interface implementation.</param>
        protected ServicePrincipal(Microsoft.Azure.ActiveDirectory.GraphClient.Extensions.GraphObject proxy) : base(proxy) { }

        ///<summary>
        /// There are no comments for Property accountEnabled in the schema.
        ///</summary>
        public Nullable<bool> accountEnabled
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).AccountEnabled; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).AccountEnabled = value; }
        }
        
        ///<summary>
        /// There are no comments for Property addIns in the schema.
        ///</summary>
        public System.Collections.Generic.IList<Microsoft.Azure.ActiveDirectory.GraphClient.Internal.AddIn> addIns
        {
            get { return new TranslatingComplexTypeList<Microsoft.Azure.ActiveDirectory.GraphClient.AddIn, Microsoft.Azure.ActiveDirectory.GraphClient.Internal.AddIn>(((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).AddIns); }
        }
        
        ///<summary>
        /// There are no comments for Property alternativeNames in the schema.
        ///</summary>
        public System.Collections.Generic.IList<System.String> alternativeNames
        {
            // Getter only; the list is the wrapper's own, and changes made to it in place stay.
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).AlternativeNames; }
        }
        
        ///<summary>
        /// There are no comments for Property appDisplayName in the schema.
        ///</summary>
        public string appDisplayName
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).AppDisplayName; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).AppDisplayName = value; }
        }
        
        ///<summary>
        /// There are no comments for Property appId in the schema.
        ///</summary>
        public string appId
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).AppId; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).AppId = value; }
        }
        
        ///<summary>
        /// There are no comments for Property appOwnerTenantId in the schema.
        ///</summary>
        public Nullable<System.Guid> appOwnerTenantId
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).AppOwnerTenantId; }
            // Null when the owning tenant is not known; Guid.Empty would be a real value, not
            // "unset".
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).AppOwnerTenantId = value; }
        }
        
        ///<summary>
        /// There are no comments for Property appRoleAssignmentRequired in the schema.
        ///</summary>
        public bool appRoleAssignmentRequired
        {
            // Not nullable, unlike the other flags here, so an unset value reads as false.
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).AppRoleAssignmentRequired; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).AppRoleAssignmentRequired = value; }
        }
        
        ///<summary>
        /// There are no comments for Property appRoles in the schema.
        ///</summary>
        public System.Collections.Generic.IList<Microsoft.Azure.ActiveDirectory.GraphClient.Internal.AppRole> appRoles
        {
            // Each get builds a new translating view, so comparing two results by reference gives
            // false.
            get { return new TranslatingComplexTypeList<Microsoft.Azure.ActiveDirectory.GraphClient.AppRole, Microsoft.Azure.ActiveDirectory.GraphClient.Internal.AppRole>(((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).AppRoles); }
        }
        
        ///<summary>
        /// There are no comments for Property displayName in the schema.
        ///</summary>
        public string displayName
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).DisplayName; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).DisplayName = value; }
        }
        
        ///<summary>
        /// There are no comments for Property errorUrl in the schema.
        ///</summary>
        public string errorUrl
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).ErrorUrl; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).ErrorUrl = value; }
        }
        
        ///<summary>
        /// There are no comments for Property homepage in the schema.
        ///</summary>
        public string homepage
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).Homepage; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).Homepage = value; }
        }
        
        ///<summary>
        /// There are no comments for Property keyCredentials in the schema.
        ///</summary>
        public System.Collections.Generic.IList<Microsoft.Azure.ActiveDirectory.GraphClient.Internal.KeyCredential> keyCredentials
        {
            get { return new TranslatingComplexTypeList<Microsoft.Azure.ActiveDirectory.GraphClient.KeyCredential, Microsoft.Azure.ActiveDirectory.GraphClient.Internal.KeyCredential>(((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).KeyCredentials); }
        }
        
        ///<summary>
        /// There are no comments for Property logoutUrl in the schema.
        ///</summary>
        public string logoutUrl
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).LogoutUrl; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).LogoutUrl = value; }
        }
        
        ///<summary>
        /// There are no comments for Property oauth2Permissions in the schema.
        ///</summary>
        public System.Collections.Generic.IList<Microsoft.Azure.ActiveDirectory.GraphClient.Internal.OAuth2Permission> oauth2Permissions
        {
            // The wrapper's member is spelled Oauth2Permissions while this one is
            // oauth2Permissions; the lower-case names here follow the schema.
            get { return new TranslatingComplexTypeList<Microsoft.Azure.ActiveDirectory.GraphClient.OAuth2Permission, Microsoft.Azure.ActiveDirectory.GraphClient.Internal.OAuth2Permission>(((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).Oauth2Permissions); }
        }
        
        ///<summary>
        /// There are no comments for Property passwordCredentials in the schema.
        ///</summary>
        public System.Collections.Generic.IList<Microsoft.Azure.ActiveDirectory.GraphClient.Internal.PasswordCredential> passwordCredentials
        {
            // The translating view maps each PasswordCredential between the public and internal
            // types as it is read and written.
            get { return new TranslatingComplexTypeList<Microsoft.Azure.ActiveDirectory.GraphClient.PasswordCredential, Microsoft.Azure.ActiveDirectory.GraphClient.Internal.PasswordCredential>(((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).PasswordCredentials); }
        }
        
        ///<summary>
        /// There are no comments for Property preferredTokenSigningKeyThumbprint in the schema.
        ///</summary>
        public string preferredTokenSigningKeyThumbprint
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).PreferredTokenSigningKeyThumbprint; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).PreferredTokenSigningKeyThumbprint = value; }
        }
        
        ///<summary>
        /// There are no comments for Property publisherName in the schema.
        ///</summary>
        public string publisherName
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).PublisherName; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).PublisherName = value; }
        }
        
        ///<summary>
        /// There are no comments for Property replyUrls in the schema.
        ///</summary>
        public System.Collections.Generic.IList<System.String> replyUrls
        {
            // Like the other string lists here, there is no setter; add to or clear the list
            // returned here.
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).ReplyUrls; }
        }
        
        ///<summary>
        /// There are no comments for Property samlMetadataUrl in the schema.
        ///</summary>
        public string samlMetadataUrl
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).SamlMetadataUrl; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).SamlMetadataUrl = value; }
        }
        
        ///<summary>
        /// There are no comments for Property servicePrincipalNames in the schema.
        ///</summary>
        public System.Collections.Generic.IList<System.String> servicePrincipalNames
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).ServicePrincipalNames; }
        }
        
        ///<summary>
        /// There are no comments for Property servicePrincipalType in the schema.
        ///</summary>
        public string servicePrincipalType
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).ServicePrincipalType; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).ServicePrincipalType = value; }
        }
        
        ///<summary>
        /// There are no comments for Property tags in the schema.
        ///</summary>
        public System.Collections.Generic.IList<System.String> tags
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).Tags; }
        }
        
        ///<summary>
        /// There are no comments for Property appRoleAssignedTo in the schema.
        ///</summary>
        public System.Collections.Generic.IList<Microsoft.Azure.ActiveDirectory.GraphClient.Internal.AppRoleAssignment> appRoleAssignedTo
        {
            // AppRoleAssignedTo and AppRoleAssignments are separate lists on the wrapper and must
            // not be swapped.
            get { return new TranslatingEntityList<Microsoft.Azure.ActiveDirectory.GraphClient.AppRoleAssignment, Microsoft.Azure.ActiveDirectory.GraphClient.Internal.AppRoleAssignment>(((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).AppRoleAssignedTo); }
        }
        
        ///<summary>
        /// There are no comments for Property appRoleAssignments in the schema.
        ///</summary>
        public System.Collections.Generic.IList<Microsoft.Azure.ActiveDirectory.GraphClient.Internal.AppRoleAssignment> appRoleAssignments
        {
            get { return new TranslatingEntityList<Microsoft.Azure.ActiveDirectory.GraphClient.AppRoleAssignment, Microsoft.Azure.ActiveDirectory.GraphClient.Internal.AppRoleAssignment>(((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).AppRoleAssignments); }
        }
        
        ///<summary>
        /// There are no comments for Property oauth2PermissionGrants in the schema.
        ///</summary>
        public System.Collections.Generic.IList<Microsoft.Azure.ActiveDirectory.GraphClient.Internal.OAuth2PermissionGrant> oauth2PermissionGrants
        {
            get { return new TranslatingEntityList<Microsoft.Azure.ActiveDirectory.GraphClient.OAuth2PermissionGrant, Microsoft.Azure.ActiveDirectory.GraphClient.Internal.OAuth2PermissionGrant>(((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).Oauth2PermissionGrants); }
        }
        
        ///<summary>
        /// There are no comments for Property policies in the schema.
        ///</summary>
        public System.Collections.Generic.IList<Microsoft.Azure.ActiveDirectory.GraphClient.Internal.DirectoryObject> policies
        {
            // Typed as DirectoryObject; items need casting to the concrete internal type.
            get { return new TranslatingEntityList<Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryObject, Microsoft.Azure.ActiveDirectory.GraphClient.Internal.DirectoryObject>(((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).Policies); }
        }
        
        ///<summary>
        /// There are no comments for Property serviceEndpoints in the schema.
        ///</summary>
        public System.Collections.Generic.IList<Microsoft.Azure.ActiveDirectory.GraphClient.Internal.ServiceEndpoint> serviceEndpoints
        {
            get { return new TranslatingEntityList<Microsoft.Azure.ActiveDirectory.GraphClient.ServiceEndpoint, Microsoft.Azure.ActiveDirectory.GraphClient.Internal.ServiceEndpoint>(((Microsoft.Azure.ActiveDirectory.GraphClient.ServicePrincipal)_proxy).ServiceEndpoints); }
        }
    }
}
