using System;

namespace Microsoft.Azure.ActiveDirectory.GraphClient.Internal
{
    ///<summary>
    ///There are no comments for AssignedPlan in the schema.
    ///</summary>
    public class AssignedPlan : ComplexTypeBase
    {
        
        /// <summary>
        /// Create a new AssignedPlan.
        /// </summary>
        public AssignedPlan()
            : base(new Microsoft.Azure.ActiveDirectory.GraphClient.AssignedPlan(dontCreateProxy: true))
        {
            // Complex types follow the same pairing as the entities: the wrapper is built without
            // a proxy, then bound back to this instance.
            _proxy.SetProxy(this);
        }

        /// <summary>
        /// Used by the public AssignedPlan when it creates this object, so no new wrapper is made.
        /// </summary>
        internal AssignedPlan(bool dontCreateProxy) : base(dontCreateProxy) { }

        /// <summary>
        /// Initializes a new AssignedPlan.
        /// </summary>
        /// <param name="proxy">The proxy that will service our interface implementation.</param>
        protected AssignedPlan(Microsoft.Azure.ActiveDirectory.GraphClient.Extensions.ComplexTypeBase proxy) : base(proxy) { }

        ///<summary>
        /// There are no comments for Property assignedTimestamp in the schema.
        ///</summary>
        public Nullable<System.DateTime> assignedTimestamp
        {
            // Null when no time is given; the value passes through unchanged.
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.AssignedPlan)_proxy).AssignedTimestamp; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.AssignedPlan)_proxy).AssignedTimestamp = value; }
        }
        
        ///<summary>
        /// There are no comments for Property capabilityStatus in the schema.
        ///</summary>
        public string capabilityStatus
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.AssignedPlan)_proxy).CapabilityStatus; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.AssignedPlan)_proxy).CapabilityStatus = value; }
        }
        
        ///<summary>
        /// There are no comments for Property service in the schema.
        ///</summary>
        public string service
        {
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.AssignedPlan)_proxy).Service; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.AssignedPlan)_proxy).Service = value; }
        }
        
        ///<summary>
        /// There are no comments for Property servicePlanId in the schema.
        ///</summary>
        public Nullable<System.Guid> servicePlanId
        {
            // Nullable Guid; null means unset, which is not the same as Guid.Empty.
            get { return ((Microsoft.Azure.ActiveDirectory.GraphClient.AssignedPlan)_proxy).ServicePlanId; }
            set { ((Microsoft.Azure.ActiveDirectory.GraphClient.AssignedPlan)_proxy).ServicePlanId = value; }
        }
        
    }
}
