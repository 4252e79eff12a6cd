using System;

namespace Microsoft.Azure.ActiveDirectory.GraphClient.Internal
{
    ///<summary>
    ///There are no comments for VerifiedDomain in the schema.
    ///</summary>
    public class VerifiedDomain : ComplexTypeBase
    {
        
        /// <summary>
        /// Create a new VerifiedDomain.
        /// </summary>
        public VerifiedDomain()
            : base(new Microsoft.Azure.ActiveDirectory.GraphClient.VerifiedDomain(dontCreateProxy: true))
        {
            // Binds the public VerifiedDomain, created without a proxy, back to this instance.
            _proxy.SetProxy(this);
        }

        /// <summary>
        /// Used by the wrapper when it creates this object itself.
        /// </summary>
        internal VerifiedDomain(bool dontCreateProxy) : base(dontCreateProxy) { }

        /// <summary>
        /// Initializes a new VerifiedDomain.
        /// </summary>
        /// <param name="proxy">The proxy that will service our interface implementation.</param>
        protected VerifiedDomain(Microsoft.Azure.ActiveDirectory.GraphClient.Extensions.ComplexTypeBase proxy) : base(proxy) { }

        ///<summary>
        /// There are no comments for Property capabilities in the schema.
        ///</summary>
        public string capabilities
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.VerifiedDomain)_proxy).Capabilities; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.VerifiedDomain)_proxy).Capabilities = value; }
        }
        
        ///<summary>
        /// There are no comments for Property default in the schema.
        ///</summary>
        public Nullable<bool> @default
        {
            // @ is needed because default is a C# keyword; the schema name stays default.
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.VerifiedDomain)_proxy).@default; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.VerifiedDomain)_proxy).@default = value; }
        }
        
        ///<summary>
        /// There are no comments for Property id in the schema.
        ///</summary>
        public string id
        {
            // Lower-case id maps to the wrapper's Id; on this complex type it is a plain value,
            // not a DataServiceKey.
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.VerifiedDomain)_proxy).Id; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.VerifiedDomain)_proxy).Id = value; }
        }
        
        ///<summary>
        /// There are no comments for Property initial in the schema.
        ///</summary>
        public Nullable<bool> initial
        {
            // Nullable flag; null means not given, not false.
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.VerifiedDomain)_proxy).Initial; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.VerifiedDomain)_proxy).Initial = value; }
        }
        
        ///<summary>
        /// There are no comments for Property name in the schema.
        ///</summary>
        public string name
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.VerifiedDomain)_proxy).Name; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.VerifiedDomain)_proxy).Name = value; }
        }
        
        ///<summary>
        /// There are no comments for Property type in the schema.
        ///</summary>
        public string type
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.VerifiedDomain)_proxy).Type; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.VerifiedDomain)_proxy).Type = value; }
        }
        
    }
}
