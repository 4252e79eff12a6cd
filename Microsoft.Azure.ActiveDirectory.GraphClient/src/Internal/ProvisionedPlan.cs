namespace Microsoft.Azure.ActiveDirectory.GraphClient.Internal
{
    ///<summary>
    ///There are no comments for ProvisionedPlan in the schema.
    ///</summary>
    public class ProvisionedPlan : ComplexTypeBase
    {
        
        /// <summary>
        /// Create a new ProvisionedPlan.
        /// </summary>
        public ProvisionedPlan()
            : base(new Microsoft.Azure.ActiveDirectory.GraphClient.ProvisionedPlan(dontCreateProxy: true))
        {
            // Binds the proxy-less wrapper back to this instance so both share one set of values.
            _proxy.SetProxy(this);
        }

        /// <summary>
        /// Used by the wrapper when it creates this object itself.
        /// </summary>
        internal ProvisionedPlan(bool dontCreateProxy) : base(dontCreateProxy) { }

        /// <summary>
        /// Initializes a new ProvisionedPlan.
        /// </summary>
        /// <param name="proxy">The proxy that will service our interface implementation.</param>
        protected ProvisionedPlan(Microsoft.Azure.ActiveDirectory.GraphClient.Extensions.ComplexTypeBase proxy) : base(proxy) { }

        ///<summary>
        /// There are no comments for Property capabilityStatus in the schema.
        ///</summary>
        public string capabilityStatus
        {
            // Plain string passed through the wrapper; the values are not checked here.
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.ProvisionedPlan)_proxy).CapabilityStatus; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.ProvisionedPlan)_proxy).CapabilityStatus = value; }
        }
        
        ///<summary>
        /// There are no comments for Property provisioningStatus in the schema.
        ///</summary>
        public string provisioningStatus
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.ProvisionedPlan)_proxy).ProvisioningStatus; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.ProvisionedPlan)_proxy).ProvisioningStatus = value; }
        }
        
        ///<summary>
        /// There are no comments for Property service in the schema.
        ///</summary>
        public string service
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.ProvisionedPlan)_proxy).Service; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.ProvisionedPlan)_proxy).Service = value; }
        }
        
    }
}
