/*
 * Wraps a single non-nullable Guid, SessionId, as an Entity Framework complex type, so rows of
 * AllSessionIdView can be returned as objects. CreateAllSessionIdView sets that value through the
 * property setter, which reports the change around storing it.
 */
namespace Proxy.Data {
    using Proxy.Entity;
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmComplexTypeAttribute(NamespaceName="Proxy.Data.Model", Name="AllSessionIdView")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class AllSessionIdView : ComplexObject {
        
        #region Factory Method
        
        /// <summary>
        /// Create a new AllSessionIdView object.
        /// </summary>
        /// <param name="sessionId">Initial value of the SessionId property.</param>
        public static AllSessionIdView CreateAllSessionIdView(global::System.Guid sessionId) {
            AllSessionIdView allSessionIdView = new AllSessionIdView();
            allSessionIdView.SessionId = sessionId;
            return allSessionIdView;
        }
        #endregion
        #region Primitive Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid SessionId {
            get {
                return _SessionId;
            }
            set {
                ReportPropertyChanging("SessionId");
                // A Guid cannot be null, so SetValidValue returns it unchanged. The Changing and
                // Changed reports around it still fire on every write, even when the value is the
                // same.
                _SessionId = StructuralObject.SetValidValue(value, "SessionId");
                ReportPropertyChanged("SessionId");
            }
        }
        private global::System.Guid _SessionId;
        #endregion

    }
}
