using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace Proxy.Data
{
    /// <summary>
    /// The type that EDM will consider an instance of the PrxActiveHost EntityType.
    /// </summary>
    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="Proxy.Data.Model", Name="PrxActiveHost")]
    [DataContractAttribute(IsReference=true)]
    public class PrxActiveHost : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new PrxActiveHost object.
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
        public static PrxActiveHost CreatePrxActiveHost(global::System.Guid id, global::System.Guid gatewayId, global::System.String hostKey, global::System.String encryptionDescription, global::System.String ipAddress, global::System.String protocol, global::System.Boolean isEncrypted, global::System.Guid inputControlId, global::System.Byte enumService, global::System.DateTime startTime, global::System.String ipAddressSortable)
        {
            // All eleven required properties are set; Port, the only optional one, stays null.
            PrxActiveHost prxActiveHost = new PrxActiveHost();
            // Id is the key and must be set before the entity is tracked.
            prxActiveHost.Id = id;
            prxActiveHost.GatewayId = gatewayId;
            prxActiveHost.HostKey = hostKey;
            prxActiveHost.EncryptionDescription = encryptionDescription;
            prxActiveHost.IpAddress = ipAddress;
            prxActiveHost.Protocol = protocol;
            prxActiveHost.IsEncrypted = isEncrypted;
            // InputControlId is a required Guid; Guid.Empty passes validation.
            prxActiveHost.InputControlId = inputControlId;
            // EnumService is a raw byte; no mapping to named values is made here.
            prxActiveHost.EnumService = enumService;
            prxActiveHost.StartTime = startTime;
            prxActiveHost.IpAddressSortable = ipAddressSortable;
            return prxActiveHost;
        }

        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// There are no comments for Id in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid Id
        {
            get
            {
                return _Id;
            }
            set
            {
                // Assigning the current key again raises no events; a new key on a tracked entity
                // is not allowed by the Entity Framework.
                if (_Id != value)
                {
                    this.ReportPropertyChanging("Id");
                    _Id = StructuralObject.SetValidValue(value, "Id");
                    this.ReportPropertyChanged("Id");
                }
            }
        }
        private global::System.Guid _Id;
    
        /// <summary>
        /// There are no comments for GatewayId in the schema.
        /// </summary>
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
                this.ReportPropertyChanging("GatewayId");
                _GatewayId = StructuralObject.SetValidValue(value, "GatewayId");
                this.ReportPropertyChanged("GatewayId");
            }
        }
        private global::System.Guid _GatewayId;
    
        /// <summary>
        /// There are no comments for HostKey in the schema.
        /// </summary>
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
                this.ReportPropertyChanging("HostKey");
                // Null is rejected; HostKey has no uniqueness check here.
                _HostKey = StructuralObject.SetValidValue(value, false, "HostKey");
                this.ReportPropertyChanged("HostKey");
            }
        }
        private global::System.String _HostKey;
    
        /// <summary>
        /// There are no comments for EncryptionDescription in the schema.
        /// </summary>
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
                this.ReportPropertyChanging("EncryptionDescription");
                // Required even when IsEncrypted is false.
                _EncryptionDescription = StructuralObject.SetValidValue(value, false, "EncryptionDescription");
                this.ReportPropertyChanged("EncryptionDescription");
            }
        }
        private global::System.String _EncryptionDescription;
    
        /// <summary>
        /// There are no comments for IpAddress in the schema.
        /// </summary>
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
                this.ReportPropertyChanging("IpAddress");
                // The textual address is kept apart from IpAddressSortable; both must be set.
                _IpAddress = StructuralObject.SetValidValue(value, false, "IpAddress");
                this.ReportPropertyChanged("IpAddress");
            }
        }
        private global::System.String _IpAddress;
    
        /// <summary>
        /// There are no comments for Protocol in the schema.
        /// </summary>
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
                this.ReportPropertyChanging("Protocol");
                _Protocol = StructuralObject.SetValidValue(value, false, "Protocol");
                this.ReportPropertyChanged("Protocol");
            }
        }
        private global::System.String _Protocol;
    
        /// <summary>
        /// There are no comments for Port in the schema.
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
                this.ReportPropertyChanging("Port");
                // Nullable: null is valid and means no port was recorded.
                _Port = StructuralObject.SetValidValue(value, "Port");
                this.ReportPropertyChanged("Port");
            }
        }
        private Nullable<global::System.Int32> _Port;
    
        /// <summary>
        /// There are no comments for IsEncrypted in the schema.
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
                this.ReportPropertyChanging("IsEncrypted");
                _IsEncrypted = StructuralObject.SetValidValue(value, "IsEncrypted");
                this.ReportPropertyChanged("IsEncrypted");
            }
        }
        private global::System.Boolean _IsEncrypted;
    
        /// <summary>
        /// There are no comments for InputControlId in the schema.
        /// </summary>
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
                this.ReportPropertyChanging("InputControlId");
                _InputControlId = StructuralObject.SetValidValue(value, "InputControlId");
                this.ReportPropertyChanged("InputControlId");
            }
        }
        private global::System.Guid _InputControlId;
    
        /// <summary>
        /// There are no comments for EnumService in the schema.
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
                this.ReportPropertyChanging("EnumService");
                // No equality check; each assignment marks the column modified.
                _EnumService = StructuralObject.SetValidValue(value, "EnumService");
                this.ReportPropertyChanged("EnumService");
            }
        }
        private global::System.Byte _EnumService;
    
        /// <summary>
        /// There are no comments for StartTime in the schema.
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
                this.ReportPropertyChanging("StartTime");
                // The DateTime is stored unchanged, including its Kind.
                _StartTime = StructuralObject.SetValidValue(value, "StartTime");
                this.ReportPropertyChanged("StartTime");
            }
        }
        private global::System.DateTime _StartTime;
    
        /// <summary>
        /// There are no comments for IpAddressSortable in the schema.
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
                this.ReportPropertyChanging("IpAddressSortable");
                // Null throws; the value is not derived from IpAddress.
                _IpAddressSortable = StructuralObject.SetValidValue(value, false, "IpAddressSortable");
                this.ReportPropertyChanged("IpAddressSortable");
            }
        }
        private global::System.String _IpAddressSortable;

        #endregion
    }
}
