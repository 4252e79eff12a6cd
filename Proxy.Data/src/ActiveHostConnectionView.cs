/*
 * Holds the values of the Entity Framework complex type ActiveHostConnectionView from the
 * Proxy.Data.Model model: three Guids, host name, address, protocol, encryption text, status
 * flags, a status number, timing and a count. CreateActiveHostConnectionView assigns every
 * non-nullable member through its setter, so a null hostName, encryptionDescription, ipAddress or
 * protocol throws a ConstraintException before any instance is returned. Port and Transience are
 * the only nullable members and stay null until they are set afterwards. Every setter runs the
 * partial Changing hook, ReportPropertyChanging, SetValidValue, ReportPropertyChanged and the
 * partial Changed hook in that order, so change tracking on the containing object can capture the
 * old value before the write.
 */
namespace Proxy.Data
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    [EdmComplexTypeAttribute(NamespaceName="Proxy.Data.Model", Name="ActiveHostConnectionView")]
    public partial class ActiveHostConnectionView : ComplexObject
    {
        #region Factory Method
        
        /// <summary>
        /// Create a new ActiveHostConnectionView object.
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
        /// <param name="hostStatus">Initial value of the HostStatus property.</param>
        /// <param name="startTime">Initial value of the StartTime property.</param>
        /// <param name="totalCount">Initial value of the TotalCount property.</param>
        /// <param name="isInbound">Initial value of the IsInbound property.</param>
        public static ActiveHostConnectionView CreateActiveHostConnectionView(global::System.Guid id, global::System.Guid gatewayId, global::System.Guid workstationId, global::System.String hostName, global::System.String encryptionDescription, global::System.String ipAddress, global::System.String protocol, global::System.Boolean isEncrypted, global::System.Boolean isControlConnection, global::System.Boolean isConnected, global::System.Int64 hostStatus, global::System.DateTime startTime, global::System.Int32 totalCount, global::System.Boolean isInbound)
        {
            // Assignments follow the parameter order and the strings are validated as they are
            // reached. A null protocol, for example, throws only after Id through IpAddress have
            // been written to an instance that is then discarded.
            ActiveHostConnectionView activeHostConnectionView = new ActiveHostConnectionView();
            activeHostConnectionView.Id = id;
            activeHostConnectionView.GatewayId = gatewayId;
            activeHostConnectionView.WorkstationId = workstationId;
            activeHostConnectionView.HostName = hostName;
            activeHostConnectionView.EncryptionDescription = encryptionDescription;
            activeHostConnectionView.IpAddress = ipAddress;
            activeHostConnectionView.Protocol = protocol;
            activeHostConnectionView.IsEncrypted = isEncrypted;
            activeHostConnectionView.IsControlConnection = isControlConnection;
            activeHostConnectionView.IsConnected = isConnected;
            // hostStatus is an Int64 stored as given. This type does not split it into bits or
            // check its range.
            activeHostConnectionView.HostStatus = hostStatus;
            activeHostConnectionView.StartTime = startTime;
            activeHostConnectionView.TotalCount = totalCount;
            activeHostConnectionView.IsInbound = isInbound;
            // Port and Transience are not touched here, so the returned instance reports null for
            // both.
            return activeHostConnectionView;
        }
        #endregion
        #region Primitive Properties
        
        /// <summary>
        /// Id, GatewayId and WorkstationId are all non-nullable Guids, whereas
        /// ActiveClientView.GatewayId is a Nullable&lt;Guid&gt;. Each holds Guid.Empty until the
        /// factory or a caller assigns it.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid Id
        {
            get
            {
                return _Id;
            }
            set
            {
                // The Changing hook receives the proposed Guid while _Id still holds the old one,
                // so an implementation can compare the two or throw before any notification is
                // raised.
                OnIdChanging(value);
                ReportPropertyChanging("Id");
                // Guid values pass through SetValidValue unchanged. The call keeps every property
                // on the same notification sequence.
                _Id = StructuralObject.SetValidValue(value, "Id");
                ReportPropertyChanged("Id");
                OnIdChanged();
            }
        }
        private global::System.Guid _Id;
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
        public global::System.Guid WorkstationId
        {
            get
            {
                return _WorkstationId;
            }
            set
            {
                OnWorkstationIdChanging(value);
                ReportPropertyChanging("WorkstationId");
                _WorkstationId = StructuralObject.SetValidValue(value, "WorkstationId");
                ReportPropertyChanged("WorkstationId");
                OnWorkstationIdChanged();
            }
        }
        private global::System.Guid _WorkstationId;
        partial void OnWorkstationIdChanging(global::System.Guid value);
        partial void OnWorkstationIdChanged();
        
        /// <summary>
        /// HostName is the first of four required strings in this type, and the false argument in
        /// its setter turns a null value into a ConstraintException.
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
                OnHostNameChanging(value);
                ReportPropertyChanging("HostName");
                // If this throws, ReportPropertyChanging has already fired for HostName while
                // _HostName keeps its previous value, and no Changed notification follows.
                _HostName = StructuralObject.SetValidValue(value, false, "HostName");
                ReportPropertyChanged("HostName");
                OnHostNameChanged();
            }
        }
        private global::System.String _HostName;
        partial void OnHostNameChanging(global::System.String value);
        partial void OnHostNameChanged();
        
        /// <summary>
        /// EncryptionDescription is required even when IsEncrypted is false. Nothing here ties the
        /// two together, so the caller decides what text to store for an unencrypted connection.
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
        
        /// <summary>
        /// The address is kept as text and is not parsed, so any non-null string is accepted.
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
        
        /// <summary>
        /// Protocol is required in this type but optional in ActiveClientView. Code that copies
        /// between the two must supply a value when the client's Protocol is null.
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
        /// Port is nullable and is not a factory parameter, so an instance built by
        /// CreateActiveHostConnectionView has no port until one is assigned. Any Int32 is stored,
        /// including negative values.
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
                _Port = StructuralObject.SetValidValue(value, "Port");
                ReportPropertyChanged("Port");
                OnPortChanged();
            }
        }
        private Nullable<global::System.Int32> _Port;
        partial void OnPortChanging(Nullable<global::System.Int32> value);
        partial void OnPortChanged();
        
        /// <summary>
        /// IsEncrypted, IsControlConnection, IsConnected and IsInbound are independent Booleans. No
        /// setter here enforces any combination of them.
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
        public global::System.Boolean IsControlConnection
        {
            get
            {
                return _IsControlConnection;
            }
            set
            {
                OnIsControlConnectionChanging(value);
                ReportPropertyChanging("IsControlConnection");
                _IsControlConnection = StructuralObject.SetValidValue(value, "IsControlConnection");
                ReportPropertyChanged("IsControlConnection");
                OnIsControlConnectionChanged();
            }
        }
        private global::System.Boolean _IsControlConnection;
        partial void OnIsControlConnectionChanging(global::System.Boolean value);
        partial void OnIsControlConnectionChanged();
        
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
                OnIsConnectedChanging(value);
                ReportPropertyChanging("IsConnected");
                _IsConnected = StructuralObject.SetValidValue(value, "IsConnected");
                ReportPropertyChanged("IsConnected");
                OnIsConnectedChanged();
            }
        }
        private global::System.Boolean _IsConnected;
        partial void OnIsConnectedChanging(global::System.Boolean value);
        partial void OnIsConnectedChanged();
        
        /// <summary>
        /// HostStatus is the only Int64 in either type, and it is stored without interpretation.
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
                OnHostStatusChanging(value);
                ReportPropertyChanging("HostStatus");
                _HostStatus = StructuralObject.SetValidValue(value, "HostStatus");
                ReportPropertyChanged("HostStatus");
                OnHostStatusChanged();
            }
        }
        private global::System.Int64 _HostStatus;
        partial void OnHostStatusChanging(global::System.Int64 value);
        partial void OnHostStatusChanged();
        
        /// <summary>
        /// Transience is the second nullable member. Null means no value has been assigned, which
        /// is distinct from 0.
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
                OnTransienceChanging(value);
                ReportPropertyChanging("Transience");
                _Transience = StructuralObject.SetValidValue(value, "Transience");
                ReportPropertyChanged("Transience");
                OnTransienceChanged();
            }
        }
        private Nullable<global::System.Int32> _Transience;
        partial void OnTransienceChanging(Nullable<global::System.Int32> value);
        partial void OnTransienceChanged();
        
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
                // As with the other value types, SetValidValue returns the DateTime unchanged. No
                // time-zone conversion or range check happens here.
                _StartTime = StructuralObject.SetValidValue(value, "StartTime");
                ReportPropertyChanged("StartTime");
                OnStartTimeChanged();
            }
        }
        private global::System.DateTime _StartTime;
        partial void OnStartTimeChanging(global::System.DateTime value);
        partial void OnStartTimeChanged();

        /// <summary>
        /// TotalCount is required by the factory and stored as given. This type does not derive it
        /// from other instances.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMemberAttribute()]
        public global::System.Int32 TotalCount
        {
            get
            {
                return _TotalCount;
            }
            set
            {
                OnTotalCountChanging(value);
                ReportPropertyChanging("TotalCount");
                _TotalCount = StructuralObject.SetValidValue(value, "TotalCount");
                ReportPropertyChanged("TotalCount");
                OnTotalCountChanged();
            }
        }
        private global::System.Int32 _TotalCount;
        partial void OnTotalCountChanging(global::System.Int32 value);
        partial void OnTotalCountChanged();

        /// <summary>
        /// IsInbound is the last factory parameter and the last property. Like the other Booleans,
        /// it reads false until assigned.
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
                OnIsInboundChanging(value);
                ReportPropertyChanging("IsInbound");
                _IsInbound = StructuralObject.SetValidValue(value, "IsInbound");
                ReportPropertyChanged("IsInbound");
                OnIsInboundChanged();
            }
        }
        private global::System.Boolean _IsInbound;
        partial void OnIsInboundChanging(global::System.Boolean value);
        partial void OnIsInboundChanged();
        #endregion
    }
}
