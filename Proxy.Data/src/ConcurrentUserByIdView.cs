/*
 * Carries one row of the ConcurrentUserByIdView complex type from the Entity Framework model, as a
 * ComplexObject with checked, change-reporting properties. CreateConcurrentUserByIdView fills the
 * eleven non-nullable properties through their setters and leaves the only nullable one,
 * WorkstationId, null. Each setter wraps a SetValidValue call between ReportPropertyChanging and
 * ReportPropertyChanged, so change tracking on an owning entity, if any, records the write. The
 * two string properties reject null. The public properties are data members for data-contract
 * serialization, and the class is also marked Serializable.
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
    [EdmComplexTypeAttribute(NamespaceName="Proxy.Data.Model", Name="ConcurrentUserByIdView")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class ConcurrentUserByIdView : ComplexObject {
        
        #region Factory Method
        
        /// <summary>
        /// Create a new ConcurrentUserByIdView object.
        /// </summary>
        /// <param name="concurrentId">Initial value of the ConcurrentId property.</param>
        /// <param name="gatewayId">Initial value of the GatewayId property.</param>
        /// <param name="ipAddress">Initial value of the IpAddress property.</param>
        /// <param name="authenticatedUser">Initial value of the AuthenticatedUser property.</param>
        /// <param name="userCategory">Initial value of the UserCategory property.</param>
        /// <param name="licenseCount">Initial value of the LicenseCount property.</param>
        /// <param name="startTime">Initial value of the StartTime property.</param>
        /// <param name="tokenId">Initial value of the TokenId property.</param>
        /// <param name="gatewayDataServices">Initial value of the GatewayDataServices property.</param>
        /// <param name="masterConnectionServices">Initial value of the MasterConnectionServices property.</param>
        /// <param name="hasInputControl">Initial value of the HasInputControl property.</param>
        public static ConcurrentUserByIdView CreateConcurrentUserByIdView(global::System.Guid concurrentId, global::System.Guid gatewayId, global::System.String ipAddress, global::System.String authenticatedUser, global::System.Int32 userCategory, global::System.Int32 licenseCount, global::System.DateTime startTime, global::System.Int32 tokenId, global::System.Int32 gatewayDataServices, global::System.Int32 masterConnectionServices, global::System.Boolean hasInputControl) {
            // The object is built through its setters rather than its fields, so a null ipAddress
            // or authenticatedUser throws from the setter and no object is returned. Because
            // assignments run in order, a null ipAddress fails after ConcurrentId and GatewayId
            // are already set on the discarded object.
            ConcurrentUserByIdView concurrentUserByIdView = new ConcurrentUserByIdView();
            concurrentUserByIdView.ConcurrentId = concurrentId;
            concurrentUserByIdView.GatewayId = gatewayId;
            concurrentUserByIdView.IpAddress = ipAddress;
            concurrentUserByIdView.AuthenticatedUser = authenticatedUser;
            concurrentUserByIdView.UserCategory = userCategory;
            concurrentUserByIdView.LicenseCount = licenseCount;
            concurrentUserByIdView.StartTime = startTime;
            concurrentUserByIdView.TokenId = tokenId;
            concurrentUserByIdView.GatewayDataServices = gatewayDataServices;
            concurrentUserByIdView.MasterConnectionServices = masterConnectionServices;
            // WorkstationId is not a parameter, so it is still null here. A caller that needs a
            // workstation value must set it after creation.
            concurrentUserByIdView.HasInputControl = hasInputControl;
            return concurrentUserByIdView;
        }
        #endregion
        #region Primitive Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid ConcurrentId {
            // Getters return the backing field with no check or notification. Before any write,
            // the value is the default of the field's type.
            get {
                return _ConcurrentId;
            }
            set {
                ReportPropertyChanging("ConcurrentId");
                // ReportPropertyChanging must precede the write and ReportPropertyChanged follow
                // it. If SetValidValue threw in between, the field would keep its old value and no
                // Changed report would be raised.
                _ConcurrentId = StructuralObject.SetValidValue(value, "ConcurrentId");
                ReportPropertyChanged("ConcurrentId");
            }
        }
        /// <summary>
        /// These are the backing fields. This class writes each one only inside its property's
        /// setter, which keeps the change reports paired with every write.
        /// </summary>
        private global::System.Guid _ConcurrentId;
        private global::System.Guid _GatewayId;
        private global::System.String _IpAddress;
        private global::System.String _AuthenticatedUser;
        private global::System.Int32 _UserCategory;
        private global::System.Int32 _LicenseCount;
        private global::System.DateTime _StartTime;
        /// <summary>
        /// _WorkstationId is the only Nullable&lt;Guid&gt; field. It starts as null, while the
        /// other Guid fields always hold a value.
        /// </summary>
        private Nullable<global::System.Guid> _WorkstationId;
        private global::System.Int32 _TokenId;
        private global::System.Int32 _GatewayDataServices;
        private global::System.Int32 _MasterConnectionServices;
        private global::System.Boolean _HasInputControl;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid GatewayId {
            get {
                return _GatewayId;
            }
            set {
                ReportPropertyChanging("GatewayId");
                _GatewayId = StructuralObject.SetValidValue(value, "GatewayId");
                ReportPropertyChanged("GatewayId");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String IpAddress {
            get {
                return _IpAddress;
            }
            set {
                ReportPropertyChanging("IpAddress");
                // The false flag makes SetValidValue throw a ConstraintException for a null
                // IpAddress. Any non-null string, including an empty one, is stored as given, with
                // no address format check.
                _IpAddress = StructuralObject.SetValidValue(value, false, "IpAddress");
                ReportPropertyChanged("IpAddress");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String AuthenticatedUser {
            get {
                return _AuthenticatedUser;
            }
            set {
                ReportPropertyChanging("AuthenticatedUser");
                // AuthenticatedUser is non-nullable in the same way as IpAddress, so null is
                // rejected and the old value is kept.
                _AuthenticatedUser = StructuralObject.SetValidValue(value, false, "AuthenticatedUser");
                ReportPropertyChanged("AuthenticatedUser");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 UserCategory {
            get {
                return _UserCategory;
            }
            set {
                ReportPropertyChanging("UserCategory");
                // UserCategory is a plain Int32, and any value is accepted without being mapped to
                // a named set here.
                _UserCategory = StructuralObject.SetValidValue(value, "UserCategory");
                ReportPropertyChanged("UserCategory");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 LicenseCount {
            get {
                return _LicenseCount;
            }
            set {
                ReportPropertyChanging("LicenseCount");
                // LicenseCount accepts any Int32, including zero or a negative number. Nothing in
                // this class compares it with other rows or applies a limit.
                _LicenseCount = StructuralObject.SetValidValue(value, "LicenseCount");
                ReportPropertyChanged("LicenseCount");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime StartTime {
            get {
                return _StartTime;
            }
            set {
                ReportPropertyChanging("StartTime");
                // StartTime passes through SetValidValue unchanged, and no range or Kind check is
                // applied in this setter.
                _StartTime = StructuralObject.SetValidValue(value, "StartTime");
                ReportPropertyChanged("StartTime");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Guid> WorkstationId {
            get {
                return _WorkstationId;
            }
            set {
                ReportPropertyChanging("WorkstationId");
                // The Nullable<Guid> overload of SetValidValue accepts null, so WorkstationId can
                // be cleared. This matches IsNullable=true on the attribute.
                _WorkstationId = StructuralObject.SetValidValue(value, "WorkstationId");
                ReportPropertyChanged("WorkstationId");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 TokenId {
            get {
                return _TokenId;
            }
            set {
                ReportPropertyChanging("TokenId");
                // TokenId is stored as a plain Int32 with no lookup or range check.
                _TokenId = StructuralObject.SetValidValue(value, "TokenId");
                ReportPropertyChanged("TokenId");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 GatewayDataServices {
            get {
                return _GatewayDataServices;
            }
            set {
                ReportPropertyChanging("GatewayDataServices");
                // GatewayDataServices is kept as a raw Int32, and this class gives it no further
                // meaning.
                _GatewayDataServices = StructuralObject.SetValidValue(value, "GatewayDataServices");
                ReportPropertyChanged("GatewayDataServices");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 MasterConnectionServices {
            get {
                return _MasterConnectionServices;
            }
            set {
                ReportPropertyChanging("MasterConnectionServices");
                // MasterConnectionServices is stored the same way as GatewayDataServices, as an
                // unchecked Int32.
                _MasterConnectionServices = StructuralObject.SetValidValue(value, "MasterConnectionServices");
                ReportPropertyChanged("MasterConnectionServices");
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean HasInputControl {
            get {
                return _HasInputControl;
            }
            set {
                ReportPropertyChanging("HasInputControl");
                // A bool has no invalid value, so SetValidValue returns it unchanged. Both reports
                // still fire even when the flag does not change.
                _HasInputControl = StructuralObject.SetValidValue(value, "HasInputControl");
                ReportPropertyChanged("HasInputControl");
            }
        }
        #endregion

    }
}
