using System;
using System.Collections.Generic;

namespace Microsoft.Azure.ActiveDirectory.GraphClient.Internal
{
    ///<summary>
    ///There are no comments for Policy in the schema.
    ///</summary>
    [System.Data.Services.Common.DataServiceKeyAttribute("objectId")]
    public class Policy : DirectoryObject
    {
        ///<summary>
        /// Create a new Policy.
        ///</summary>
        public Policy() 
              : base(new Microsoft.Azure.ActiveDirectory.GraphClient.Policy(dontCreateProxy: true))
        {
            // The public Policy is built without its own proxy; SetProxy links it back to this
            // object so the two share the same state.
            _proxy.SetProxy(this);
        }

        /// <summary>
        /// Used when the public wrapper creates this object itself, so no second wrapper is made.
        /// </summary>
        internal Policy(bool dontCreateProxy) : base(dontCreateProxy) { }

        /// <summary>
        /// Initializes a new Policy.
        /// </summary>
        /// <param name="proxy">The proxy that will service our interface implementation.</param>
        protected Policy(Microsoft.Azure.ActiveDirectory.GraphClient.Extensions.GraphObject proxy) : base(proxy) { }

        ///<summary>
        /// There are no comments for Property alternativeIdentifier in the schema.
        ///</summary>
        public string alternativeIdentifier
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Policy)_proxy).AlternativeIdentifier; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Policy)_proxy).AlternativeIdentifier = value; }
        }
        
        ///<summary>
        /// There are no comments for Property definition in the schema.
        ///</summary>
        public System.Collections.Generic.IList<string> definition
        {
            // Read-only reference to the wrapper's list; edit its items rather than replacing the
            // list.
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Policy)_proxy).Definition; }
        }
        
        ///<summary>
        /// There are no comments for Property displayName in the schema.
        ///</summary>
        public string displayName
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Policy)_proxy).DisplayName; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Policy)_proxy).DisplayName = value; }
        }
        
        ///<summary>
        /// There are no comments for Property isTenantDefault in the schema.
        ///</summary>
        public Nullable<bool> isTenantDefault
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Policy)_proxy).IsTenantDefault; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Policy)_proxy).IsTenantDefault = value; }
        }
        
        ///<summary>
        /// There are no comments for Property keyCredentials in the schema.
        ///</summary>
        public System.Collections.Generic.IList<Microsoft.Azure.ActiveDirectory.GraphClient.Internal.KeyCredential> keyCredentials
        {
            // A new translating view over the wrapper's KeyCredentials on each get; changes made
            // through it reach the wrapper's list.
            get { return new TranslatingComplexTypeList<Microsoft.Azure.ActiveDirectory.GraphClient.KeyCredential, Microsoft.Azure.ActiveDirectory.GraphClient.Internal.KeyCredential>(((Microsoft.Azure.ActiveDirectory.GraphClient.Policy)_proxy).KeyCredentials); }
        }
        
        ///<summary>
        /// There are no comments for Property type in the schema.
        ///</summary>
        public string type
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.Policy)_proxy).Type; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.Policy)_proxy).Type = value; }
        }
        
        ///<summary>
        /// There are no comments for Property appliesTo in the schema.
        ///</summary>
        public System.Collections.Generic.IList<Microsoft.Azure.ActiveDirectory.GraphClient.Internal.DirectoryObject> appliesTo
        {
            // Items are typed as DirectoryObject, so callers cast to the concrete internal type
            // they expect.
            get { return new TranslatingEntityList<Microsoft.Azure.ActiveDirectory.GraphClient.DirectoryObject, Microsoft.Azure.ActiveDirectory.GraphClient.Internal.DirectoryObject>(((Microsoft.Azure.ActiveDirectory.GraphClient.Policy)_proxy).AppliesTo); }
        }
    }
}
