/*
 * Defines an Entity Framework complex type that carries thirteen scalar values, mapped by its
 * attributes to ActiveHostServiceView in the Proxy.Data.Model conceptual namespace; none of its
 * properties is marked as an entity key. Every property setter runs one fixed sequence: a partial
 * Changing hook, ReportPropertyChanging, a nullability check through
 * StructuralObject.SetValidValue, ReportPropertyChanged, and then a partial Changed hook. The
 * factory method builds an instance by calling the setters for the twelve required values and
 * leaves Port, the only nullable value, unset. The class is marked both Serializable and as a data
 * contract, so binary serialization works from the backing fields and data contract serialization
 * works from the DataMember properties.
 */
namespace Proxy.Data
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    
    [Serializable()]
    [EdmComplexTypeAttribute(NamespaceName="Proxy.Data.Model", Name="ActiveHostServiceView")]
    [DataContractAttribute(IsReference=true)]
    public partial class ActiveHostServiceView : ComplexObject
    {
        #region Factory Method
        /// <summary>
        /// Create a new ActiveHostServiceView object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="gatewayId">Initial value of the GatewayId property.</param>
        /// <param name="hostKey">Initial value of the HostKey property.</param>
        /// <param name="encryptionDescription">Initial value of the EncryptionDescription property.</param>
        /// <param name="ipAddress">Initial value of the IpAddress property.</param>
        /// <param name="protocol">Initial value of the Protocol property.</param>
        /// <param name="isEncrypted">Initial value of the IsEncrypted property.</param>
        /// <param name="inputControlId">Initial value of the InputControlId property.</param>
        /// <param name="enumService">Initial value of the EnumService property.</param>
        /// <param name="startTime">Initial value of the StartTime property.</param>
        /// <param name="ipAddressSortable">Initial value of the IpAddressSortable property.</param>
        /// <param name="stationName">Initial value of the StationName property.</param>
        public static ActiveHostServiceView CreateActiveHostServiceView(global::System.Guid id, global::System.Guid gatewayId, global::System.String hostKey, global::System.String encryptionDescription, global::System.String ipAddress, global::System.String protocol, global::System.Boolean isEncrypted, global::System.Guid inputControlId, global::System.Byte enumService, global::System.DateTime startTime, global::System.String ipAddressSortable, global::System.String stationName)
        {
            // Builds the object through the public setters rather than the fields, so each value
            // gets the same null check, notices and hooks that a later assignment would get.
            ActiveHostServiceView activeHostServiceView = new ActiveHostServiceView();
            activeHostServiceView.Id = id;
            activeHostServiceView.GatewayId = gatewayId;
            // A null hostKey, or any later null string argument, makes its setter throw, so the
            // method returns nothing and the half-filled instance is dropped; for example, passing
            // null as ipAddress leaves IpAddress and every property after it unset when the
            // exception escapes.
            activeHostServiceView.HostKey = hostKey;
            activeHostServiceView.EncryptionDescription = encryptionDescription;
            activeHostServiceView.IpAddress = ipAddress;
            activeHostServiceView.Protocol = protocol;
            activeHostServiceView.IsEncrypted = isEncrypted;
            activeHostServiceView.InputControlId = inputControlId;
            activeHostServiceView.EnumService = enumService;
            activeHostServiceView.StartTime = startTime;
            activeHostServiceView.IpAddressSortable = ipAddressSortable;
            activeHostServiceView.StationName = stationName;
            // Port is not among the parameters, so the returned object has Port equal to null
            // until a caller sets it.
            return activeHostServiceView;
        }
        #endregion
        #region Primitive Properties
        
        /// <summary>
        /// IsNullable=false marks this value as required in the model; this Guid setter needs no
        /// null check because a Guid cannot be null, while the string properties marked the same
        /// way pass false to SetValidValue to enforce it.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid Id
        {
            get
            {
                return _Id;
            }
            // The order of the five steps matters: OnIdChanging sees the incoming value while _Id
            // still holds the old one, ReportPropertyChanging runs before the field changes so
            // listeners can still read the original, and ReportPropertyChanged and OnIdChanged run
            // only after the new value is stored. Every other setter in this class repeats this
            // sequence and passes its own property name to each call.
            set
            {
                OnIdChanging(value);
                ReportPropertyChanging("Id");
                // For a non-nullable value type there is no null to reject, and the result is
                // stored in _Id.
                _Id = StructuralObject.SetValidValue(value, "Id");
                ReportPropertyChanged("Id");
                OnIdChanged();
            }
        }
        /// <summary>
        /// The getter reads this backing field directly; it holds Guid.Empty on a fresh instance
        /// until the factory or the setter assigns it.
        /// </summary>
        private global::System.Guid _Id;
        /// <summary>
        /// This partial hook lets any part of this partial class react before the change; C#
        /// removes calls to a partial method that has no implementing declaration, including the
        /// evaluation of its arguments, so an unused hook costs nothing.
        /// </summary>
        partial void OnIdChanging(global::System.Guid value);
        partial void OnIdChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid GatewayId
        {
            get
            {
                return _GatewayId;
            }
            set
            {
                OnGatewayIdChanging(value);
                ReportPropertyChanging("GatewayId");
                _GatewayId = StructuralObject.SetValidValue(value, "GatewayId");
                ReportPropertyChanged("GatewayId");
                OnGatewayIdChanged();
            }
        }
        private global::System.Guid _GatewayId;
        partial void OnGatewayIdChanging(global::System.Guid value);
        partial void OnGatewayIdChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String HostKey
        {
            get
            {
                return _HostKey;
            }
            set
            {
                OnHostKeyChanging(value);
                ReportPropertyChanging("HostKey");
                // Passing false makes SetValidValue reject null with a ConstraintException.
                // Because ReportPropertyChanging has already run by then, a null assignment leaves
                // _HostKey unchanged and skips both the changed notice and OnHostKeyChanged.
                _HostKey = StructuralObject.SetValidValue(value, false, "HostKey");
                ReportPropertyChanged("HostKey");
                OnHostKeyChanged();
            }
        }
        private global::System.String _HostKey;
        partial void OnHostKeyChanging(global::System.String value);
        partial void OnHostKeyChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String EncryptionDescription
        {
            get
            {
                return _EncryptionDescription;
            }
            set
            {
                OnEncryptionDescriptionChanging(value);
                ReportPropertyChanging("EncryptionDescription");
                _EncryptionDescription = StructuralObject.SetValidValue(value, false, "EncryptionDescription");
                ReportPropertyChanged("EncryptionDescription");
                OnEncryptionDescriptionChanged();
            }
        }
        private global::System.String _EncryptionDescription;
        partial void OnEncryptionDescriptionChanging(global::System.String value);
        partial void OnEncryptionDescriptionChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String IpAddress
        {
            get
            {
                return _IpAddress;
            }
            set
            {
                OnIpAddressChanging(value);
                ReportPropertyChanging("IpAddress");
                _IpAddress = StructuralObject.SetValidValue(value, false, "IpAddress");
                ReportPropertyChanged("IpAddress");
                OnIpAddressChanged();
            }
        }
        private global::System.String _IpAddress;
        partial void OnIpAddressChanging(global::System.String value);
        partial void OnIpAddressChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Protocol
        {
            get
            {
                return _Protocol;
            }
            set
            {
                OnProtocolChanging(value);
                ReportPropertyChanging("Protocol");
                _Protocol = StructuralObject.SetValidValue(value, false, "Protocol");
                ReportPropertyChanged("Protocol");
                OnProtocolChanged();
            }
        }
        private global::System.String _Protocol;
        partial void OnProtocolChanging(global::System.String value);
        partial void OnProtocolChanged();
    
        /// <summary>
        /// Port is the only nullable value in this type: IsNullable=true matches the
        /// Nullable&lt;int&gt; property, so null is a valid stored value and no check rejects it.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> Port
        {
            get
            {
                return _Port;
            }
            set
            {
                OnPortChanging(value);
                ReportPropertyChanging("Port");
                // SetValidValue on a Nullable<int> accepts null and any int, so this setter does
                // no range check; a value of 70000 would be stored unchanged.
                _Port = StructuralObject.SetValidValue(value, "Port");
                ReportPropertyChanged("Port");
                OnPortChanged();
            }
        }
        private Nullable<global::System.Int32> _Port;
        partial void OnPortChanging(Nullable<global::System.Int32> value);
        partial void OnPortChanged();
    
        /// <summary>
        /// Here IsEncrypted is a plain Boolean that defaults to false, unlike the nullable
        /// IsEncrypted of ActiveHostView.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean IsEncrypted
        {
            get
            {
                return _IsEncrypted;
            }
            set
            {
                OnIsEncryptedChanging(value);
                ReportPropertyChanging("IsEncrypted");
                _IsEncrypted = StructuralObject.SetValidValue(value, "IsEncrypted");
                ReportPropertyChanged("IsEncrypted");
                OnIsEncryptedChanged();
            }
        }
        private global::System.Boolean _IsEncrypted;
        partial void OnIsEncryptedChanging(global::System.Boolean value);
        partial void OnIsEncryptedChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid InputControlId
        {
            get
            {
                return _InputControlId;
            }
            set
            {
                OnInputControlIdChanging(value);
                ReportPropertyChanging("InputControlId");
                _InputControlId = StructuralObject.SetValidValue(value, "InputControlId");
                ReportPropertyChanged("InputControlId");
                OnInputControlIdChanged();
            }
        }
        private global::System.Guid _InputControlId;
        partial void OnInputControlIdChanging(global::System.Guid value);
        partial void OnInputControlIdChanged();
    
        /// <summary>
        /// EnumService is held as a Byte, so only values from 0 through 255 fit, and the setter
        /// checks it no further than its type.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Byte EnumService
        {
            get
            {
                return _EnumService;
            }
            set
            {
                OnEnumServiceChanging(value);
                ReportPropertyChanging("EnumService");
                _EnumService = StructuralObject.SetValidValue(value, "EnumService");
                ReportPropertyChanged("EnumService");
                OnEnumServiceChanged();
            }
        }
        private global::System.Byte _EnumService;
        partial void OnEnumServiceChanging(global::System.Byte value);
        partial void OnEnumServiceChanged();
    
        /// <summary>
        /// A fresh instance holds DateTime.MinValue here until the factory or a caller assigns
        /// StartTime.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime StartTime
        {
            get
            {
                return _StartTime;
            }
            set
            {
                OnStartTimeChanging(value);
                ReportPropertyChanging("StartTime");
                _StartTime = StructuralObject.SetValidValue(value, "StartTime");
                ReportPropertyChanged("StartTime");
                OnStartTimeChanged();
            }
        }
        private global::System.DateTime _StartTime;
        partial void OnStartTimeChanging(global::System.DateTime value);
        partial void OnStartTimeChanged();
    
        /// <summary>
        /// IpAddressSortable is a required string separate from IpAddress; neither setter derives
        /// one from the other, and each is assigned on its own.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String IpAddressSortable
        {
            get
            {
                return _IpAddressSortable;
            }
            set
            {
                OnIpAddressSortableChanging(value);
                ReportPropertyChanging("IpAddressSortable");
                _IpAddressSortable = StructuralObject.SetValidValue(value, false, "IpAddressSortable");
                ReportPropertyChanged("IpAddressSortable");
                OnIpAddressSortableChanged();
            }
        }
        private global::System.String _IpAddressSortable;
        partial void OnIpAddressSortableChanging(global::System.String value);
        partial void OnIpAddressSortableChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String StationName
        {
            get
            {
                return _StationName;
            }
            set
            {
                OnStationNameChanging(value);
                ReportPropertyChanging("StationName");
                _StationName = StructuralObject.SetValidValue(value, false, "StationName");
                ReportPropertyChanged("StationName");
                OnStationNameChanged();
            }
        }
        /// <summary>
        /// Like every string field here, this field is null on a fresh instance even though its
        /// setter refuses null, and it stays null until the factory or the setter fills it.
        /// </summary>
        private global::System.String _StationName;
        partial void OnStationNameChanging(global::System.String value);
        partial void OnStationNameChanged();

        #endregion

    
    }
}
