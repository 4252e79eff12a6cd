using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace Proxy.Data
{
    /// <summary>
    /// The type that EDM will consider an instance of the PrxActiveHostConnection EntityType.
    /// </summary>
    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="Proxy.Data.Model", Name="PrxActiveHostConnection")]
    [DataContractAttribute(IsReference=true)]
    public class PrxActiveHostConnection : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new PrxActiveHostConnection object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="gatewayId">Initial value of the GatewayId property.</param>
        /// <param name="workstationId">Initial value of the WorkstationId property.</param>
        /// <param name="hostName">Initial value of the HostName property.</param>
        /// <param name="encryptionDescription">Initial value of the EncryptionDescription property.</param>
        /// <param name="ipAddress">Initial value of the IpAddress property.</param>
        /// <param name="protocol">Initial value of the Protocol property.</param>
        /// <param name="isEncrypted">Initial value of the IsEncrypted property.</param>
        /// <param name="isControlConnection">Initial value of the IsControlConnection property.</param>
        /// <param name="isConnected">Initial value of the IsConnected property.</param>
        /// <param name="isInbound">Initial value of the IsInbound property.</param>
        /// <param name="hostStatus">Initial value of the HostStatus property.</param>
        /// <param name="startTime">Initial value of the StartTime property.</param>
        /// <param name="ipAddressSortable">Initial value of the IpAddressSortable property.</param>
        public static PrxActiveHostConnection CreatePrxActiveHostConnection(global::System.Guid id, global::System.Guid gatewayId, global::System.Guid workstationId, global::System.String hostName, global::System.String encryptionDescription, global::System.String ipAddress, global::System.String protocol, global::System.Boolean isEncrypted, global::System.Boolean isControlConnection, global::System.Boolean isConnected, global::System.Boolean isInbound, global::System.Int64 hostStatus, global::System.DateTime startTime, global::System.String ipAddressSortable)
        {
            // All fourteen required properties are set; Port and Transience are nullable and stay
            // null.
            PrxActiveHostConnection prxActiveHostConnection = new PrxActiveHostConnection();
            // Id is the entity key; set it before attaching.
            prxActiveHostConnection.Id = id;
            prxActiveHostConnection.GatewayId = gatewayId;
            // WorkstationId is a required Guid; Guid.Empty is accepted.
            prxActiveHostConnection.WorkstationId = workstationId;
            prxActiveHostConnection.HostName = hostName;
            prxActiveHostConnection.EncryptionDescription = encryptionDescription;
            prxActiveHostConnection.IpAddress = ipAddress;
            prxActiveHostConnection.Protocol = protocol;
            prxActiveHostConnection.IsEncrypted = isEncrypted;
            // IsControlConnection, IsConnected and IsInbound are independent flags; nothing here
            // checks that they fit together.
            prxActiveHostConnection.IsControlConnection = isControlConnection;
            prxActiveHostConnection.IsConnected = isConnected;
            prxActiveHostConnection.IsInbound = isInbound;
            // HostStatus is a 64-bit integer stored without interpretation.
            prxActiveHostConnection.HostStatus = hostStatus;
            prxActiveHostConnection.StartTime = startTime;
            prxActiveHostConnection.IpAddressSortable = ipAddressSortable;
            return prxActiveHostConnection;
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
                // The key setter only raises change events when the value differs.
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
        /// There are no comments for WorkstationId in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid WorkstationId
        {
            get
            {
                return _WorkstationId;
            }
            set
            {
                this.ReportPropertyChanging("WorkstationId");
                _WorkstationId = StructuralObject.SetValidValue(value, "WorkstationId");
                this.ReportPropertyChanged("WorkstationId");
            }
        }
        private global::System.Guid _WorkstationId;
    
        /// <summary>
        /// There are no comments for HostName in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String HostName
        {
            get
            {
                return _HostName;
            }
            set
            {
                this.ReportPropertyChanging("HostName");
                // HostName is required; null throws, empty is accepted.
                _HostName = StructuralObject.SetValidValue(value, false, "HostName");
                this.ReportPropertyChanged("HostName");
            }
        }
        private global::System.String _HostName;
    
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
                // Null is stored as a database NULL.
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
        /// There are no comments for IsControlConnection in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean IsControlConnection
        {
            get
            {
                return _IsControlConnection;
            }
            set
            {
                this.ReportPropertyChanging("IsControlConnection");
                _IsControlConnection = StructuralObject.SetValidValue(value, "IsControlConnection");
                this.ReportPropertyChanged("IsControlConnection");
            }
        }
        private global::System.Boolean _IsControlConnection;
    
        /// <summary>
        /// There are no comments for IsConnected in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean IsConnected
        {
            get
            {
                return _IsConnected;
            }
            set
            {
                this.ReportPropertyChanging("IsConnected");
                // No equality check; setting the same flag still marks the property modified.
                _IsConnected = StructuralObject.SetValidValue(value, "IsConnected");
                this.ReportPropertyChanged("IsConnected");
            }
        }
        private global::System.Boolean _IsConnected;
    
        /// <summary>
        /// There are no comments for IsInbound in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean IsInbound
        {
            get
            {
                return _IsInbound;
            }
            set
            {
                this.ReportPropertyChanging("IsInbound");
                _IsInbound = StructuralObject.SetValidValue(value, "IsInbound");
                this.ReportPropertyChanged("IsInbound");
            }
        }
        private global::System.Boolean _IsInbound;
    
        /// <summary>
        /// There are no comments for HostStatus in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 HostStatus
        {
            get
            {
                return _HostStatus;
            }
            set
            {
                this.ReportPropertyChanging("HostStatus");
                // Any Int64 is accepted, including negative values.
                _HostStatus = StructuralObject.SetValidValue(value, "HostStatus");
                this.ReportPropertyChanged("HostStatus");
            }
        }
        private global::System.Int64 _HostStatus;
    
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
                _StartTime = StructuralObject.SetValidValue(value, "StartTime");
                this.ReportPropertyChanged("StartTime");
            }
        }
        private global::System.DateTime _StartTime;
    
        /// <summary>
        /// There are no comments for Transience in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> Transience
        {
            get
            {
                return _Transience;
            }
            set
            {
                this.ReportPropertyChanging("Transience");
                // Transience is nullable and not set by the factory, so new objects hold null
                // until a caller assigns it.
                _Transience = StructuralObject.SetValidValue(value, "Transience");
                this.ReportPropertyChanged("Transience");
            }
        }
        private Nullable<global::System.Int32> _Transience;
    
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
                // Null throws; this value is kept separately from IpAddress and must be supplied
                // by the caller.
                _IpAddressSortable = StructuralObject.SetValidValue(value, false, "IpAddressSortable");
                this.ReportPropertyChanged("IpAddressSortable");
            }
        }
        private global::System.String _IpAddressSortable;

        #endregion
    }
}
