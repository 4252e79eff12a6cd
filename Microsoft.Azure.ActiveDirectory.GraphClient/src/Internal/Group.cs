using System;
using System.Collections.Generic;

namespace Microsoft.Azure.ActiveDirectory.GraphClient.Internal
{
    ///<summary>
    ///There are no comments for Group in the schema.
    ///</summary>
    [System.Data.Services.Common.DataServiceKeyAttribute("objectId")]
    public class Group : DirectoryObject
    {
        ///<summary>
        /// Create a new Group.
        ///</summary>
        public Group() 
              : base(new Microsoft.Azure.ActiveDirectory.GraphClient.Group(dontCreateProxy: true))
        {
            // The public wrapper is built with dontCreateProxy so it does not make a second
            // internal object; SetProxy then links it back to this instance, making both sides
            // share one set of values.
            _proxy.SetProxy(this);
        }

        /// <summary>
        /// Used when the public wrapper already exists and makes this object as its proxy, so no
        /// new wrapper is created here.
        /// </summary>
        internal Group(bool dontCreateProxy) : base(dontCreateProxy) { }

        /// <summary>
        /// Initializes a new Group.
        /// </summary>
        /// <param name="proxy">The proxy that will service our interface implementation.</param>
        protected Group(Microsoft.Azure.ActiveDirectory.GraphClient.Extensions.GraphObject proxy) : base(proxy) { }

        ///<summary>
        /// There are no comments for Property description in the schema.
        ///</summary>
        public string description
        {
            // Nothing is stored on this class; every read and write goes through the public Group
            // wrapper, so a change made through either object shows in both.
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Group)_proxy).Description; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Group)_proxy).Description = value; }
        }
        
        ///<summary>
        /// There are no comments for Property dirSyncEnabled in the schema.
        ///</summary>
        public Nullable<bool> dirSyncEnabled
        {
            // Null means the value was never set or not returned, which is not the same as false.
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Group)_proxy).DirSyncEnabled; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Group)_proxy).DirSyncEnabled = value; }
        }
        
        ///<summary>
        /// There are no comments for Property displayName in the schema.
        ///</summary>
        public string displayName
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Group)_proxy).DisplayName; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Group)_proxy).DisplayName = value; }
        }
        
        ///<summary>
        /// There are no comments for Property lastDirSyncTime in the schema.
        ///</summary>
        public Nullable<System.DateTime> lastDirSyncTime
        {
            // Null when the value was never set or not returned; no time zone conversion happens
            // here.
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Group)_proxy).LastDirSyncTime; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Group)_proxy).LastDirSyncTime = value; }
        }
        
        ///<summary>
        /// There are no comments for Property mail in the schema.
        ///</summary>
        public string mail
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Group)_proxy).Mail; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Group)_proxy).Mail = value; }
        }
        
        ///<summary>
        /// There are no comments for Property mailNickname in the schema.
        ///</summary>
        public string mailNickname
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Group)_proxy).MailNickname; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Group)_proxy).MailNickname = value; }
        }
        
        ///<summary>
        /// There are no comments for Property mailEnabled in the schema.
        ///</summary>
        public Nullable<bool> mailEnabled
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Group)_proxy).MailEnabled; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Group)_proxy).MailEnabled = value; }
        }
        
        ///<summary>
        /// There are no comments for Property onPremisesSecurityIdentifier in the schema.
        ///</summary>
        public string onPremisesSecurityIdentifier
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Group)_proxy).OnPremisesSecurityIdentifier; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Group)_proxy).OnPremisesSecurityIdentifier = value; }
        }
        
        ///<summary>
        /// There are no comments for Property provisioningErrors in the schema.
        ///</summary>
        public System.Collections.Generic.IList<Microsoft.Azure.ActiveDirectory.GraphClient.Internal.ProvisioningError> provisioningErrors
        {
            // A new translating view is returned on each get, so holding on to it is not needed;
            // it wraps the wrapper's list and translates each item between the public and internal
            // ProvisioningError types.
            get { return new TranslatingComplexTypeList<Microsoft.Azure.ActiveDirectory.GraphClient.ProvisioningError, Microsoft.Azure.ActiveDirectory.GraphClient.Internal.ProvisioningError>(((Microsoft.Azure.ActiveDirectory.GraphClient.Group)_proxy).ProvisioningErrors); }
        }
        
        ///<summary>
        /// There are no comments for Property proxyAddresses in the schema.
        ///</summary>
        public System.Collections.Generic.IList<System.String> proxyAddresses
        {
            // No setter: callers change the list returned here in place, and that list belongs to
            // the wrapper.
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Group)_proxy).ProxyAddresses; }
        }
        
        ///<summary>
        /// There are no comments for Property securityEnabled in the schema.
        ///</summary>
        public Nullable<bool> securityEnabled
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Group)_proxy).SecurityEnabled; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Group)_proxy).SecurityEnabled = value; }
        }
        
        ///<summary>
        /// There are no comments for Property appRoleAssignments in the schema.
        ///</summary>
        public System.Collections.Generic.IList<Microsoft.Azure.ActiveDirectory.GraphClient.Internal.AppRoleAssignment> appRoleAssignments
        {
            // Navigation list: a fresh TranslatingEntityList over the wrapper's
            // AppRoleAssignments, mapping public entities to their internal types.
            get { return new TranslatingEntityList<Microsoft.Azure.ActiveDirectory.GraphClient.AppRoleAssignment, Microsoft.Azure.ActiveDirectory.GraphClient.Internal.AppRoleAssignment>(((Microsoft.Azure.ActiveDirectory.GraphClient.Group)_proxy).AppRoleAssignments); }
        }
        
    }
}
