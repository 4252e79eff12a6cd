/*
 * Maps one hosted subscription row to a tracked Entity Framework entity keyed by its string
 * SubscriptionName, with two integer limits and an optional byte-array logo.
 * CreatePrxHostedSubscription assigns the three required columns through their setters, and each
 * setter brackets its write with ReportPropertyChanging and ReportPropertyChanged so a tracking
 * context records old and new values. Because the key is a non-nullable string, SetValidValue
 * rejects a null name; Logo is the only member that accepts null.
 */
namespace Proxy.Data
{
    #region Contexts
    
    using System;
    using System.Data.EntityClient;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    
    
    #endregion
    
    #region Entities
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="Proxy.Data.Model", Name="PrxHostedSubscription")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class PrxHostedSubscription : EntityObject
    {
        /// <summary>
        /// Logo is not a parameter and stays null. A null subscriptionName throws on the first
        /// assignment, before either limit is set.
        /// </summary>
        public static PrxHostedSubscription CreatePrxHostedSubscription(global::System.String subscriptionName, global::System.Int32 concurrentUserLimit, global::System.Int32 managedHostLimit)
        {
            return new PrxHostedSubscription
            {
                SubscriptionName = subscriptionName,
                ConcurrentUserLimit = concurrentUserLimit,
                ManagedHostLimit = managedHostLimit,
            };
        }
    
        #region Primitive Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String SubscriptionName 
        { 
            get
            {
                return _SubscriptionName;
            }
            set
            {
                // String != compares contents, so reassigning an equal name skips both
                // notifications; the limit and logo setters have no such guard.
                if (_SubscriptionName != value)
                {
                    ReportPropertyChanging("SubscriptionName");
                    _SubscriptionName = StructuralObject.SetValidValue(value, false, "SubscriptionName");
                    ReportPropertyChanged("SubscriptionName");
                }
            }
        }
        private global::System.String _SubscriptionName;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 ConcurrentUserLimit 
        { 
            get
            {
                return _ConcurrentUserLimit;
            }
            set
            {
                ReportPropertyChanging("ConcurrentUserLimit");
                // No bound is checked: zero or negative limits are stored as given.
                _ConcurrentUserLimit = StructuralObject.SetValidValue(value, "ConcurrentUserLimit");
                ReportPropertyChanged("ConcurrentUserLimit");
            }
        }
        private global::System.Int32 _ConcurrentUserLimit;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 ManagedHostLimit 
        { 
            get
            {
                return _ManagedHostLimit;
            }
            set
            {
                ReportPropertyChanging("ManagedHostLimit");
                _ManagedHostLimit = StructuralObject.SetValidValue(value, "ManagedHostLimit");
                ReportPropertyChanged("ManagedHostLimit");
            }
        }
        private global::System.Int32 _ManagedHostLimit;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.Byte[] Logo 
        { 
            get
            {
                // Unlike the other getters in this class, the logo is read through
                // StructuralObject.GetValidValue instead of returning the field directly, matching
                // the byte-array overload used by the setter.
                return StructuralObject.GetValidValue(_Logo);
            }
            set
            {
                ReportPropertyChanging("Logo");
                // true permits null, so assigning null clears the logo without an exception.
                _Logo = StructuralObject.SetValidValue(value, true, "Logo");
                ReportPropertyChanged("Logo");
            }
        }
        private global::System.Byte[] _Logo;
        
        #endregion

    
    }
    
    #endregion
    
}
